/*
 * Reads identifying details of the local machine: processor id, disk model and MAC address through
 * WMI queries, a public IP scraped from a search result page, and OS, primary screen and runtime
 * versions packed into an Info object. Each method stands alone and keeps no shared state, so
 * callers may use them in any order. Failures in the MAC lookup and in the private page download
 * are written through Logs, whose overloads pick a log4net logger by type, by title or by a fixed
 * name.
 */
using System;
using System.IO;
using System.Management;
using System.Net;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Windows.Forms;

namespace Common
{
    public class GetInfo
    {
        /// <summary>  
        /// 获取cpu唯一标识  
        /// </summary>  
        /// <returns></returns>  
        public static string GetCpuInfo()
        {
            // Every Win32_Processor instance overwrites the result, so on a machine with several
            // processors the last one enumerated is returned; with none, the empty string comes
            // back.
            string cpuInfo = "";
            ManagementClass cimobject = new ManagementClass("Win32_Processor");
            ManagementObjectCollection moc = cimobject.GetInstances();
            foreach (ManagementObject mo in moc)
            {
                cpuInfo = mo.Properties["ProcessorId"].Value.ToString();
            }

            return cpuInfo;

        }
        /// <summary>  
        /// 获取硬盘ID  
        /// </summary>  
        /// <returns></returns>  
        public static String GetHDInfo()
        {
            // As with the processor, the last disk enumerated wins; the value is the drive's Model
            // text, not a serial number.
            string HDInfo = "";
            ManagementClass cimobject = new ManagementClass("Win32_DiskDrive");
            ManagementObjectCollection moc = cimobject.GetInstances();

            foreach (ManagementObject mo in moc)
            {
                HDInfo = (string)mo.Properties["Model"].Value;
            }
            return HDInfo;
        }

        /// <summary>  
        /// 获取网卡MAC地址  
        /// </summary>  
        /// <returns></returns>  
        public static string GetMcInfo()
        {
            // Two passes: WMI first, then network interfaces only if WMI gave nothing. An
            // exception in the first pass is logged and swallowed so the fallback still runs.
            string mcWmi = "";
            try
            {
                ManagementClass mc = new ManagementClass("Win32_NetworkAdapterConfiguration");
                ManagementObjectCollection moc = mc.GetInstances();
                foreach (ManagementObject mo in moc)
                {
                    // Among IP-enabled adapters the last one enumerated wins, and every WMI object
                    // is disposed after reading whether or not it matched.
                    if ((bool)mo["IPEnabled"] == true)
                    {
                        mcWmi = mo["MacAddress"].ToString();
                    }
                    mo.Dispose();
                }
            }
            catch (Exception ex)
            {
                Logs.Error(MethodBase.GetCurrentMethod().DeclaringType ,"获取mac失败.." , ex);
            }

            //其他方式获取mac 地址
            if (string.IsNullOrEmpty(mcWmi))
            {
                try
                {
                    NetworkInterface[] nics = NetworkInterface.GetAllNetworkInterfaces();

                    foreach (NetworkInterface adapter in nics)
                    {
                        //判断网络状态
                        if (adapter.OperationalStatus == OperationalStatus.Up)
                        {
                            PhysicalAddress address = adapter.GetPhysicalAddress();
                            // PhysicalAddress.ToString() gives bare hex with no separators, e.g.
                            // 001A2B3C4D5E, whereas the WMI MacAddress reads 00:1A:2B:3C:4D:5E, so
                            // the returned format depends on which pass succeeded. The first Up
                            // interface with a non-empty address ends the loop.
                            if (!string.IsNullOrEmpty(address.ToString()))
                            {
                                mcWmi = address.ToString();
                                break;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logs.Error(MethodBase.GetCurrentMethod().DeclaringType, "其他方式获取Mac地址失败..", ex);
                }
            }
            return mcWmi;
        } 

        /// <summary>
        /// 获取用户代理
        /// </summary>
        /// <param name="url">查询地址</param>
        /// <returns></returns>
        private static string GetUserAngency(string url)
        {
            HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(url);
            try
            {
                // The body is returned as text; on any failure the exception's message is returned
                // in its place, so a caller cannot tell an error from page content by type alone.
                // Abort in finally runs after either path.
                using (HttpWebResponse httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse())
                using (StreamReader streamReader =
                    new StreamReader(httpWebResponse.GetResponseStream()))
                {
                    return streamReader.ReadToEnd();
                }
            }
            catch (Exception ex)
            {
                Logs.Error(ex);

                return ex.Message;
            }
            finally
            {
                httpWebRequest.Abort();
            }
        }


        /// <summary>
        /// 生成httpclient请求客户端ip
        /// </summary>
        /// <returns></returns>
        public static string GetClientIp()
        {
            HttpClient client = new HttpClient("http://www.baidu.com/s?wd=ip");
            string htmlCode = client.GetString();
            string IP = System.Text.RegularExpressions.Regex.Match(htmlCode, @"\d+\.\d+\.\d+\.\d+").Value;
            // An IPv6 address is looked for only where the page shows no IPv4 one.
            if (IP.Length == 0)
                IP += System.Text.RegularExpressions.Regex.Match(htmlCode, @"(([a-f0-9]{1,4}:){7}[a-f0-9]{1,4})|(:(:[a-f0-9]{1,4}){1,7})|(([a-f0-9]{1,4}:){1,7}:)").Value;
            return IP;
        }

        /// <summary>
        /// 生成系统信息
        /// </summary>
        /// <returns></returns>
        public static Info GetSysInfo()
        {
            Info info = new Info();
            info.OSVersion = Environment.OSVersion.VersionString;
            // Primary screen only, formatted as width X height, e.g. 1920X1080.
            info.Resolution = Screen.PrimaryScreen.Bounds.Width + "X" + Screen.PrimaryScreen.Bounds.Height;
            // Environment.Version is the common language runtime version, not the OS version.
            info.NetVersion = Environment.Version.ToString();
            return info;

        } 

    }

    public class Info
    {
        //操作系统
        public string OSVersion { get; set; }
        //分辨率
        public string Resolution { get; set; }
        //.Net版本
        public string NetVersion { get; set; }

    }


    //日志
    public class Logs
    {
        public static void Error(Type type, string title, Exception e)
        {
            // The logger is named after the given type, so log4net configuration can route these
            // entries by class.
            log4net.ILog frameLog = log4net.LogManager.GetLogger(type); //引用log建立日志对象
            frameLog.Error(title, e);
        }
        public static void Error(string title, Exception e)
        {
            // Here title is both the logger name and the message.
            log4net.ILog frameLog = log4net.LogManager.GetLogger(title); //引用log建立日志对象
            frameLog.Error(title, e);
        }
        public static void Error(Exception e)
        {
            log4net.ILog frameLog = log4net.LogManager.GetLogger("ShopEntityErrorLog"); //引用log建立日志对象
            frameLog.Error(e);
        }
        public static void Info(string message, Exception e = null)
        {
            log4net.ILog frameLog = log4net.LogManager.GetLogger("BusinessLogicLog"); //记录日志
            // The exception is optional; without it only the message is logged at Info level.
            if (e != null)
            {
                frameLog.Info(message, e);
            }
            else
            {
                frameLog.Info(message);
            }
        }
    }
}
