// Stand-in for the .NET Framework's System.Management (WMI), which Mono only has as methods that
// throw NotImplementedException. It holds only the members the project calls, with the framework's
// signatures, and reads this machine: Win32_Processor from /proc/cpuinfo, Win32_DiskDrive from
// /sys/block and Win32_NetworkAdapterConfiguration from the network interfaces. The adapters'
// set-methods record their values on the adapter object for the rest of the process; nothing
// changes the machine's network.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace System.Management
{
    /// <summary>
    /// One property's value.
    /// </summary>
    public class PropertyData
    {
        public object Value { get; set; }
    }

    /// <summary>
    /// An object's properties by name; an unknown name throws KeyNotFoundException.
    /// </summary>
    public class PropertyDataCollection
    {
        private readonly Dictionary<string, PropertyData> properties = new Dictionary<string, PropertyData>(StringComparer.OrdinalIgnoreCase);

        public virtual PropertyData this[string propertyName]
        {
            get { return properties[propertyName]; }
        }

        internal void Set(string propertyName, object value)
        {
            PropertyData data;
            if (!properties.TryGetValue(propertyName, out data))
            {
                properties[propertyName] = data = new PropertyData();
            }
            data.Value = value;
        }
    }

    /// <summary>
    /// A bag of named properties: an instance, or a method's in or out parameters.
    /// </summary>
    public class ManagementBaseObject
    {
        private readonly PropertyDataCollection properties = new PropertyDataCollection();

        public virtual PropertyDataCollection Properties
        {
            get { return properties; }
        }

        public object this[string propertyName]
        {
            get { return properties[propertyName].Value; }
            set { properties.Set(propertyName, value); }
        }
    }

    /// <summary>
    /// Options of a method call; the stand-in has none.
    /// </summary>
    public class InvokeMethodOptions
    {
    }

    /// <summary>
    /// One instance. Only the network adapter's four methods are known.
    /// </summary>
    public class ManagementObject : ManagementBaseObject, IDisposable
    {
        public ManagementBaseObject GetMethodParameters(string methodName)
        {
            return new ManagementBaseObject();
        }

        public ManagementBaseObject InvokeMethod(string methodName, ManagementBaseObject inParameters, InvokeMethodOptions options)
        {
            switch (methodName)
            {
                case "EnableStatic":
                    this["IPAddress"] = inParameters["IPAddress"];
                    this["IPSubnet"] = inParameters["SubnetMask"];
                    this["DHCPEnabled"] = false;
                    break;
                case "SetGateways":
                    this["DefaultIPGateway"] = inParameters["DefaultIPGateway"];
                    break;
                case "SetDNSServerSearchOrder":
                    this["DNSServerSearchOrder"] = inParameters == null ? null : inParameters["DNSServerSearchOrder"];
                    break;
                case "EnableDHCP":
                    this["DHCPEnabled"] = true;
                    break;
                default:
                    throw new NotSupportedException(methodName);
            }
            var result = new ManagementBaseObject();
            result["ReturnValue"] = 0u;
            return result;
        }

        /// <summary>
        /// The methods called here take no arguments the project passes, so args are not read.
        /// </summary>
        public object InvokeMethod(string methodName, object[] args)
        {
            return InvokeMethod(methodName, null, null)["ReturnValue"];
        }

        public void Dispose()
        {
        }
    }

    /// <summary>
    /// A WMI class, whose instances are read from this machine.
    /// </summary>
    public class ManagementClass : ManagementObject
    {
        private static List<ManagementObject> adapters;
        private readonly string path;

        public ManagementClass(string path)
        {
            this.path = path;
        }

        public ManagementObjectCollection GetInstances()
        {
            switch (path)
            {
                case "Win32_Processor":
                    return new ManagementObjectCollection(new List<ManagementObject> { Processor() });
                case "Win32_DiskDrive":
                    return new ManagementObjectCollection(DiskDrives());
                case "Win32_NetworkAdapterConfiguration":
                    return new ManagementObjectCollection(adapters = adapters ?? Adapters());
                default:
                    throw new NotSupportedException(path);
            }
        }

        /// <summary>
        /// ProcessorId from the first processor of /proc/cpuinfo: on Arm the main ID register's
        /// fields, elsewhere the family, model and stepping signature of CPUID, as 8 hex digits.
        /// </summary>
        private static ManagementObject Processor()
        {
            var cpu = new Dictionary<string, string>();
            foreach (string line in File.ReadLines("/proc/cpuinfo").TakeWhile(l => l.Trim() != ""))
            {
                int colon = line.IndexOf(':');
                if (colon > 0)
                {
                    cpu[line.Substring(0, colon).Trim()] = line.Substring(colon + 1).Trim();
                }
            }
            Func<string, int> number = name => cpu[name].StartsWith("0x") ? Convert.ToInt32(cpu[name], 16) : int.Parse(cpu[name]);
            int id;
            if (cpu.ContainsKey("CPU part"))
            {
                id = number("CPU implementer") << 24 | number("CPU variant") << 20 | (number("CPU architecture") & 0xF) << 16
                    | number("CPU part") << 4 | number("CPU revision");
            }
            else
            {
                int family = number("cpu family");
                int model = number("model");
                id = number("stepping") | (model & 0xF) << 4 | Math.Min(family, 15) << 8 | (model >> 4) << 16 | Math.Max(family - 15, 0) << 20;
            }
            var processor = new ManagementObject();
            processor["ProcessorId"] = id.ToString("X8");
            return processor;
        }

        /// <summary>
        /// One drive per block device that has a device behind it, named by its model where the
        /// machine gives one.
        /// </summary>
        private static List<ManagementObject> DiskDrives()
        {
            var drives = new List<ManagementObject>();
            foreach (string block in Directory.GetDirectories("/sys/block").OrderBy(d => d, StringComparer.Ordinal))
            {
                string device = Path.Combine(block, "device");
                if (Directory.Exists(device))
                {
                    string model = Path.Combine(device, "model");
                    var drive = new ManagementObject();
                    drive["Model"] = File.Exists(model) ? File.ReadAllText(model).Trim() : Path.GetFileName(block);
                    drives.Add(drive);
                }
            }
            return drives;
        }

        /// <summary>
        /// One configuration per network interface; IP is enabled on those that are up, not
        /// loopback, and have an IPv4 address.
        /// </summary>
        private static List<ManagementObject> Adapters()
        {
            var list = new List<ManagementObject>();
            foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces())
            {
                string[] ips = nic.GetIPProperties().UnicastAddresses
                    .Where(a => a.Address.AddressFamily == AddressFamily.InterNetwork).Select(a => a.Address.ToString()).ToArray();
                byte[] mac = nic.GetPhysicalAddress().GetAddressBytes();
                var adapter = new ManagementObject();
                adapter["Description"] = nic.Name;
                adapter["IPEnabled"] = nic.OperationalStatus == OperationalStatus.Up && nic.NetworkInterfaceType != NetworkInterfaceType.Loopback && ips.Length > 0;
                adapter["MacAddress"] = mac.Length == 0 ? null : string.Join(":", mac.Select(b => b.ToString("X2")));
                adapter["IPAddress"] = ips;
                adapter["IPSubnet"] = null;
                adapter["DefaultIPGateway"] = null;
                adapter["DNSServerSearchOrder"] = null;
                adapter["DHCPEnabled"] = false;
                list.Add(adapter);
            }
            return list;
        }
    }

    /// <summary>
    /// The instances a query returned.
    /// </summary>
    public class ManagementObjectCollection : IEnumerable
    {
        private readonly List<ManagementObject> items;

        internal ManagementObjectCollection(List<ManagementObject> items)
        {
            this.items = items;
        }

        public ManagementObjectEnumerator GetEnumerator()
        {
            return new ManagementObjectEnumerator(items.GetEnumerator());
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public class ManagementObjectEnumerator : IEnumerator, IDisposable
        {
            private List<ManagementObject>.Enumerator inner;

            internal ManagementObjectEnumerator(List<ManagementObject>.Enumerator inner)
            {
                this.inner = inner;
            }

            public ManagementBaseObject Current
            {
                get { return inner.Current; }
            }

            object IEnumerator.Current
            {
                get { return Current; }
            }

            public bool MoveNext()
            {
                return inner.MoveNext();
            }

            public void Reset()
            {
                throw new NotSupportedException();
            }

            public void Dispose()
            {
            }
        }
    }
}
