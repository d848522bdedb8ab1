/*
 * Tests of the updater. One test runs it as a child mono process in a scratch folder that has no
 * update list. Another drives the Main form's close handler through reflection while a timer
 * answers the confirmation. The others read the update list XML through CommXmlSerialize and check
 * the MD5 and restart helpers.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using AutoUpdate;
using Common;
using IQT3ddiB47qLeMIQjM;
using Xunit;

namespace Tests
{
    public class AutoUpdateTests
    {
        /// <summary>
        /// Expected log and caption texts come from the string table by offset, so each assertion
        /// compares against whatever the table returns for that offset.
        /// </summary>
        private static string Hidden(int offset)
        {
            return avpO0LvBpfrllVhM32.FeHm0bPHPu(offset);
        }

        [Fact]
        public void WithoutAnUpdateListTheProgramTriesThreeTimesLogsTheFailedStartAndExits()
        {
            string here = Path.GetDirectoryName(typeof(Main).Assembly.Location);
            // A fresh folder per run holds only the copied files, so no update list is found and
            // AutoUpdate.log is written there; the copied config is what Program.Main's
            // XmlConfigurator.Configure reads.
            string folder = Path.Combine(Path.GetTempPath(), "autoupdate-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            foreach (string name in new[] { "AutoUpdate.exe", "AutoUpdate.exe.config", "Common.dll", "log4net.dll", "HtmlAgilityPack.dll" })
            {
                File.Copy(Path.Combine(here, name), Path.Combine(folder, name));
            }
            // The "serviceup" argument asks for the windowless update, so the run needs no one at
            // the screen.
            var start = new ProcessStartInfo("mono", "AutoUpdate.exe serviceup") { WorkingDirectory = folder, UseShellExecute = false };
            using (Process run = Process.Start(start))
            {
                // The run has a one-minute bound so a hung updater fails the test instead of
                // blocking it; exit code 1 is the expected result after the failed start.
                Assert.True(run.WaitForExit(60000), "the updater did not exit within a minute");
                Assert.Equal(1, run.ExitCode);
            }
            string[] log = File.ReadAllLines(Path.Combine(folder, "AutoUpdate.log"), Encoding.UTF8);
            // Three error lines with the offset-190 text match the three tries, and exactly one
            // line carries the joined 390 and 364 texts.
            Assert.Equal(3, log.Count(l => l.Contains("ERROR " + Hidden(190) + " - ")));
            Assert.Single(log, l => l.Contains("ERROR " + Hidden(390) + Hidden(364) + " - "));
            Directory.Delete(folder, true);
        }

        [Fact]
        public void ClosingTheWindowAsksAndStaysOpenOnNo()
        {
            using (var form = new Main(null))
            {
                string caption = null;
                int buttons = 0;
                // This is the Windows Forms timer, so it ticks on the UI thread while the
                // confirmation's modal loop runs; every 200 ms it looks for an open form other
                // than Main, which the test takes to be the confirmation.
                var answer = new Timer { Interval = 200 };
                answer.Tick += (sender, e) =>
                {
                    Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => !(f is Main));
                    if (box != null)
                    {
                        // Stopping first keeps later ticks from answering again.
                        answer.Stop();
                        caption = box.Text;
                        buttons = box.Controls.OfType<Button>().Count();
                        box.DialogResult = DialogResult.No;
                    }
                };
                answer.Start();
                var closing = new FormClosingEventArgs(CloseReason.UserClosing, false);
                // The handler is private, so it is called by reflection with a user-close event
                // whose Cancel starts false; answering No must set Cancel to true, and the box
                // must show two buttons.
                typeof(Main).GetMethod("Main_FormClosing", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { form, closing });
                Assert.True(closing.Cancel);
                Assert.Equal(Hidden(176), caption);
                Assert.Equal(2, buttons);
            }
        }

        [Fact]
        public void TheUpdateListIsReadFromAFileOrAStream()
        {
            string path = Path.GetTempFileName();
            // Two main files, one with a backslash path, and one service file; the attributes fill
            // Version and Checkcode and the element text fills value.
            File.WriteAllText(path, "<?xml version=\"1.0\" encoding=\"utf-8\"?><Autoupdater><main><file Version=\"1.0.1\" Checkcode=\"ABC\">a.dll</file>"
                + "<file Version=\"2\" Checkcode=\"DEF\">lib\\b.dll</file></main><service><file Version=\"3\" Checkcode=\"0\">s.exe</file></service></Autoupdater>");
            var serialize = new CommXmlSerialize();
            Autoupdater list = serialize.XmlDeserializeObject<Autoupdater>(path);
            Assert.Equal(new[] { "a.dll", "lib\\b.dll" }, list.main.Select(f => f.value));
            Assert.Equal("1.0.1", list.main[0].Version);
            Assert.Equal("DEF", list.main[1].Checkcode);
            Assert.Equal("s.exe", list.service.Single().value);
            using (Stream stream = File.OpenRead(path))
            {
                Assert.Equal(2, serialize.XmlDeserializeObject<Autoupdater>(stream).main.Count);
            }

            // Text that is not an update list yields null through the caught
            // InvalidOperationException, and after the delete the File.Exists check also yields
            // null.
            File.WriteAllText(path, "<html>not a list");
            Assert.Null(serialize.XmlDeserializeObject<Autoupdater>(path));
            File.Delete(path);
            Assert.Null(serialize.XmlDeserializeObject<Autoupdater>(path));
        }

        [Fact]
        public void FileHashAndProgramRestart()
        {
            string path = Path.GetTempFileName();
            File.WriteAllText(path, "abc");
            // This is the well-known MD5 of "abc", written here as uppercase hex without dashes.
            Assert.Equal("900150983CD24FB0D6963F7D28E17F72", Security.GetMD5HashFromFile(path));
            File.Delete(path);

            // The test process itself is running, so the count of 1 is already met and nothing
            // starts; with no process of the made-up name, Process.Start is reached and throws
            // Win32Exception.
            new UIPlus().ProcessApp(Process.GetCurrentProcess().ProcessName, 1);
            Assert.Throws<Win32Exception>(() => new UIPlus().ProcessApp("no-such-program", 1));
        }
    }
}
