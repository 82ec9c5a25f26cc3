// Stand-in for the phone's touchscreen (Microsoft.Xna.Framework.Input.Touch.TouchPanel), whose
// MonoGame DesktopGL version always reports no touches. The mouse is fed in instead: the left
// button is one finger, Pressed when it goes down, Moved while held, Released once when it comes
// up, at the mouse position. A Moved or Released touch carries the state and position it had one
// reading before; a Pressed touch has none.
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

        private static TouchLocationState s_PreviousState;

        private static Vector2 s_PreviousPosition;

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
            TouchLocation touch = state == TouchLocationState.Pressed
                ? new TouchLocation(MOUSE_TOUCH_ID, state, position)
                : new TouchLocation(MOUSE_TOUCH_ID, state, position, s_PreviousState, s_PreviousPosition);
            s_PreviousState = state;
            s_PreviousPosition = position;
            return new TouchCollection(new TouchLocation[] { touch });
        }
    }
}
