/*
 * Calls the cache-clearing and user-agent helpers and checks their effects. ClearCache points
 * WININET_CACHE at a scratch folder and runs DeleteCache.ClearedIECache within a time bound.
 * UserAgent reads the session's user agent back through urlmon, so each setter is judged by what
 * the session holds afterwards.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading.Tasks;
using Common;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Runs against the WinINet and urlmon stand-ins in stubs/, which tests/run.sh builds and puts
    /// on LD_LIBRARY_PATH.
    /// </summary>
    public class CacheAndUserAgentTests
    {
        [DllImport("urlmon.dll", CharSet = CharSet.Ansi)]
        private static extern int UrlMkGetSessionOption(int dwOption, StringBuilder pBuffer, int dwBufferLength, out int pdwBufferLengthOut, int dwReserved);

        private static string UserAgent()
        {
            var agent = new StringBuilder(1024);
            int length;
            // A zero return means the option was read, and the test asserts it before using the
            // buffer.
            Assert.Equal(0, UrlMkGetSessionOption(0x10000001, agent, agent.Capacity, out length, 0));
            return agent.ToString();
        }

        private static void ClearCache(string folder)
        {
            Environment.SetEnvironmentVariable("WININET_CACHE", folder);
            // Running on a task with a ten-second wait makes a clear that never returns fail the
            // test instead of hanging it.
            Assert.True(Task.Run(() => DeleteCache.ClearedIECache()).Wait(10000), "ClearedIECache did not return");
        }

        [Fact]
        public void ClearingTheCacheDeletesEveryEntryAndReturnsOnAnEmptyOne()
        {
            string folder = Path.Combine(Path.GetTempPath(), "cache-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                // The names mix bracketed, long and short forms, and every one of them must be
                // deleted.
                foreach (string name in new[] { "a.gif", "index[1].htm", "a-much-longer-cached-page-name[2].html", "b.css", "logo.png" })
                {
                    File.WriteAllText(Path.Combine(folder, name), name);
                }
                ClearCache(folder);
                Assert.Empty(Directory.GetFiles(folder));
                // A second clear on the emptied folder checks that an empty cache returns too.
                ClearCache(folder);
                Assert.Empty(Directory.GetFiles(folder));
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void UserAgentIsSetForTheSession()
        {
            new WBHelper().ChangeUserAgent("Mozilla/5.0 (SEO test)");
            Assert.Equal("Mozilla/5.0 (SEO test)", UserAgent());

            TextWriter before = Console.Out;
            var written = new StringWriter();
            // SetUserAgent is expected to print the agent it sets, so Console.Out is swapped to
            // capture that text and restored in finally even if the call throws.
            Console.SetOut(written);
            try
            {
                new WBHelper().SetUserAgent();
            }
            finally
            {
                Console.SetOut(before);
            }
            Assert.NotEqual("", written.ToString());
            // The printed text must be non-empty and equal to what the session now reports.
            Assert.Equal(written.ToString(), UserAgent());
        }
    }
}
