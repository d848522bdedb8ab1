/*
 * Changes IPv4 settings on every IP-enabled adapter through WMI's
 * Win32_NetworkAdapterConfiguration class, and checks dotted-quad address text. The short
 * overloads wrap single values in one-element arrays and pass null for settings they leave alone.
 * They all end in the four-array SetIPAddress, which sets address and mask, then gateways, then
 * DNS servers, on each adapter in turn. EnableDHCP calls SetDNSServerSearchOrder with no arguments
 * and then EnableDHCP on each enabled adapter.
 */
using System;
using System.Management;
using System.Text.RegularExpressions;

namespace Common
{
	public class NetworkSetting
	{
		public static void SetDNS(string[] dns)
		{
			SetIPAddress(null, null, null, dns);
		}
		public static void SetGetWay(string getway)
		{
			SetIPAddress(null, null, new string[] { getway }, null);
		}
		public static void SetGetWay(string[] getway)
		{
			SetIPAddress(null, null, getway, null);
		}
		public static void SetIPAddress(string ip, string submask)
		{
			var ips = new string[] { ip };
			SetIPAddress(ips, new string[] { submask }, null, null);
		}
		public static void SetIPAddress(string ip, string submask, string getway)
		{
			string[] ips = new string[] { ip };
			string[] masks = new string[] { submask };
			SetIPAddress(ips, masks, new string[] { getway }, null);
		}
		public static void SetIPAddress(string[] ip, string[] submask, string[] getway, string[] dns)
		{
			ManagementClass wmi = new ManagementClass("Win32_NetworkAdapterConfiguration");
			ManagementObjectCollection nics = wmi.GetInstances();
			ManagementBaseObject newIP = null;
			foreach (ManagementObject nic in nics)
			{
				if ((bool)nic["IPEnabled"])
				{
					// Address and mask go through one EnableStatic call, so if either array is
					// null, neither is changed.
					if (ip != null && submask != null)
					{
						newIP = nic.GetMethodParameters("EnableStatic");
						newIP["IPAddress"] = ip;
						newIP["SubnetMask"] = submask;
						nic.InvokeMethod("EnableStatic", newIP, null);
					}

					if (getway != null)
					{
						newIP = nic.GetMethodParameters("SetGateways");
						newIP["DefaultIPGateway"] = getway;
						nic.InvokeMethod("SetGateways", newIP, null);
					}

					if (dns != null)
					{
						newIP = nic.GetMethodParameters("SetDNSServerSearchOrder");
						newIP["DNSServerSearchOrder"] = dns;
						nic.InvokeMethod("SetDNSServerSearchOrder", newIP, null);
					}
				}
			}
		}
		public static void EnableDHCP()
		{
			ManagementClass wmi = new ManagementClass("Win32_NetworkAdapterConfiguration");
			ManagementObjectCollection nics = wmi.GetInstances();
			foreach (ManagementObject nic in nics)
			{
				if ((bool)nic["IPEnabled"])
				{
					nic.InvokeMethod("SetDNSServerSearchOrder", null);
					nic.InvokeMethod("EnableDHCP", null);
				}
			}
		}
		public static bool IsIPAddress(string ip)
		{
			// A null ip throws here, and the text must split into exactly four parts.
			string[] ips = ip.Split('.');
			if (ips.Length != 4)
			{
				return false;
			}

			string ima = @"^\d+$";
			for (int i = 0; i < ips.Length; ++i)
			{
				string s = ips[i];
				if (i == 0)
				{
					// Only the first part may not be a lone "0"; the other three may.
					if (s == "0")
					{
						return false;
					}
				}
				if (!Regex.IsMatch(s, ima))
				{
					return false;
				}
				// Leading zeros are dropped, so "010" passes as 10, while "00" trims to empty and
				// fails. The length test runs first, so a run such as "99999999999" fails without
				// reaching int.Parse.
				if (s != "0")
				{
					s = s.TrimStart('0');
					if (s == "")
					{
						return false;
					}
					if (s.Length > 3 || int.Parse(s) > 255)
					{
						return false;
					}
				}
			}
			return true;
		}
	}
}
