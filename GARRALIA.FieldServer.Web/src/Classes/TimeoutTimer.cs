using System;
using System.Timers;

namespace GARRALIA.FieldServer.Web.Classes
{
    /// <summary>
    /// Starts counting on construction; disposing stops it, so it only fires if the guarded block
    /// runs longer than the interval.
    /// </summary>
    public class TimeoutTimer : IDisposable
    {
        private readonly Timer _timer;

        public TimeoutTimer(Double interval)
        {
            _timer = new Timer(interval);
            _timer.Elapsed += Timer_Elapsed;
            _timer.Start();
        }

        public TimeoutTimer(TimeSpan interval)
            : this(interval.TotalMilliseconds)
        {
        }

        public void Dispose()
        {
            _timer.Stop();
        }

        /// <summary>
        /// Runs on a timer thread when the interval passes.
        /// </summary>
        private static void Timer_Elapsed(Object sender, ElapsedEventArgs e)
        {
            throw new TimeoutException();
        }
    }
}
