/*
 * Checks two desktop helpers: ConsoleHelper, which redirects Console output into a TextBox, and
 * GetSysInfo, which reports screen size, OS version and runtime version.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Common;
using Xunit;

namespace Tests
{
    public class WindowsTests
    {
        [Fact]
        public void ConsoleOutputAppearsInTheTextBoxOnceItHasAHandle()
        {
            // Console.Out is replaced process-wide, so the original writer is saved here and
            // restored in finally.
            TextWriter before = Console.Out;
            using (var box = new TextBox { Multiline = true })
            {
                try
                {
                    new ConsoleHelper(box);
                    // Text written before the box has a window handle is discarded, as the final
                    // assertion shows.
                    Console.Write("dropped");
                    box.CreateControl();
                    // Reading Handle makes sure the window handle exists.
                    IntPtr handle = box.Handle;
                    Console.Write("seo ");
                    Console.WriteLine("优化");
                    // Text reaches the box through the message loop, so events are pumped for up
                    // to 50 × 20 ms = 1 s, or until the 8 characters "seo 优化\r\n" have arrived.
                    for (int i = 0; i < 50 && box.Text.Length < 8; i++)
                    {
                        Application.DoEvents();
                        System.Threading.Thread.Sleep(20);
                    }
                }
                finally
                {
                    Console.SetOut(before);
                }
                Assert.Equal("seo 优化\r\n", box.Text);
            }
        }

        [Fact]
        public void SystemInfoNamesTheScreenOsAndRuntime()
        {
            Info info = GetInfo.GetSysInfo();
            var screen = Screen.PrimaryScreen.Bounds;
            Assert.True(screen.Width > 0);
            Assert.Equal(screen.Width + "X" + screen.Height, info.Resolution);
            Assert.Equal(Environment.OSVersion.VersionString, info.OSVersion);
            // The runtime version string expected is the CLR 4 one.
            Assert.StartsWith("4.0.30319", info.NetVersion);
        }
    }
}
