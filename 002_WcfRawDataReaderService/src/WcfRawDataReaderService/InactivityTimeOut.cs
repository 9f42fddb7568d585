/*
 * Raises TimedOut once the given wait passes with no activity handle open. The timer starts at
 * construction; each IsCurrentlyActive handle stops it and adds to a count, and disposing the last
 * handle restarts it from zero. System.Timers.Timer fires on a thread-pool thread and, with
 * AutoReset at its default, repeats every interval until stopped.
 */
using System;
using System.Timers;

namespace WcfRawDataReaderService
{
    class InactivityTimeOut
    {
        public InactivityTimeOut(TimeSpan maximumWait)
        {
            timer = new Timer(maximumWait.TotalMilliseconds);
            timer.Elapsed += OnTimedOut;
            timer.Start();
        }

        /// <summary>
        /// Each read returns a handle that pauses the timer; disposing the last open handle restarts
        /// a full wait.
        /// </summary>
        public IDisposable IsCurrentlyActive
        {
            get { return new CurrentlyActive(this); }
        }

        public event EventHandler TimedOut;

        private void OnTimedOut(object sender, EventArgs e)
        {
            if(TimedOut != null)
               TimedOut(this, new EventArgs());
        }

        private class CurrentlyActive : IDisposable
        {
            public CurrentlyActive(InactivityTimeOut owner)
            {
                this.owner = owner;
                // Locking on the timer keeps the count change and the Stop or Start together when
                // handles open and close on different threads.
                lock (owner.timer)
                {
                    owner.activeCount++;
                    owner.timer.Stop();
                }
            }

            public void Dispose()
            {
                lock (owner.timer)
                {
                    if (--owner.activeCount == 0)
                        owner.timer.Start();
                }
            }

            private readonly InactivityTimeOut owner;
        }

        private readonly Timer timer;
        private int activeCount;
    }
}
