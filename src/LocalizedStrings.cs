namespace Damaged
{
    // This type provides access to our AppResources strings, so we can add and modify the app's name in our AppResources class:
    // See also AppResources.resx

    public class LocalizedStrings
    {
        public LocalizedStrings()
        {
        }

        /// <summary>
        /// The resources instance is static, so every LocalizedStrings object, including
        /// subclasses, shares one AppResources.
        /// </summary>
        public AppResources LocalizedResources
        {
            get
            {
                return localizedResources;
            }
        }

        private static AppResources localizedResources = new AppResources();
    }
}
