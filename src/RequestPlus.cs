using System.Text.RegularExpressions;

namespace Common
{
    /// <summary>
    /// Helpers for request addresses.
    /// </summary>
    public class RequestPlus
    {
        /// <summary>
        /// Puts http:// in front of the address unless it already starts with a scheme such as
        /// https://.
        /// </summary>
        public static string GetHttpUrl(string url)
        {
            if (Regex.IsMatch(url, "^[a-zA-Z][a-zA-Z0-9+.-]*://"))
            {
                return url;
            }
            return "http://" + url;
        }
    }
}
