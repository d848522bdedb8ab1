/*
 * Works with the process's urlmon session and the Internet Explorer registry entries. SetUserAgent
 * picks one string at random from a fixed list and hands it to ChangeUserAgent, which passes it to
 * the imported UrlMkSetSessionOption call. GetIEversion reads the browser version from the local
 * machine registry. No state is kept between calls.
 */
namespace Common
{
    using Microsoft.Win32;
    using System;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;

    public class WBHelper
    {
        [DllImport("urlmon.dll", CharSet=CharSet.Ansi)]
        private static extern int UrlMkSetSessionOption(int dwOption, string pBuffer, int dwBufferLength, int dwReserved);

        public void ChangeUserAgent(string agent)
        {
            // Passes the option code, the string and its character count; the int result of the
            // call is discarded.
            UrlMkSetSessionOption(0x10000001, agent, agent.Length, 0);
        }

        /// <summary>
        /// Returns the Svcversion value when present, otherwise Version. It gives an empty string
        /// when the key exists but holds neither value and null when the key cannot be opened, so
        /// callers can tell the two cases apart.
        /// </summary>
        public static string GetIEversion()
        {
            RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Internet Explorer");
            if (key != null)
            {
                object version = key.GetValue("Svcversion");
                if (version == null)
                {
                    version = key.GetValue("Version");
                }
                key.Close();
                if (version == null)
                {
                    return string.Empty;
                }
                return version.ToString();
            }
            return null;
        }

        public void SetUserAgent()
        {
            try
            {
                List<string> list = new List<string>() { 
                    "Mozilla/5.0 (Windows; U; Windows NT 6.1; zh-CN; rv:1.9.2) Gecko/20100115 Firefox/3.6", 
                    "Opera/9.80 (Windows NT 6.1; U; zh-cn) Presto/2.8.131 Version/11.10", 
                    "Mozilla/5.0 (iPhone; U; CPU OS 4_3_3 like Mac OS X; zh-cn) AppleWebKit/533.17.9 (KHTML, like Gecko) Version /5.0.2 Mobile/8J2 Safari/6533.18.5", "Mozilla/5.0 (Linux; U; Android 2.3.7; zh-cn; MB200 Build/GRJ22; CyanogenMod-7) AppleWebKit/533.1 (KHTML, like Gecko) Version/4.0 Mobile Safari/533.1", 
                    "MQQBrowser/26 Mozilla/5.0 (Linux; U; Android 2.3.7; zh-cn; MB200 Build/GRJ22; CyanogenMod-7-MB200) AppleWebKit/533.1 (KHTML, like Gecko) Version/4.0 Mobile Safari/533.1 ", 
                    "Mozilla/5.0 (iPhone; U; CPU iPhone OS 4_3_3 like Mac OS X; zh-cn) AppleWebKit/533.17.9 (KHTML, like Gecko) Mobile/8J2", "NOKIA5700/ UCWEB7.0.2.37/28/999", "Openwave/ UCWEB7.0.2.37/28/999", "Mozilla/4.0 (compatible; MSIE 6.0; ) Opera/UCWEB7.0.2.37/28/999", 
                    "Mozilla/5.0 (iPhone; U; CPU iPhone OS 4_3_3 like Mac OS X; zh-cn) AppleWebKit/533.17.9 (KHTML, like Gecko) Version /5.0.2 Mobile/8J2 Safari/6533.18.5"
                };
                Random r = new Random();
                // The upper bound excludes Count, so any entry of the list may be chosen and none
                // past its end.
                int index = r.Next(0, list.Count);
                string agent = list[index];
                Console.Write(agent);
                this.ChangeUserAgent(agent);
            }
            catch (Exception)
            {
                // Any exception, such as a failure to load urlmon.dll, is swallowed after this
                // console message, so callers get no error.
                Console.Write("system error!");
            }
        }
    }
}
