/*
 * Exercises the network helpers against servers run on the loopback address. One test starts a
 * one-shot HTTP listener on a thread and points WebRequest's default proxy at it, so the client-IP
 * lookup's request lands there. It then checks both the address the helper parsed and the request
 * line it sent. The other test launches a Python SMTP server process that stores each received
 * mail as a file in a maildir folder, sends two mails through EmailPlus and searches the stored
 * MIME text.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Mail;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Common;
using Xunit;

namespace Tests
{
    public class NetworkTests
    {
        /// <summary>
        /// Binding port 0 makes the OS pick a free ephemeral port, which is read back and released
        /// at once. The port is therefore only likely, not certain, to still be free when the SMTP
        /// server binds it.
        /// </summary>
        private static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>
        /// Bodies and attachments in the stored mail are Base64 transfer-encoded, so expected text
        /// is UTF-8 encoded and then Base64 encoded the same way before it is searched for in the
        /// raw message.
        /// </summary>
        private static string Base64(string text)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(text));
        }

        [Fact]
        public void ClientIpIsTakenFromTheSearchPage()
        {
            var page = new TcpListener(IPAddress.Loopback, 0);
            page.Start();
            string asked = null;
            var server = new Thread(() =>
            {
                using (TcpClient client = page.AcceptTcpClient())
                using (NetworkStream stream = client.GetStream())
                {
                    var reader = new StreamReader(stream, Encoding.ASCII);
                    asked = reader.ReadLine();
                    while (reader.ReadLine() != "")
                    {
                    }
                    // The page echoes the caller's own address between a label and a place name
                    // inside HTML markup, so GetClientIp must pick the address out of the markup;
                    // over loopback this is 127.0.0.1.
                    string caller = ((IPEndPoint)client.Client.RemoteEndPoint).Address.ToString();
                    byte[] body = Encoding.UTF8.GetBytes("<html><style>p::before{}</style><body>本机IP:&nbsp;" + caller + " 北京市</body></html>");
                    // Content-Length is the count of UTF-8 bytes, not characters, because the body
                    // contains multi-byte CJK text.
                    byte[] head = Encoding.ASCII.GetBytes("HTTP/1.0 200 OK\r\nContent-Type: text/html; charset=utf-8\r\nContent-Length: " + body.Length + "\r\n\r\n");
                    stream.Write(head, 0, head.Length);
                    stream.Write(body, 0, body.Length);
                }
            });
            server.Start();
            // The default proxy is process-wide, so the previous one is saved here and restored in
            // finally.
            IWebProxy before = WebRequest.DefaultWebProxy;
            try
            {
                WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + ((IPEndPoint)page.LocalEndpoint).Port);
                Assert.Equal("127.0.0.1", GetInfo.GetClientIp());
            }
            finally
            {
                WebRequest.DefaultWebProxy = before;
                // If no request ever arrives, Join gives up after 5 seconds, and stopping the
                // listener then makes the blocked AcceptTcpClient throw, which ends the thread.
                server.Join(5000);
                page.Stop();
            }
            // Through a proxy the request line carries the absolute URL, so this confirms which
            // search query the helper fetched.
            Assert.StartsWith("GET http://www.baidu.com/s?wd=ip ", asked);
        }

        [Fact]
        public void MailArrivesWithAndWithoutAttachment()
        {
            // A fresh, uniquely named folder per run keeps mail from earlier runs out of the count
            // below.
            string box = Path.Combine(Path.GetTempPath(), "mail-" + Guid.NewGuid().ToString("N"));
            int port = FreePort();
            var smtpd = Process.Start(new ProcessStartInfo("/usr/bin/python3", "-m aiosmtpd -n -l 127.0.0.1:" + port + " -c aiosmtpd.handlers.Mailbox " + box) { UseShellExecute = false });
            string attachment = Path.GetTempFileName();
            File.WriteAllText(attachment, "report body");
            try
            {
                // The server creates the new subfolder once it is ready. Sending waits for it for
                // up to 100 × 100 ms = 10 s.
                for (int i = 0; i < 100 && !Directory.Exists(Path.Combine(box, "new")); i++)
                {
                    Thread.Sleep(100);
                }
                var mail = new EmailPlus();
                mail.SetSmtpClient("127.0.0.1", port, "seo", "secret");
                var from = new MailAddress("seo@example.com");
                var to = new MailAddress("boss@example.com");
                mail.SendMail(from, to, "Daily report", "<p>ranks are up</p>", attachment, "report.txt");
                mail.SendMail(from, to, "No attachment", "<p>plain</p>");
                // The attachment's file is closed once the mail is sent.
                File.WriteAllText(attachment, "next report");

                // Each file under new is one stored message, so exactly two means neither mail was
                // lost or duplicated.
                string[] sent = Directory.GetFiles(Path.Combine(box, "new")).Select(File.ReadAllText).ToArray();
                Assert.Equal(2, sent.Length);
                string withFile = sent.Single(m => m.Contains("Subject: Daily report"));
                string without = sent.Single(m => m.Contains("Subject: No attachment"));
                Assert.Contains(Base64("<p>ranks are up</p>"), withFile);
                Assert.Contains("filename=report.txt", withFile);
                Assert.Contains(Base64("report body"), withFile);
                Assert.Contains(Base64("<p>plain</p>"), without);
                // A mail sent without an attachment must carry no filename parameter at all.
                Assert.DoesNotContain("filename=", without);
                Assert.Contains("To: boss@example.com", without);
            }
            finally
            {
                // The server is killed before its folder is deleted, so nothing is still writing
                // into it.
                smtpd.Kill();
                File.Delete(attachment);
                Directory.Delete(box, true);
            }
        }
    }
}
