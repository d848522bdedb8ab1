/*
 * Clears a site's cookies: it deletes matching files from the current user's Cookies folder, then
 * rewrites each cookie WinINet returns for the site with an expiry already past so WinINet
 * discards it. The cookie text is read before any file is deleted.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.IO;
using System.Runtime.CompilerServices;

namespace Common
{
    public class CookiesPlus
    {
        [DllImport("wininet.dll", SetLastError = true, CharSet = CharSet.Auto)]
        public static extern bool InternetSetCookie(string lpszUrlName, string lbszCookieName, string lpszCookieData);

        [DllImport("wininet.dll", SetLastError = true, CharSet = CharSet.Auto)] 
        public static extern bool InternetGetCookie(string url, string name, StringBuilder data, ref int dataSize);

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void DeleteCookies(string rootUrl)
        {
            //实例化StringBuilder对象，用于得到指定Url的Cookie数据
            StringBuilder sb = new StringBuilder(new string(' ', 2048));
            int sizeData = sb.Length;

            //得到Cookie数据
            CookiesPlus.InternetGetCookie(RequestPlus.GetHttpUrl(rootUrl), null, sb, ref sizeData);

            // rootUrl needs a non-empty part before its first comma or [0] throws; only the file
            // name is lowercased, so an upper-case root never matches.
            string _currentroot = rootUrl.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries)[0];
            #region 删除所有的Cookie文件
            string[] cookiefiles = Directory.GetFiles(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Cookies));
            foreach (string filename in cookiefiles)
            {
                try
                {
                    FileInfo file = new System.IO.FileInfo(filename);
                    // Any .txt file goes whatever its name; File.Exists in the second test covers
                    // a file the first test already removed.
                    if (file.Extension == ".txt" && File.Exists(filename))
                    {
                        File.Delete(filename);
                    }
                    if (filename.ToLower().IndexOf(_currentroot) > 0 && File.Exists(filename))
                    {
                        File.Delete(filename);
                    }
                }
                catch (Exception ex)
                {
                    System.Console.WriteLine("删除Cookies文件出错：" + ex);
                }
            }
            #endregion

            #region 将COOKIE的失效日期设置≤当前的本地时间
            //得到Cookie数据
            string st = sb.ToString();
            foreach (string item in st.Split(';'))
            {
                //分词得到参数名称与参数值
                string[] o = item.Split('=');

                // Cookie text "a=1; b=2" yields names "a" and " b", leading space kept; a value
                // holding '=' keeps only its text before that '='.
                if (o.Length >= 2)
                {
                    //分别得到参数名称与参数值
                    string textFrom = o[0];
                    string textTarget = o[1] + "; expires =Sat, 02-May-2008 02:16:47 GMT";

                    //将指定Url的Cookie设置成失效的(网上搜索得到参数为InternetSetCookies(url,null,

                    //"datetimename=; expires =Sat, 02-May-2008 02:16:47 GMT ")，但会出错)
                    InternetSetCookie("http://" + rootUrl, textFrom, textTarget);
                    InternetSetCookie("https://" + rootUrl, textFrom, textTarget);
                }
            }
            #endregion
        }
    }
}
