using System;
using System.Timers;

namespace WcfRawDataReaderService
{
    /// <summary>
    /// The timer runs from construction; with default auto-reset, TimedOut repeats every interval
    /// while nothing holds it.
    /// </summary>
    class InactivityTimeOut
    {
        public InactivityTimeOut(TimeSpan maximumWait)
        {
            timer = new Timer(maximumWait.TotalMilliseconds);
            timer.Elapsed += OnTimedOut;
            timer.Start();
        }

        /// <summary>
        /// Each read returns a handle that pauses the timer; disposing it restarts a full wait.
        /// </summary>
        public IDisposable IsCurrentlyActive
        {
            get { return new CurrentlyActive(timer); }
        }

        public event EventHandler TimedOut;

        private void OnTimedOut(object sender, EventArgs e)
        {
            if(TimedOut != null)
               TimedOut(this, new EventArgs());
        }

        private class CurrentlyActive : IDisposable
        {
            public CurrentlyActive(Timer timer)
            {
                this.timer = timer;
                timer.Stop();
            }

            public void Dispose()
            {
                timer.Start();
            }

            private readonly Timer timer;
        }

        private readonly Timer timer;
    }
}
