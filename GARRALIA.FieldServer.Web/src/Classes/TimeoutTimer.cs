using System;
using System.Net;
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
        private readonly WebRequest _request;

        public TimeoutTimer(Double interval, WebRequest request)
        {
            _request = request;
            _timer = new Timer(interval);
            _timer.Elapsed += Timer_Elapsed;
            _timer.Start();
        }

        public TimeoutTimer(TimeSpan interval, WebRequest request)
            : this(interval.TotalMilliseconds, request)
        {
        }

        public void Dispose()
        {
            _timer.Stop();
        }

        /// <summary>
        /// Runs on a timer thread when the interval passes: aborts the guarded request, so that
        /// the blocked call throws a WebException.
        /// </summary>
        private void Timer_Elapsed(Object sender, ElapsedEventArgs e)
        {
            _request.Abort();
        }
    }
}
