using System;
using Newtonsoft.Json;
using NLog;

namespace OpenDRIVE_UI
{
    /// <summary>
    /// This is the Dymola JSON return message class that we can use to decode JSON encoded messages.
    /// </summary>
    internal class DymolaResult
    {
        /// <summary>
        /// If non-zero then this indicates an error has occurred in decoding the message.
        /// For example if the function call was valid
        /// </summary>
        public int ErrorCode { get; set; }

        /// <summary>
        /// The bool result of the call (if applicable)
        /// </summary>
        public bool ResultBoolean { get; set; }

        /// <summary>
        /// The string result of the call (if applicable)
        /// </summary>
        public string ResultString { get; set; }

        /// <summary>
        /// The 'raw' JSON object returned from Dymola.
        /// You will need to interpret this yourself as some commands return lists, etc.
        /// </summary>
        public Object Result { get; set; }

        /// <summary>
        /// Convert a Dymola Server result into a DymolaResult object that we can then use to
        /// interpret the response.
        /// </summary>
        /// <param name="result"></param>
        public void FromJSON(string result)
        {
            log.Trace("Start");
            DymolaResult message;
            try
            {
                // Json.NET matches keys to properties ignoring case, so a "result" key in the
                // reply fills Result.
                message = JsonConvert.DeserializeObject<DymolaResult>(result);
            }
            catch (Exception ex)
            {
                log.Error(ex, "Error converting the result message from Dymola JSON to an object");
                throw new Exception("Error converting the result message from Dymola JSON to an object. " + ex.ToString());
            }
            finally
            {
                // Runs on success and before the exception leaves, so every path starts from false
                // and "false".
                ResultBoolean = false;
                ResultString = "false";
                result = null;
            }

            // A JSON null reply yields no object; ErrorCode then keeps its earlier value.
            if (message == null)
            {
                ResultBoolean = false;
                ResultString = "false";
                Result = null;
                return;
            }

            this.ErrorCode = message.ErrorCode;
            // Json.NET gives a boxed bool for a JSON boolean, a string for a JSON string, and
            // long, double, JArray or JObject for other values.
            this.Result = message.Result;   // This will be a generic 'object' type, so we need to interpret it at runtime
            
            // Deal with 'true' / '"true"' and '"value"' messages that Dymola sends back on return
            if (this.Result is bool)
            {
                ResultBoolean = (bool)this.Result;
                if (ResultBoolean == true)
                {
                    ResultString = "true";
                }
                else
                {
                    ResultString = "false";
                }
            }
            else if (this.Result is string)
            {
                this.ResultString = (string)this.Result;
                ResultBoolean = this.ResultString == "true";
            }
            else
            {
                // Other values are written back as JSON text: 3 becomes "3" and [1,2] becomes
                // "[1,2]".
                this.ResultString = JsonConvert.SerializeObject(Result);
            }
        }

        /// <summary>
        /// Logger for the DymolaResult
        /// </summary>
        private Logger log = LogManager.GetCurrentClassLogger();
    }
}
