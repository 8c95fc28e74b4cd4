// Stand-in for MSXML2.XMLHTTP60, MSXML's COM request object, which these machines lack and no
// package serves: open, send and responseBody make a real synchronous request (the program sends
// GETs without a body) through the framework's HttpWebRequest.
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
            using (WebResponse response = _request.GetResponse())
            using (Stream stream = response.GetResponseStream())
            using (var memory = new MemoryStream())
            {
                stream.CopyTo(memory);
                _responseBody = memory.ToArray();
            }
        }

        public object responseBody
        {
            get { return _responseBody; }
        }
    }
}
