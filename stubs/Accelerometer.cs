// Stand-in for the phone's tilt sensor (Microsoft.Devices.Sensors), which the desktop does not
// have. The keyboard stands in for the tilt: the phone lies level while no arrow key is held and
// is tilted to walk left or right while Left or Right is held.
using System;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace Microsoft.Devices.Sensors
{
    public class AccelerometerReading
    {
        public Vector3 Acceleration { get; set; }
    }

    public class SensorReadingEventArgs<T> : EventArgs
    {
        public T SensorReading { get; set; }
    }

    public class Accelerometer
    {
        private const int READINGS_PER_SECOND = 60;
        private const float TILT = 0.5f;

        private Timer m_Timer;

        public event EventHandler<SensorReadingEventArgs<AccelerometerReading>> CurrentValueChanged;

        public void Start()
        {
            m_Timer = new Timer(_ => RaiseReading(), null, 0, 1000 / READINGS_PER_SECOND);
        }

        private void RaiseReading()
        {
            EventHandler<SensorReadingEventArgs<AccelerometerReading>> handler = CurrentValueChanged;
            if (handler == null)
            {
                return;
            }
            float fTiltY = 0;
            try
            {
                KeyboardState keys = Keyboard.GetState();
                // Held in landscape, tilting toward the left edge raises Y and the robot walks left.
                if (keys.IsKeyDown(Keys.Left))
                {
                    fTiltY += TILT;
                }
                if (keys.IsKeyDown(Keys.Right))
                {
                    fTiltY -= TILT;
                }
            }
            catch (InvalidOperationException)
            {
                // The key list changed while it was read on this thread: report level this time.
            }
            AccelerometerReading reading = new AccelerometerReading { Acceleration = new Vector3(0, fTiltY, -1) };
            handler(this, new SensorReadingEventArgs<AccelerometerReading> { SensorReading = reading });
        }
    }
}
