/*
 * Checks whether a web page answers by sending one HTTP request, optionally through a proxy, and
 * returning the response status code. RequestWebPage starts an asynchronous GetResponse. Its
 * callback, AsyncHttpWebRequest.EndRequest, stores the response or WebException and then sets a
 * wait event. The calling thread blocks in StatusCode until that event is set. A thread-pool wait
 * on the request's handle aborts the request if the caller's timeout passes first.
 */
using System;
using System.Net;
using System.Threading;
using System.Globalization;
using System.Reflection;

internal sealed class WebPageRequester
{
    #region Public API

    /// <summary>
    /// Timeout in milliseconds
    /// </summary>
    public static HttpStatusCode RequestWebPage(Uri uri, WebProxy proxy, int timeoutInMilliSeconds) {
        if (uri == null) {
            throw new ArgumentNullException("uri");
        }
        if(timeoutInMilliSeconds <= 0) {
            throw new ArgumentException("Invalid timeout", "timeoutInMilliSeconds");
        }

        // create the request
        HttpWebRequest req = null;
        // WebRequest.Create returns an HttpWebRequest for http and https URIs; for other schemes
        // the cast throws InvalidCastException.
        req = (HttpWebRequest)WebRequest.Create(uri);
        if (proxy != null) {
            req.Proxy = proxy;
        }

        // start async
        using (AsyncHttpWebRequest asyncWebReq = new AsyncHttpWebRequest(req)) {
            // prepare the callback method
            IAsyncResult asyncHandle = req.BeginGetResponse(new AsyncCallback(AsyncHttpWebRequest.EndRequest), asyncWebReq);
            // set up timeout, execute the timeout method when timeout
            ThreadPool.RegisterWaitForSingleObject(asyncHandle.AsyncWaitHandle, new WaitOrTimerCallback(TimeOut), req, timeoutInMilliSeconds, true);
            // StatusCode blocks inside the using block, so the helper is disposed only after the
            // callback has run or the wait has failed. A WebException from the callback, including
            // one caused by the timeout's Abort, is rethrown to the caller.
            return asyncWebReq.StatusCode;
        }
    }

    /// <summary>
    /// Timeout in milliseconds
    /// </summary>
    public static HttpStatusCode RequestWebPage(Uri uri, string proxySettings, int timeoutInMilliSeconds) {
        HttpStatusCode result = RequestWebPage(uri, ParseWebProxy(proxySettings), timeoutInMilliSeconds);
        return result;
    }

    /// <summary>
    /// Parse WebProxy Settings
    /// </summary>
    /// <param name="proxySettings">hostname;port[;username[;password]] (when username is given, password can be left out)</param>
    private static WebProxy ParseWebProxy(string proxySettings) {
        if (string.IsNullOrEmpty(proxySettings)) {
            return null;
        }

        WebProxy newProxy = null;
        CredentialCache newCachedCredentials = null;
        char[] charSeparator = new char[] { ';' };
        // Leading and trailing separators are trimmed first, so ";host;8080;" splits into exactly
        // two parts.
        proxySettings = proxySettings.Trim(charSeparator);
        charSeparator = new char[] { ';' };
        string[] proxySettingsParts = proxySettings.Split(charSeparator);
        Uri newProxyUri = null;
        object[] args;

        if (proxySettingsParts.Length < 2) {
            return null;
        }

        args = new object[] { proxySettingsParts[0], proxySettingsParts[1] };
        newProxyUri = new Uri(string.Format(CultureInfo.InvariantCulture, "http://{0}:{1}", args));
        newProxy = new WebProxy(newProxyUri, true);

        if (proxySettingsParts.Length >= 3) {
            newCachedCredentials = new CredentialCache();
            string proxyPassword = proxySettingsParts.Length >= 4 ? proxySettingsParts[3] : "";
            NetworkCredential networkCredentials = new NetworkCredential(proxySettingsParts[2], proxyPassword);
            // The same credential is registered for both Basic and Digest, so either challenge
            // from the proxy can be answered.
            newCachedCredentials.Add(newProxyUri, "Basic", networkCredentials);
            newCachedCredentials.Add(newProxyUri, "Digest", networkCredentials);
            newProxy.UseDefaultCredentials = false;
            newProxy.Credentials = newCachedCredentials;
        } else {
            newProxy.UseDefaultCredentials = false;
            newProxy.Credentials = System.Net.CredentialCache.DefaultCredentials;
        }

        EnableUseUnsafeHeaderParsing();

        return newProxy;
    }


    /// <summary>
    /// Time out
    /// </summary>
    private static void TimeOut(object state, bool timedOut) {
        // With executeOnlyOnce this runs once. If the response completed first, timedOut is false
        // and nothing happens. Otherwise Abort makes the pending EndGetResponse throw a
        // WebException, which EndRequest records.
        if (timedOut) {
            HttpWebRequest req = null;
            req = state as HttpWebRequest;
            if (req != null) {
                req.Abort();
            }
        }
    }
    #endregion

    #region Helper class to track the used resources
    /// <summary>
    /// Links the request to its waiting caller. EndRequest fills mResponse or mException on a pool
    /// thread before setting mWaitEvent, and StatusCode reads them only after that.
    /// </summary>
    private sealed class AsyncHttpWebRequest : IDisposable {
        HttpWebRequest mRequest;
        HttpWebResponse mResponse;
        WebException mException;
        ManualResetEvent mWaitEvent;

        public AsyncHttpWebRequest(HttpWebRequest req) {
            mWaitEvent = new ManualResetEvent(false);
            mRequest = req;
        }

        public static void EndRequest(IAsyncResult ar) {
            AsyncHttpWebRequest me = null;
            WebException we = null;
            me = (AsyncHttpWebRequest)ar.AsyncState;
            try {
                me.mResponse = (HttpWebResponse)me.mRequest.EndGetResponse(ar);
            } catch (WebException ex) {
                we = ex as WebException;
                me.mException = we;
            } finally {
                // Warns the thread that it is completed; a response that comes after the helper
                // was disposed is closed here.
                ManualResetEvent waitEvent = me.mWaitEvent;
                // ObjectDisposedException is swallowed because the caller may dispose the event
                // between the null check and Set.
                if (waitEvent != null) {
                    try {
                        waitEvent.Set();
                    } catch (ObjectDisposedException) {
                    }
                } else {
                    me.Close();
                }
            }
        }

        public HttpStatusCode StatusCode {
            get {
                // Waits at most 60000 ms, whatever timeout was passed to RequestWebPage, and turns
                // an expired wait into a WebException with status Timeout.
                if (!mWaitEvent.WaitOne(60000, true)) {
                    throw new WebException("The request timed out", WebExceptionStatus.Timeout);
                }
                if (mException != null) {
                    throw mException;
                }
                HttpStatusCode status = mResponse.StatusCode;
                return status;
            }
        }

        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <param name="disposing">Indicate whether the method called by developer</param>
        protected void Dispose(bool disposing) {
            if (disposing) {
                Close();
            } else {
                PrivateFinalize();
            }
        }

        void PrivateFinalize() {
            ((IDisposable)this).Dispose();
        }

        /// <summary>
        /// Each resource is nulled after closing, so repeated calls do nothing and EndRequest can
        /// tell that the event is gone.
        /// </summary>
        void Close() {
            if (mResponse != null) {
                mResponse.Close(); mResponse.Dispose(); mResponse = null;
            }
            if (mWaitEvent != null) {
                mWaitEvent.Close(); mWaitEvent.Dispose(); mWaitEvent = null;
            }
        }
    }
    #endregion

    /// <summary>
    /// Set once the field has been changed, so later calls skip the reflection; a failed lookup
    /// leaves it false and the next call tries again.
    /// </summary>
    private static bool illegalHeaderValuesEnabled = false;
    /// <summary>
    /// Uses reflection to set the private useUnsafeHeaderParsing field of System.Net's internal
    /// settings section to true. This relaxes response header parsing for the whole AppDomain.
    /// </summary>
    private static bool EnableUseUnsafeHeaderParsing() {
        if (!illegalHeaderValuesEnabled) {
            Assembly assembly = Assembly.GetAssembly(typeof(System.Net.Configuration.SettingsSection));
            Type settingsSectionType = null;
            object settings = null;
            FieldInfo useUnsafeHeaderParsing = null;

            if (assembly != null) {
                settingsSectionType = assembly.GetType("System.Net.Configuration.SettingsSectionInternal");
                if (settingsSectionType != null) {
                    // Section is a non-public static property; invoking it yields the settings
                    // instance whose field is changed below.
                    settings = settingsSectionType.InvokeMember("Section", BindingFlags.Static | BindingFlags.GetProperty | BindingFlags.NonPublic, null, null, new object[] { });
                    if (settings != null) {
                        useUnsafeHeaderParsing = settingsSectionType.GetField("useUnsafeHeaderParsing", BindingFlags.NonPublic | BindingFlags.Instance);
                        if (useUnsafeHeaderParsing != null) {
                            useUnsafeHeaderParsing.SetValue(settings, true);
                            illegalHeaderValuesEnabled = true;
                        }
                    }
                }
            }
        }
        return illegalHeaderValuesEnabled;
    }

}
