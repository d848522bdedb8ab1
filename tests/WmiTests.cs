/*
 * Checks the WMI-based GetInfo and NetworkSetting helpers against facts read from the running
 * machine. The first test compares the CPU, disk and MAC values with /proc/cpuinfo, /sys/block and
 * .NET's network interfaces. The second writes addresses, gateways and DNS servers through
 * NetworkSetting, then reads each Win32_NetworkAdapterConfiguration instance back to see which
 * adapters changed.
 */
using System;
using System.IO;
using System.Linq;
using System.Management;
using System.Net.NetworkInformation;
using System.Text.RegularExpressions;
using Common;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Runs against the WMI stand-in in stubs/, which tests/run.sh puts on MONO_PATH.
    /// </summary>
    public class WmiTests
    {
        [Fact]
        public void CpuDiskAndMacAreThisMachines()
        {
            string cpu = GetInfo.GetCpuInfo();
            // The CPU value is eight uppercase hex digits, and the last one must equal the low
            // four bits of the stepping or revision number; for example, a stepping of 10 gives A.
            Assert.Matches("^[0-9A-F]{8}$", cpu);
            string revision = File.ReadLines("/proc/cpuinfo").First(l => Regex.IsMatch(l, @"^(stepping|CPU revision)\s*:"));
            Assert.Equal(int.Parse(revision.Split(':')[1]) & 0xF, Convert.ToInt32(cpu.Substring(7), 16));

            // Only block devices that have a device subfolder count, in ordinal name order, each
            // named by its model file or else by its device name. The helper must report the last
            // one, or empty when there are none.
            var drives = Directory.GetDirectories("/sys/block").OrderBy(d => d, StringComparer.Ordinal).Where(d => Directory.Exists(d + "/device"))
                .Select(d => File.Exists(d + "/device/model") ? File.ReadAllText(d + "/device/model").Trim() : Path.GetFileName(d)).ToList();
            Assert.Equal(drives.Count == 0 ? "" : drives.Last(), GetInfo.GetHDInfo());

            // WMI's form has colons; the fallback, taken where no adapter has IP enabled, has none.
            var macs = NetworkInterface.GetAllNetworkInterfaces().Select(n => n.GetPhysicalAddress())
                .SelectMany(a => new[] { string.Join(":", a.GetAddressBytes().Select(b => b.ToString("X2"))), a.ToString() });
            Assert.Contains(GetInfo.GetMcInfo(), macs);
        }

        private static ManagementObject[] Adapters()
        {
            // Instances are fetched fresh on each call, so property reads reflect the settings
            // just made.
            return new ManagementClass("Win32_NetworkAdapterConfiguration").GetInstances().Cast<ManagementObject>().ToArray();
        }

        [Fact]
        public void SettingsAreLeftOnEveryIpEnabledAdapterOnly()
        {
            NetworkSetting.SetIPAddress("192.0.2.50", "255.255.255.0");
            NetworkSetting.SetGetWay("192.0.2.1");
            NetworkSetting.SetDNS(new[] { "192.0.2.53", "192.0.2.54" });
            foreach (ManagementObject nic in Adapters())
            {
                bool enabled = (bool)nic["IPEnabled"];
                // Adapters without IP enabled must be left untouched, with these properties still
                // null.
                Assert.Equal(enabled, ((string[])nic["IPAddress"]).SequenceEqual(new[] { "192.0.2.50" }));
                Assert.Equal(enabled ? new[] { "255.255.255.0" } : null, nic["IPSubnet"]);
                Assert.Equal(enabled ? new[] { "192.0.2.1" } : null, nic["DefaultIPGateway"]);
                Assert.Equal(enabled ? new[] { "192.0.2.53", "192.0.2.54" } : null, nic["DNSServerSearchOrder"]);
            }

            // Each later call overwrites the previous one. The last call passes one address but no
            // masks, and it must leave the two earlier addresses in place.
            NetworkSetting.SetIPAddress("192.0.2.60", "255.255.0.0", "192.0.2.254");
            NetworkSetting.SetIPAddress(new[] { "192.0.2.61", "192.0.2.62" }, new[] { "255.255.255.0", "255.255.255.0" }, null, null);
            NetworkSetting.SetGetWay(new[] { "192.0.2.2", "192.0.2.3" });
            NetworkSetting.SetIPAddress(new[] { "192.0.2.99" }, null, null, null);
            foreach (ManagementObject nic in Adapters().Where(n => (bool)n["IPEnabled"]))
            {
                Assert.Equal(new[] { "192.0.2.61", "192.0.2.62" }, nic["IPAddress"]);
                Assert.Equal(new[] { "192.0.2.2", "192.0.2.3" }, nic["DefaultIPGateway"]);
                // Setting static addresses turns DHCP off.
                Assert.False((bool)nic["DHCPEnabled"]);
            }

            // EnableDHCP turns DHCP on only for IP-enabled adapters and clears the DNS server
            // list.
            NetworkSetting.EnableDHCP();
            foreach (ManagementObject nic in Adapters())
            {
                bool enabled = (bool)nic["IPEnabled"];
                Assert.Equal(enabled, (bool)nic["DHCPEnabled"]);
                Assert.Null(nic["DNSServerSearchOrder"]);
            }
        }
    }
}
