/*
 * Builds an HTML mail body from an XML file, optionally through an XSLT stylesheet, and sends
 * UTF-8 HTML mail via SmtpClient. Single-recipient sends are asynchronous: SendMail returns at
 * once, and SendCompleted handlers log the result, set the static MailSent flag and dispose the
 * message and client. Multi-recipient sends block until done. The flag is shared by all instances
 * and never cleared here.
 */
namespace FensaLor.Common
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO;
    using System.Net.Mail;
    using System.Text;
    using System.Xml.Xsl;

    public class CDMailSender
    {
        /// <summary>
        /// Set after every completed asynchronous send, whether it succeeded or not.
        /// </summary>
        private static bool _mailSent = false;

        /// <summary>
        /// Writes the result to outputFilePath, overwriting it, then reads that file back as the
        /// body; without a stylesheet the input is copied there unchanged.
        /// </summary>
        public static string CreateBody(XsltArgumentList argsList, string inputXmlFilePath, string xsltFilePath, string outputFilePath)
        {
            var body = string.Empty;
            if (!string.IsNullOrEmpty(xsltFilePath))
            {
                var xslt = new XslCompiledTransform(true);
                xslt.Load(xsltFilePath);

                using (var writer = new StreamWriter(outputFilePath))
                {

                    xslt.Transform(inputXmlFilePath, argsList, writer);
                }
            }
            else
            {
                var inputFileInfo = new FileInfo(inputXmlFilePath);
                inputFileInfo.CopyTo(outputFilePath, true);
            }

            using (var reader = new StreamReader(outputFilePath))
            {
                body = reader.ReadToEnd();
            }
            return body;
        }

        /// <summary>
        /// The parameterless SmtpClient takes its host and port from application configuration. A
        /// host replaces these; a port is used only together with a host and is parsed by
        /// Convert.ToInt32, which throws on non-numeric text.
        /// </summary>
        public void SendMail(string subject, string body, string smtpHost, string port, string addressFrom, string displayNameFrom, string addressTo, string displayNameTo, CDMailAttachment mailAttachment)
        {
            var smtpClient = new SmtpClient();
            if (!string.IsNullOrEmpty(smtpHost))
            {
                smtpClient = new SmtpClient(smtpHost);
                if (!string.IsNullOrEmpty(port))
                {
                    var intPort = Convert.ToInt32(port);
                    smtpClient = new SmtpClient(smtpHost, intPort);
                }
            }

            var fromAddress = new MailAddress(addressFrom, displayNameFrom);
            var toAddress = new MailAddress(addressTo, displayNameTo);

            var mailMessage = new MailMessage(fromAddress, toAddress);
            mailMessage.Body = body;
            mailMessage.BodyEncoding = Encoding.UTF8;
            mailMessage.Subject = subject;
            mailMessage.SubjectEncoding = Encoding.UTF8;
            mailMessage.IsBodyHtml = true;

            if (mailAttachment != null)
            {
                var attachment = new Attachment(mailAttachment.FullPathFileNameToAttach);
                if (!string.IsNullOrEmpty(mailAttachment.FileNameToDisplay))
                {
                    attachment.Name = mailAttachment.FileNameToDisplay;
                }
                mailMessage.Attachments.Add(attachment);
            }
            
            var userState = string.Empty;
            // The logging handler is attached first, so it runs before disposal; disposal waits
            // for completion because the message and attachment must stay open during the send.
            smtpClient.SendCompleted += SendCompletedCallback;
            smtpClient.SendCompleted += (sender, e) => { mailMessage.Dispose(); smtpClient.Dispose(); };
            // Returns before delivery, so failures appear only through SendCompleted; the empty
            // user state logs as empty brackets.
            smtpClient.SendAsync(mailMessage, userState);
        }

        /// <summary>
        /// Uses configured SMTP settings only and puts every address in To without a display name.
        /// The using blocks dispose the client and message even if Send throws.
        /// </summary>
        public void SendMailToMultipleRecipients(string subject, string body, string addressFrom, string displayNameFrom, string[] addressToSet, IEnumerable<CDMailAttachment> mailAttachmentSet)
        {
            var smtpClient = new SmtpClient();
            var mailMessage = new MailMessage();
            var fromAddress = new MailAddress(addressFrom, displayNameFrom);
            mailMessage.From = fromAddress;
            for (int i = 0; i < addressToSet.Length; i++)
            {
                var addressTo = addressToSet[i];
                mailMessage.To.Add(new MailAddress(addressTo, string.Empty));
            }
            mailMessage.Body = body;
            mailMessage.BodyEncoding = Encoding.UTF8;
            mailMessage.Subject = subject;
            mailMessage.SubjectEncoding = Encoding.UTF8;
            mailMessage.IsBodyHtml = true;

            if (mailAttachmentSet != null)
            {
                foreach (var mailAttachment in mailAttachmentSet)
                {
                    var attachment = new Attachment(mailAttachment.FullPathFileNameToAttach);
                    if (!string.IsNullOrEmpty(mailAttachment.FileNameToDisplay))
                    {
                        attachment.Name = mailAttachment.FileNameToDisplay;
                    }
                    mailMessage.Attachments.Add(attachment);
                }
            }

            using (smtpClient)
            using (mailMessage)
            {
                smtpClient.Send(mailMessage);
            }

        }

        public static bool MailSent
        {
            get { return _mailSent; }
        }

        /// <summary>
        /// Writes cancellation or the error to the console, otherwise a sent line, then sets the
        /// flag, so MailSent means finished, not delivered.
        /// </summary>
        private void SendCompletedCallback(object sender, AsyncCompletedEventArgs e)
        {
            var token = (string)e.UserState;
            if (e.Cancelled)
            {
                Console.WriteLine(@"[{0}] Send canceled.", token);
            }
            if (e.Error != null)
            {
                Console.WriteLine(@"[{0}] {1}", token, e.Error.ToString());
            }
            else
            {
                Console.WriteLine(String.Format(@"UTC {0} - FTP transfert program -  Send Mail - Message sent ", DateTime.UtcNow));
            }
            _mailSent = true;
        }

        /// <summary>
        /// Passes an empty port and empty display names to the main overload, so only the host
        /// overrides configuration.
        /// </summary>
        public void SendMail(string subject, string body, string smtpHost, string addressFrom, string addressTo, CDMailAttachment mailAttachment)
        {
            SendMail(subject, body, smtpHost, String.Empty, addressFrom, String.Empty, addressTo, String.Empty, mailAttachment);
        }

        public void SendMail(string subject, string body, string smtpHost,string port, string addressFrom, string addressTo, CDMailAttachment mailAttachment)
        {
            SendMail(subject, body, smtpHost, port, addressFrom, String.Empty, addressTo, String.Empty, mailAttachment);
        }

        /// <summary>
        /// Passes an empty host, so the configured SMTP settings are used.
        /// </summary>
        public void SendMail(string subject, string body, string addressFrom, string addressTo, CDMailAttachment mailAttachment)
        {
            SendMail(subject, body, String.Empty, String.Empty, addressFrom, String.Empty, addressTo, String.Empty, mailAttachment);
        }
    }
}
