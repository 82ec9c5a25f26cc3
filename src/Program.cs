namespace Damaged
{
    public static class Program
    {
        /// <summary>
        /// The phone hosted Game1 itself; the desktop starts it here.
        /// </summary>
        [System.STAThread]
        static void Main()
        {
            using (Game1 game = new Game1())
            {
                game.Run();
            }
        }
    }
}
