// Stand-in for the phone's touchscreen (Microsoft.Xna.Framework.Input.Touch.TouchPanel), whose
// MonoGame DesktopGL version always reports no touches. The mouse is fed in instead: the left
// button is one finger, Pressed when it goes down, Moved while held, Released once when it comes
// up, at the mouse position.
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace Microsoft.Xna.Framework.Input.Touch
{
    public struct TouchPanelCapabilities
    {
        public int MaximumTouchCount { get; set; }
    }

    public static class TouchPanel
    {
        private const int MOUSE_TOUCH_ID = 1;

        private static bool s_bMouseDown;

        /// <summary>
        /// The phone is held in landscape with its buttons on the right.
        /// </summary>
        public static DisplayOrientation DisplayOrientation
        {
            get { return DisplayOrientation.LandscapeLeft; }
        }

        public static TouchPanelCapabilities GetCapabilities()
        {
            return new TouchPanelCapabilities { MaximumTouchCount = 1 };
        }

        public static TouchCollection GetState()
        {
            MouseState mouse = Mouse.GetState();
            bool bDown = mouse.LeftButton == ButtonState.Pressed;
            Vector2 position = new Vector2(mouse.X, mouse.Y);
            TouchLocationState state;
            if (bDown)
            {
                state = s_bMouseDown ? TouchLocationState.Moved : TouchLocationState.Pressed;
            }
            else if (s_bMouseDown)
            {
                state = TouchLocationState.Released;
            }
            else
            {
                return new TouchCollection(new TouchLocation[0]);
            }
            s_bMouseDown = bDown;
            return new TouchCollection(new TouchLocation[] { new TouchLocation(MOUSE_TOUCH_ID, state, position) });
        }
    }
}
