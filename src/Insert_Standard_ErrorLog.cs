using System;

namespace Common
{
    public class Insert_Standard_ErrorLog
    {
        /// <summary>
        /// x names the logger; y travels as an unthrown Exception's message.
        /// </summary>
        public static void Insert(string x , string y)
        {
            //调用log4net记录日志
            Logs.Error(x, new Exception(y));
        }
    }
}
