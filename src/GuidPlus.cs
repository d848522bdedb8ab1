/*
 * Parses a GUID string without throwing: null, empty and unparsable input all yield Guid.Empty.
 */
using System;

namespace Common
{
    public class GuidPlus
    {
        /// <summary>
        /// 全局标记转换
        /// </summary>
        /// <param name="strGuid"></param>
        /// <returns></returns>
        public static Guid StringToGuid(string strGuid)
        {
            var guid = Guid.Empty;
            if (!string.IsNullOrEmpty(strGuid))
            {
                try
                {
                    // Any format the Guid constructor accepts works here, for example with or
                    // without hyphens or braces.
                    guid = new Guid(strGuid);
                }
                catch (Exception)
                {

                }
            }
            return guid;
        }
    }
}
