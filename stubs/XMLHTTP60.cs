// Stand-in for MSXML2.XMLHTTP60, MSXML's COM request object, which these machines lack and no
// package serves: open, send, status, statusText and responseBody make a real synchronous request
// (the program sends GETs without a body) through the framework's HttpWebRequest. As with MSXML,
// an error status such as 404 is an answer with its status and body, not an exception.
using System.IO;
using System.Net;

namespace MSXML2
{
    public class XMLHTTP60
    {
        private HttpWebRequest _request;
        private byte[] _responseBody;

        public void open(string bstrMethod, string bstrUrl, object varAsync, object bstrUser, object bstrPassword)
        {
            _request = (HttpWebRequest)WebRequest.Create(bstrUrl);
            _request.Method = bstrMethod;
        }

        public void send(object varBody)
        {
            HttpWebResponse answer;
            try
            {
                answer = (HttpWebResponse)_request.GetResponse();
            }
            catch (WebException ex) when (ex.Response != null)
            {
                answer = (HttpWebResponse)ex.Response;
            }
            using (HttpWebResponse response = answer)
            using (Stream stream = response.GetResponseStream())
            using (var memory = new MemoryStream())
            {
                status = (int)response.StatusCode;
                statusText = response.StatusDescription;
                stream.CopyTo(memory);
                _responseBody = memory.ToArray();
            }
        }

        public int status { get; private set; }

        public string statusText { get; private set; }

        public object responseBody
        {
            get { return _responseBody; }
        }
    }
}
