using System;
using System.Collections.Generic;

namespace Game.Runtime
{
    /// <summary>
    /// Timers in milliseconds, advanced by tick(seconds). A handler gets its timer id; returning
    /// true runs it again every cycle, false ends the timer.
    /// </summary>
    public class TimerHelper
    {
        private class Timer
        {
            public int id;
            public double due;
            public int cycle;
            public Func<int, bool> handler;
        }

        private readonly List<Timer> timers = new List<Timer>();
        private int nextId;
        private double now;

        public int Count
        {
            get { return timers.Count; }
        }

        /// <summary>
        /// nextId keeps counting across init, so an id from before init never matches a new timer.
        /// </summary>
        public void init()
        {
            timers.Clear();
            now = 0;
        }

        public int add(int delay, int cycle, Func<int, bool> handler)
        {
            // delay and cycle are in milliseconds; a delay of 0 fires on the next tick.
            Timer timer = new Timer { id = ++nextId, due = now + delay, cycle = cycle, handler = handler };
            timers.Add(timer);
            return timer.id;
        }

        public void del(int id)
        {
            timers.RemoveAll(t => t.id == id);
        }

        public void tick(float deltaSeconds)
        {
            now += deltaSeconds * 1000.0;
            // A snapshot: timers added by a handler wait for the next tick, and the Contains check
            // skips ones a handler deleted.
            foreach (Timer timer in timers.ToArray())
            {
                if (timer.due > now || !timers.Contains(timer))
                {
                    continue;
                }
                if (timer.handler != null && timer.handler(timer.id))
                {
                    // The next due time counts from this tick, not the old due time: due at 500
                    // ms, run at 516 ms, cycle 1000 gives 1516 ms.
                    timer.due = now + timer.cycle;
                }
                else
                {
                    timers.Remove(timer);
                }
            }
        }

        public void release()
        {
            timers.Clear();
        }
    }
}
