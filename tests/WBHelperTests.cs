/*
 * Checks that GetIEversion reads the Internet Explorer key under HKLM and prefers Svcversion over
 * Version. The test writes both values, deletes them one at a time and finally removes the key, so
 * one run passes through all four states.
 */
using Common;
using Microsoft.Win32;
using Xunit;

namespace Tests
{
    public class WBHelperTests
    {
        private const string Key = @"SOFTWARE\Microsoft\Internet Explorer";

        [Fact]
        public void IeVersionPrefersSvcVersionAndIsNullWithoutTheKey()
        {
            try
            {
                using (RegistryKey ie = Registry.LocalMachine.CreateSubKey(Key))
                {
                    ie.SetValue("Version", "9.11.19041.0");
                    // Windows matches value names in any case, Mono's registry only in the case given.
                    ie.SetValue("Svcversion", "11.1.19041.0");
                }
                // With both values present, Svcversion wins.
                Assert.Equal("11.1.19041.0", WBHelper.GetIEversion());
                using (RegistryKey ie = Registry.LocalMachine.CreateSubKey(Key))
                {
                    ie.DeleteValue("Svcversion");
                }
                Assert.Equal("9.11.19041.0", WBHelper.GetIEversion());
                using (RegistryKey ie = Registry.LocalMachine.CreateSubKey(Key))
                {
                    ie.DeleteValue("Version");
                }
                // When the key exists with neither value, the result is an empty string; a missing
                // key gives null instead.
                Assert.Equal(string.Empty, WBHelper.GetIEversion());
            }
            finally
            {
                // The false argument stops DeleteSubKeyTree from throwing if the key is already
                // gone.
                Registry.LocalMachine.DeleteSubKeyTree(Key, false);
            }
            Assert.Null(WBHelper.GetIEversion());
        }
    }
}
