/*
 * Holds a deadline in game time, in milliseconds. Start sets Waiter to the current game time plus
 * Interval and sets Enabled. Reset moves the deadline forward the same way without touching
 * Enabled. For example, an interval of 3000 started at game time 10000 gives Waiter 13000. With
 * the parameterless constructor the interval is zero, so Start sets Waiter to the current time.
 */
namespace ArmorKit
{
        public class Timer
        {
            private bool enabled;
            private int interval;
            private int waiter;

            public bool Enabled

            {

                get { return enabled; }

                set { enabled = value; }

            }

            public int Interval

            {

                get { return interval; }

                set { interval = value; }

            }

            public int Waiter

            {

               get { return waiter; }

               set { waiter = value; }

            }

            public Timer(int interval)
            {
                this.interval = interval;
                this.waiter = 0;
                this.enabled = false;
            }

            public Timer()
            {
                this.interval = 0;
                this.waiter = 0;
                this.enabled = false;
            }

            public void Start()
            {
                waiter = GTA.Game.GameTime + interval;
                enabled = true;
            }
            public void Reset()
            {
               waiter = GTA.Game.GameTime + interval;
            }
    }
}
