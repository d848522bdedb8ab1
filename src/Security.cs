using System;
using System.IO;

namespace Common
{
    /// <summary>
    /// Hashes used to check downloaded files.
    /// </summary>
    public class Security
    {
        /// <summary>
        /// The file's MD5 as 32 uppercase hex digits.
        /// </summary>
        public static string GetMD5HashFromFile(string path)
        {
            using (var md5 = System.Security.Cryptography.MD5.Create())
            using (FileStream file = File.OpenRead(path))
            {
                return BitConverter.ToString(md5.ComputeHash(file)).Replace("-", "");
            }
        }
    }
}
