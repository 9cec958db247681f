using System;
using NLog;

namespace OpenDRIVE_UI
{
    /// <summary>
    /// The DymolaInterface class implements an interface to the Dymola server running on the host machine.
    /// This works by sending messages in JSON format (UTF-8 encoded).
    /// The Dymola server should receive these messages and return the result in JSON format.
    /// </summary>
    internal class DymolaInterface
    {
        /// <summary>
        /// Input to Dymola is via a HTTP POST method at the specified URI.
        /// URI is typically "http://127.0.0.1:port", where port is normally 8082
        /// </summary>
        private Uri uri;

        /// <summary>
        /// Set the URI of the Dymola webserver to send commands to.
        /// Typically "http://127.0.0.1:8082"
        /// </summary>
        /// <param name="port"></param>
        public DymolaInterface(int port)
        {
            uri = new Uri("http://127.0.0.1:" + port.ToString());

        }

        /// <summary>
        /// Invoke a command on the Dymola server and return its boolean result
        /// </summary>
        /// <param name="cmd"></param>
        /// <param name="timeout">Timeout in ms</param>
        /// <returns></returns>
        public bool InvokeCommand(string cmd, int timeout = 10000)
        {
            log.Trace("Invoke command {0}", cmd);
            DymolaFunction function = new DymolaFunction();
            string resultJSON = null;
            DymolaResult result = new DymolaResult();
            try
            {
                // Every call sends id 1 and a null params value, so only the method name differs
                // between requests.
                function.id = 1;
                function.method = cmd;
                function.@params = null;
                resultJSON = function.SendAndRetrieve(uri, timeout: timeout);
                result.FromJSON(resultJSON);
            }
            catch (Exception ex)
            {
                log.Error(ex, "Error running command {0}: {1}", cmd, function.ToJSON());
                if (resultJSON != null)
                {
                    log.Error(resultJSON);
                }
                // Network errors, timeouts and unparseable replies all end here, and only
                // ResultBoolean is returned, so callers see them as a plain false.
                result.ResultBoolean = false;
                result.ResultString = null;
                result.ErrorCode = 1;   // Will set error to 1 to indicate exception occurred in InvokeCommand
            }
            return result.ResultBoolean;
        }

        /// <summary>
        /// Logger for the DymolaInterface
        /// </summary>
        private static readonly Logger log = LogManager.GetCurrentClassLogger();
    }
}
