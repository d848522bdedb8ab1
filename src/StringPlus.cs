#region

using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.UI;

#endregion

namespace Common
{
    /// <summary>
    /// Static helpers for splitting, joining, cutting, quoting, matching and hashing text.
    /// </summary>
    public class StringPlus
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string[] GetStrArray(string str)
        {
            // A null input throws; "a,,b" gives three entries, the middle one empty.
            return str.Split(',');
        }

        /// <summary>
        ///     利用分割符将数组集合重组字符串-ArrayList
        /// </summary>
        /// <param name="list">数组集合</param>
        /// <param name="speater">分割符</param>
        /// <returns>返回的字符串</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetArrayStr(List<string> list, string speater)
        {
            var sb = new StringBuilder();
            // The separator goes only between items: ["a","b"] with ";" gives "a;b"; an empty list
            // gives "".
            for (var i = 0; i < list.Count; i++)
            {
                if (i == list.Count - 1)
                {
                    //最后一个后面不用append
                    sb.Append(list[i]);
                }
                else
                {
                    sb.Append(list[i]);
                    sb.Append(speater);
                }
            }
            return sb.ToString();
        }

        /// <summary>
        ///     UrlEncode编码
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string UrlEncode(string str)
        {
            var sb = new StringBuilder();
            var byStr = Encoding.UTF8.GetBytes(str);
            for (var i = 0; i < byStr.Length; i++)
            {
                // Each UTF-8 byte is written as two lowercase hex digits after '%', even unreserved
                // ASCII: "é" gives "%c3%a9" and a tab "%09".
                sb.Append(@"%" + Convert.ToString(byStr[i], 16).PadLeft(2, '0'));
            }

            return sb.ToString();
        }

        /// <summary>
        ///     删除最后结尾的一个逗号
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string DelLastComma(string str)
        {
            // Only a comma that ends the string is removed: "a,b," gives "a,b" and "a,b" stays.
            return str != null && str.EndsWith(@",") ? DelLastChar(str, @",") : str;
        }

        /// <summary>
        ///     删除最后结尾的指定字符后的字符
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string DelLastChar(string str, string strchar)
        {
            // IsNotNull treats a whitespace-only string as null, so it comes back unchanged.
            if (IsNotNull(str) && str.Length > 0)
            {
                // Everything from the last occurrence onward is dropped, not just the one
                // character: "a,b,c" with "," gives "a,b".
                var index = str.LastIndexOf(strchar);
                if (index >= 0)
                {
                    return str.Substring(0, index);
                }
            }
            return str;
        }

        /// <summary>
        ///     返回指定长度的字符串
        /// </summary>
        /// <param name="str">字符串</param>
        /// <param name="length">指定长度</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string Left(string str, int length)
        {
            if (str == null)
            {
                return "";
            }
            // A length of zero or less returns the whole string.
            if (str.Length > length && length > 0)
            {
                return str.Substring(0, length);
            }
            else
            {
                return str;
            }
        }

        /// <summary>
        ///     返回指定长度的字符串（注：“...”也占三个长度）
        /// </summary>
        /// <param name="str">字符串</param>
        /// <param name="length">指定长度</param>
        /// <param name="endstr">结尾符号（例：...）</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string Left(string str, int length, string endstr)
        {
            var returnStr = "";
            if (returnStr.Equals(@""))
            {
                // When no cut is made the result is the trimmed input.
                returnStr = str.Trim();
                if (!IsNotNull(endstr))
                {
                    endstr = "...";
                }
                if (str.Length > length && length > 0)
                {
                    // The end marker counts toward length: "abcdefghij", 6, "..." gives "abc...".
                    // A null or blank endstr falls back to "...". A length shorter than endstr leaves
                    // endstr alone.
                    returnStr = str.Substring(0, Math.Max(0, length - endstr.Length));
                    returnStr = returnStr + endstr;
                }
            }
            return returnStr;
        }

        /// <summary>
        ///     object转string后，执行返回指定长度的字符串
        /// </summary>
        /// <param name="str">object类型对象</param>
        /// <param name="length">指定长度</param>
        /// <param name="endstr">结尾符号（例：...）</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string Left(object str, int length, string endstr)
        {
            var returnStr = "";
            if (str != null)
            {
                // A null object yields "" instead of reaching the string overload.
                returnStr = Left(str.ToString(), length, endstr);
            }
            return returnStr;
        }

        /// <summary>
        ///     判断一个字符串是否为合法数字
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string SafeInt(string str)
        {
            if (PageValidate.IsNumber(str))
            {
                return str;
            }
            // Anything PageValidate.IsNumber rejects becomes the string "0"; accepted input is
            // returned as given.
            return "0";
        }

        /// <summary>
        ///     SQL安全处理
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string SafeStr(string str)
        {
            if (IsNotNull(str))
            {
                const string quote = "\'";
                const string doubledQuote = "\'\'";
                // Single quotes are doubled, "O'Neil" becomes "O''Neil". Null or whitespace-only
                // input yields "", not the original.
                if (str.Contains(quote))
                {
                    return str.Replace(quote, doubledQuote);
                }
                return str;
            }
            return "";
        }

        /// <summary>
        ///     数组集合返回相应数组集合位置的元素，调用位置方法 StringArray，防止超出索引异常。
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string SafeArrayValue(string[] array, int index)
        {
            string value;
            if (array == null)
            {
                value = "";
            }
            else
            {
                // Indexes at or past the end return "" instead of throwing.
                if (index >= array.Length)
                {
                    value = "";
                }
                else
                {
                    value = array[index];
                }
            }
            return value;
        }

        /// <summary>
        ///     StringN  ： sql in条件拼接    如： select * from guest where id in(@ids) ，sql中， @id=StringN(2,3) 这种方式拼装
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string SafeStrN(string str)
        {
            // Wraps the escaped value in quotes for an IN list: "O'Neil" gives "'O''Neil'", and
            // null gives "''".
            return "\'" + SafeStr(str) + "\'";
        }

        /// <summary>
        ///     StringN  ： sql in条件拼接    如： select * from guest where id in(@ids) ，sql中， @id=StringN(2,3) 这种方式拼装
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string SafeStrN(Guid id)
        {
            return SafeStrN(id.ToString());
        }

        /// <summary>
        ///     判断数据是否为空NULL，不为空返回true，为空返回false
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsNotNull(string str)
        {
            if (str != null)
            {
                str = str.Trim();
            }
            // Whitespace-only counts as empty here, so every caller treats "  " like null.
            return string.IsNullOrEmpty(str) == false ? true : false;
        }

        /// <summary>
        ///     日期转换
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string ToShortDate(string text)
        {
            var date = "";
            if (IsNotNull(text))
            {
                try
                {
                    // Parsing follows the current culture; any failure is passed to Logs.Error and
                    // yields "".
                    date = Convert.ToDateTime(text).ToShortDateString();
                }
                catch (Exception error)
                {
                    Logs.Error(error);
                    date = "";
                }
            }
            return date;
        }

        /// <summary>
        ///     正则表达式筛选
        /// </summary>
        /// <param name="Expression"></param>
        /// <param name="Input"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string RegularInput(string Expression, string Input)
        {
            return RegularInput(Expression, Input, RegexOptions.None);
        }

        /// <summary>
        ///     正则表达式筛选
        /// </summary>
        /// <param name="Expression"></param>
        /// <param name="Input"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string RegularInput(string Expression, string Input, RegexOptions rOptions)
        {
            var r = new Regex(Expression, rOptions);
            var m = r.Match(Input);
            // A zero-length match is treated as no match and gives "". Only the first match is
            // returned, trimmed.
            if (m.Length > 0)
            {
                return m.Value.Trim();
            }
            return "";
        }

        /// <summary>
        ///     正则表达式筛选
        /// </summary>
        /// <param name="Expression"></param>
        /// <param name="Input"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static StringCollection RegularsInput(string Expression, string Input)
        {
            var scStr = new StringCollection();
            var r = new Regex(Expression);
            var mc = r.Matches(Input);
            foreach (Match m in mc)
            {
                // Matches are kept untrimmed and empty ones are skipped. The pattern is compiled
                // on every call, and an invalid one throws.
                if (m.Length > 0)
                {
                    scStr.Add(m.Value);
                }
            }
            return scStr;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string MD5(string text)
        {
            var encryptStr = "";
            var md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
            var result = md5.ComputeHash(Encoding.UTF8.GetBytes(text));
            // BitConverter gives "XX-XX-..." in uppercase; removing the dashes leaves 32 uppercase
            // hex digits.
            encryptStr = BitConverter.ToString(result);
            encryptStr = encryptStr.Replace(@"-", "");
            return encryptStr;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string stringformat(string str, int n)
        {
            var tempstr = string.Empty;

            // The first test uses the system default code page, but the cut below uses its own
            // 1-or-2 count; "..." is added only when cutting.
            if (Encoding.Default.GetByteCount(str) <= n)
                return str;
            else
            {
                int Len = 0;
                char[] c = str.ToCharArray();
                // Chars in 0x4E00..0x9FA5 count 2, all others 1. The loop stops once Len reaches
                // n, so a 2-count char can end one past n. Example: "abcdef", n = 4 gives
                // "abcd...".
                for (int i = 0; i < c.Length && Len < n; i++)
                {
                    if (c[i] >= 0x4e00 && c[i] <= 0x9fa5)//单字节不在此区域内
                    {
                        tempstr += c[i];
                        Len += 2;//所以为2  如果将单字节也放在这里则为1
                    }
                    else
                    {
                        tempstr += c[i];
                        Len++;
                    }
                }
            }
            return (tempstr + "...");
        }

        /// <summary>
        ///     获取访问者的IP地址
        /// </summary>
        public static string GetIPAddress
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                var result = string.Empty;
                //获取CDNIP地址  
                // Any client can send the forwarded header itself, so it is read only when the
                // request came through a proxy on this machine or the local network.
                var remote = HttpContext.Current.Request.ServerVariables["REMOTE_ADDR"] ?? "";
                if (remote == "127.0.0.1" || remote == "::1" || IsLocalNetworkAddress(remote))
                    result = HttpContext.Current.Request.ServerVariables["HTTP_X_FORWARDED_FOR"];

                if (result != null && result != string.Empty)
                {
                    //可能有代理   
                    if (result.IndexOf(".") == -1) //没有"."肯定是非IP格式  
                        result = null;
                    else
                    {
                        if (result.IndexOf(",") != -1)
                        {
                            //有",",估计多个代理。取第一个不是内网的IP。  
                            result = result.Replace(" ", "").Replace("\"", ""); //代理即是IP格式
                            // Spaces and double quotes are already stripped, so "a, b;c" splits
                            // into three entries on either comma or semicolon.
                            var temparyip = result.Split(",;".ToCharArray());
                            for (var i = 0; i < temparyip.Length; i++)
                            {
                                // Only the prefixes 10., 192.168 and 172.16. are skipped; the first
                                // entry that passes is returned.
                                if (IsIPAddress(temparyip[i]) && !IsLocalNetworkAddress(temparyip[i]))
                                {
                                    //valid ip
                                    return temparyip[i];
                                }
                            }
                            // No entry passed, so the remote address is used below.
                            result = null;
                        }
                        else if (IsIPAddress(result)) //代理即是IP格式
                            return result;
                        else
                            result = null; //代理中的内容肯定非IP
                    }
                }

                //获取客户端IP地址   
                if (result == null || result == String.Empty)
                {
                    result = HttpContext.Current.Request.ServerVariables["REMOTE_ADDR"];
                }

                if ((result == null || result == String.Empty)) //还是不行就真没有了。  
                    result = HttpContext.Current.Request.UserHostAddress;

                return result;
            }
        }

        /// <summary>
        /// True for an address in the local networks whose text starts 10., 192.168 or 172.16.
        /// </summary>
        private static bool IsLocalNetworkAddress(string ip)
        {
            return ip.StartsWith("10.", StringComparison.Ordinal) || ip.StartsWith("192.168", StringComparison.Ordinal) || ip.StartsWith("172.16.", StringComparison.Ordinal);
        }

        /// <summary>
        ///     判断是否是ip地址格式   
        ///     0.0.0.0   
        ///     /d{3}///.  /d{3}///.  /d{3}///.  /d{3}
        /// </summary>
        /// <param name="str1"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsIPAddress(string str1)
        {
            if (str1 == null || str1 == string.Empty || str1.Length < 7 || str1.Length > 15) return false;

            var regformat = @"^\d{1,3}[\.]\d{1,3}[\.]\d{1,3}[\.]\d{1,3}$";

            var regex = new Regex(regformat, RegexOptions.IgnoreCase);
            return regex.IsMatch(str1);
        }

        /// <summary>
        ///     字符是否在数组里有重复
        /// </summary>
        /// <param name="s"></param>
        /// <param name="ss"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsAlreadyHave(string s, string[] ss)
        {
            var res = false;

            foreach (var t in ss)
                if (t.Equals(s))
                {
                    res = true;
                    break;
                }

            return res;
        }

        /// <summary>
        /// 去除HTML标记
        /// </summary>
        /// <param name="html"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetHtmlText(string html)
        {
            var body = "";
            //DOC
            HtmlAgilityPack.HtmlDocument doc = new HtmlAgilityPack.HtmlDocument();

            doc.LoadHtml(html);
            //body
            body = doc.DocumentNode.InnerText;
            return body;
        }
        /// <summary>
        /// 把全角字符转换到半角字符 
        /// </summary>
        /// <param name="c">需要转换的字符 </param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static char FullCodeToHalfCode(char c)
        {
            byte[] bc = System.Text.Encoding.Unicode.GetBytes(c.ToString());
            int bc0 = Convert.ToInt32(bc[1]);
            int bc1 = Convert.ToInt32(bc[0]);
            // Encoding.Unicode is little-endian, so bc[1] is the high byte. Example: 'Ａ' gives
            // bytes 0x21, 0xFF, so num = 0xFF * 256 + 0x21 = 65313.
            int num = bc0 * 256 + bc1;//算出unicode编码
            if (num >= 65281 && num <= 65374)
            {
                // 65281..65374 is U+FF01..U+FF5E; subtracting 65248 (0xFEE0) maps it onto ASCII
                // 33..126, e.g. 65313 - 65248 = 65 = 'A'.
                int n = num - 65248;//转换成Ascii码
                byte b = Convert.ToByte(n);
                bc[0] = b;
                bc[1] = 0;
            }
            else if (num == 12288)//全角空格的值，它没有遵从与ASCII的相对偏移，必须单独处理 
            {
                int n = 32;//转换成Ascii码
                byte b = Convert.ToByte(n);
                bc[0] = b;
                bc[1] = 0;
            }
            else
            {
                // Characters outside the full-width block and the ideographic space come back
                // unchanged.
                return c;
            }
            string str = System.Text.Encoding.Unicode.GetString(bc);
            return Convert.ToChar(str);
        }

        /// <summary>
        /// 把全角字符串转换到半角字符串 
        /// </summary>
        /// <param name="input">全角字符串</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string FullCodeToHalfCode(string input)
        {
            char[] chars = input.ToCharArray();
            for (int i = 0; i < chars.Length; i++)
            {
                chars[i] = FullCodeToHalfCode(chars[i]);
            }
            return new string(chars);
        } 

        #region 自动识别文本编码
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static System.Text.Encoding GetEncoding(byte[] stringData)
        {
            System.Text.Encoding Encode = System.Text.Encoding.Default;
            byte[] buffer = stringData;
            // Needs at least three bytes. UTF-16 of either byte order and UTF-8 are told apart by
            // their byte order marks; anything unmatched is read as GB2312, so the Default set
            // above is always replaced. The mark bytes stay in the buffer, and GetString will not
            // skip them.
            if (buffer[0] == 0xFE && buffer[1] == 0xFF)
            {
                Encode = System.Text.Encoding.BigEndianUnicode;
            }
            else if (buffer[0] == 0xFF && buffer[1] == 0xFE)
            {
                Encode = System.Text.Encoding.Unicode;
            }
            else if (buffer[0] == 0xEF && buffer[1] == 0xBB && buffer[2] == 0xBF)
            {
                Encode = System.Text.Encoding.UTF8;
            }
            else
            {
                Encode = System.Text.Encoding.GetEncoding("GB2312");
            }
            return Encode;
        }
        #endregion
    }
}
