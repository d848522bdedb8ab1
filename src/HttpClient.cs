using System.IO;
using System.Net;

namespace Common
{
    /// <summary>
    /// Fetches one address with a GET request. Creating it only keeps the address; the request is
    /// made, and its errors thrown, by GetString and GetStream.
    /// </summary>
    public class HttpClient
    {
        private readonly string url;

        public HttpClient(string url)
        {
            this.url = url;
        }

        /// <summary>
        /// The response body, read in full, so the connection is closed on return.
        /// </summary>
        public Stream GetStream()
        {
            WebRequest request = WebRequest.Create(url);
            using (WebResponse response = request.GetResponse())
            using (Stream body = response.GetResponseStream())
            {
                MemoryStream result = new MemoryStream();
                body.CopyTo(result);
                result.Position = 0;
                return result;
            }
        }

        /// <summary>
        /// The page's text, decoded as UTF-8 unless it starts with another byte order mark.
        /// </summary>
        public string GetString()
        {
            using (StreamReader reader = new StreamReader(GetStream()))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
