using System;

namespace Common
{
    public class Insert_Standard_ErrorLog
    {
        /// <summary>
        /// title names the logger; message travels as an unthrown Exception's message.
        /// </summary>
        public static void Insert(string title , string message)
        {
            //调用log4net记录日志
            Logs.Error(title, new Exception(message));
        }
    }
}
