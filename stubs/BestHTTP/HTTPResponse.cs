// Stand-in for BestHTTP.HTTPResponse (Best HTTP): the status and body of a finished request.
using System.Text;

namespace BestHTTP
{
    public class HTTPResponse
    {
        private readonly int statusCode;
        private readonly byte[] data;

        internal HTTPResponse(int statusCode, byte[] data)
        {
            this.statusCode = statusCode;
            this.data = data;
        }

        public bool IsSuccess
        {
            get { return (statusCode >= 200 && statusCode < 300) || statusCode == 304; }
        }

        public string DataAsText
        {
            // Null data throws here; Best HTTP returns an empty string.
            get { return Encoding.UTF8.GetString(data); }
        }
    }
}
