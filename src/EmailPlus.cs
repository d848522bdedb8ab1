using System;
using System.ComponentModel;
using System.Net;
using System.Net.Mail;
using System.Text;

namespace Common
{
    public class EmailPlus
    {
        private SmtpClient client;

        /// <summary>
        /// 设置smtp客户端参数
        /// </summary>
        /// <param name="ServerHost">邮件服务器</param>
        /// <param name="Port">端口</param>
        /// <param name="Username">邮箱账号</param>
        /// <param name="Password">邮箱密码</param>
        /// <param name="EnableSsl">Ssl验证</param>
        public void SetSmtpClient(string ServerHost, int Port, string Username, string Password, bool EnableSsl = false)
        {
            client = new SmtpClient();

            client.Host = ServerHost;
            client.Port = Port;
            client.EnableSsl = EnableSsl;
            // MaxIdleTime is in milliseconds, so an idle connection is dropped after 60 ms. Mono's
            // SmtpClient has no ServicePoint and keeps no idle connection, so there is none to set.
            try
            {
                client.ServicePoint.MaxIdleTime = 60;
            }
            catch (NotImplementedException)
            {
            }

            client.Credentials = new NetworkCredential(Username, Password);
            client.DeliveryMethod = SmtpDeliveryMethod.Network;
        }

        /// <summary>
        /// Uses port 25 without SSL.
        /// </summary>
        public void SetSmtpClient(string ServerHost, string Username, string Password)
        {
            SetSmtpClient(ServerHost, 25, Username, Password, false);
        }

        /// <summary>
        /// 发送邮件
        /// </summary>
        /// <param name="MailFrom">发件人地址</param>
        /// <param name="MailTo">收件人地址</param>
        /// <param name="Subject">邮件主题</param>
        /// <param name="Body">邮件正文</param>
        /// <param name="FilePath">附件路径</param>
        /// <param name="FileName">附件名</param>
        public void SendMail(MailAddress MailFrom, MailAddress MailTo, string Subject, string Body, string FilePath, string FileName)
        {
            MailMessage msgMail = new MailMessage();

            msgMail.Body = Body;
            msgMail.BodyEncoding = Encoding.UTF8;
            msgMail.From = MailFrom;

            msgMail.IsBodyHtml = true;

            msgMail.Priority = MailPriority.Normal;
            msgMail.To.Add(MailTo);
            msgMail.Subject = Subject;
            msgMail.SubjectEncoding = Encoding.UTF8;
            msgMail.DeliveryNotificationOptions = DeliveryNotificationOptions.OnSuccess;

            // An attachment is added only when FilePath is non-empty. The file is opened here, so
            // a missing path throws before sending. FileName is the name the recipient sees.
            if (!string.IsNullOrEmpty(FilePath))
            {
                Attachment attchMsg = new Attachment(FilePath);
                attchMsg.Name = FileName;
                attchMsg.NameEncoding = Encoding.UTF8;
                msgMail.Attachments.Add(attchMsg);
            }

            // The handler is taken off first, so repeated calls keep one subscription. SendCompleted
            // is raised only for SendAsync, not for Send.
            client.SendCompleted -= new SendCompletedEventHandler(SendCompletedCallback);
            client.SendCompleted += new SendCompletedEventHandler(SendCompletedCallback);

            // Send blocks the caller and throws SmtpException on failure. Sent or not, the message
            // and its attachments are disposed afterwards, which closes the attached file.
            using (msgMail)
            using (msgMail.Attachments)
            {
                client.Send(msgMail);
            }
        }

        private void SendCompletedCallback(object sender, AsyncCompletedEventArgs e)
        {
        }


        public void SendMail(MailAddress MailFrom, MailAddress MailTo, string Subject, string Body)
        {
            SendMail(MailFrom, MailTo, Subject, Body, null, null);
        }
    }
}
