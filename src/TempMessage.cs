/*
 * Holds one timed text message with its text, color, position, scale and fade. update first counts
 * down delay. After that, each call enlarges the text, uses up duration at twice the elapsed time,
 * drifts the text upward near the end, and fades it before marking it idle. newMessage refills an
 * existing instance and also resets alpha, size and delay.
 */
using Microsoft.Xna.Framework;

namespace QuabeNix
{
    class TempMessage
    {
        /// <summary>
        /// Remaining time in ms. update subtracts twice the elapsed time, so a 4000 ms message is
        /// done after about 2000 ms of updates.
        /// </summary>
        public int duration;
        int totalDuration;
        public bool isIdle;
        public string message;
        public Color color;
        public Vector2 position;
        /// <summary>
        /// Wait in ms before the message starts. It starts only once this drops below 0, so a delay
        /// of 0 still waits one update.
        /// </summary>
        public int delay;
        public int alpha = 255;
        public float size = 1;
        public TempMessage()
        {
            size = 1;
            duration = 0;
            totalDuration = duration;
            message = "";
            isIdle = true;
            color = Color.White;
            position = new Vector2(1280/2,720/2);
        }
        public TempMessage(string _msg, int _length)
        {
            size = 1;
            duration = _length;
            totalDuration = duration;
            message = _msg;
            isIdle = false;
            color = Color.White;
            position = new Vector2(1280 / 2, 720 / 2);
        }
        public TempMessage(string _msg, int _length, Color _col, Vector2 pos)
        {
            size = 1;
            duration = _length;
            totalDuration = duration;
            message = _msg;
            isIdle = false;
            color = _col;
            position = pos;
        }
        public void newMessage(string _msg, int _length,int _delay)
        {
            duration = _length;
            totalDuration = duration;
            message = _msg;
            isIdle = false;
            color =Color.White;
            alpha = 255;
            size = 1;
            position = new Vector2(1280 / 2, 720 / 2);
            delay = _delay;
        }
        public void newMessage(string _msg, int _length, Color _col, Vector2 pos, int _delay)
        {
            size = 1;
            duration = _length;
            totalDuration = duration;
            message = _msg;
            alpha = 255;
            isIdle = false;
            color = _col;
            position = pos;
            delay = _delay;
        }
        public void update(int timer)
        {
            if (!isIdle)
            {
                if (delay < 0)
                {
                    // Growth is per update call, not per ms: 0.01 of scale each time.
                    size += 0.01f;
                    duration -= 2 * timer;
                    if (duration < 3000)
                    {
                        position.Y -= 0.1f;
                    }
                    // The last 1000 ms of duration fade linearly: 800 remaining gives alpha 200.
                    if (duration < 1000)
                        alpha = duration / 4; else
                        alpha = 255;
                    if (duration < 0)
                    {
                        duration = 0;
                        isIdle = true;
                    }
                    // alpha is computed before duration is clamped, so it can be negative here and
                    // is clamped before the byte cast.
                    if (alpha < 0)
                    {
                        alpha = 0;
                    }
                    color.A = (byte)alpha;
                }
                else
                    delay -= timer;
            }
        }
    }

    
}
