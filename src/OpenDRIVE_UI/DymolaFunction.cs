using Newtonsoft.Json;
using System.IO;
using System.Net;
using System.Text;

namespace OpenDRIVE_UI
{
    /// <summary>
    /// Serialised by property name, so the keys sent are "id", "method" and "params"; the @ lets
    /// the reserved word params be a property name.
    /// </summary>
    public class DymolaFunction
    {
        /// <summary>
        /// Message ID that we expect to be returned from the Dymola process
        /// </summary>
        public int id { get; set; }

        /// <summary>
        /// Respective method to be called and executed
        /// </summary>
        public string method { get; set; }

        /// <summary>
        /// List of parameters required to call the desired function
        /// </summary>
        public string @params { get; set; }

        /// <summary>
        /// Convert this object to a JSON string that we can send
        /// </summary>
        /// <returns></returns>
        public string ToJSON()
        {
            // Every public property is serialised, so adding a public property also adds a key to
            // what the server receives.
            return JsonConvert.SerializeObject(this);
        }

        /// <summary>
        /// Send a function to the Dymola Server
        /// </summary>
        /// <param name="uri"></param>
        /// <param name="contentType"></param>
        /// <param name="sendMethod"></param>
        /// <param name="timeout">Timeout in ms</param>
        public void Send(System.Uri uri, string contentType = "application/json", string sendMethod = "POST", int timeout = 10000)   // default to 10s
        {
            // Build the request in the correct format
            byte[] requestBytes = Encoding.UTF8.GetBytes(this.ToJSON());
            WebRequest request = WebRequest.Create(uri);
            request.ContentType = contentType;
            request.Method = sendMethod;
            // ContentLength counts UTF-8 bytes, not characters: a method name containing "é" adds
            // two bytes for that one character.
            request.ContentLength = requestBytes.Length;
            // Applies to obtaining the request stream and to waiting for the response; the 10000
            // ms default is 10 s.
            request.Timeout = timeout;

            // Transmit the request
            Stream dataStream = request.GetRequestStream();
            dataStream.Write(requestBytes, 0, requestBytes.Length);
            dataStream.Close();
        }

        /// <summary>
        /// Send the function and wait for back the Dymola result (in JSON format)
        /// </summary>
        /// <returns></returns>
        public string SendAndRetrieve(System.Uri uri, string contentType = "application/json", string sendMethod = "POST", int timeout = 10000)   // default to 10s
        {
            // Build the request in the correct format
            byte[] requestBytes = Encoding.UTF8.GetBytes(this.ToJSON());
            WebRequest request = WebRequest.Create(uri);
            request.ContentType = contentType;
            request.Method = sendMethod;
            request.ContentLength = requestBytes.Length;
            request.Timeout = timeout;

            // Transmit the request
            Stream dataStream = request.GetRequestStream();
            dataStream.Write(requestBytes, 0, requestBytes.Length);
            dataStream.Close();

            // Retrieve the response; it is closed even when reading it fails part way
            using (WebResponse response = request.GetResponse())
            using (StreamReader sr = new StreamReader(response.GetResponseStream()))
            {
                return sr.ReadToEnd();
            }
        }
    }


}
