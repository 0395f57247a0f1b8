/*
 * Job 18: mail through Debian's aiosmtpd, started here on the port that App.config's mailSettings
 * names, and the mail body built with or without XSLT.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using System.Xml.Xsl;
using Xunit;

namespace FensaLor.Common.Tests
{
    /// <summary>
    /// One aiosmtpd server serves every test in the class; its Mailbox handler stores each received
    /// message as a file under Folder's "new" subfolder.
    /// </summary>
    public class SmtpServerFixture : IDisposable
    {
        /// <summary>
        /// Must match the port in App.config's mailSettings, since the config-only send takes its
        /// server from there.
        /// </summary>
        public const string Port = "2525";
        public readonly string Folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        private readonly Process _server;

        public SmtpServerFixture()
        {
            _server = Process.Start(new ProcessStartInfo("/usr/bin/python3", "-m aiosmtpd -n -l 127.0.0.1:" + Port + " -c aiosmtpd.handlers.Mailbox " + Folder) { UseShellExecute = false });
            // Tries to connect every 100 ms until the server listens; once i reaches 100, the
            // filter no longer catches and the SocketException ends the constructor.
            for (var i = 0; ; i++)
            {
                try
                {
                    new TcpClient("127.0.0.1", int.Parse(Port)).Close();
                    return;
                }
                catch (SocketException) when (i < 100)
                {
                    Thread.Sleep(100);
                }
            }
        }

        /// <summary>
        /// The messages that arrived for the recipient, once there are count of them.
        /// </summary>
        public string[] WaitForMessages(string recipient, int count)
        {
            // Polls up to 100 times every 100 ms and returns the last matches, which can be fewer
            // than count if time runs out; a message matches when its raw text contains the
            // recipient anywhere.
            string[] messages = null;
            for (var i = 0; i < 100 && (messages == null || messages.Length < count); i++)
            {
                Thread.Sleep(100);
                messages = Directory.GetFiles(Path.Combine(Folder, "new")).Select(File.ReadAllText).Where(m => m.Contains(recipient)).ToArray();
            }
            return messages;
        }

        public void Dispose()
        {
            // Killing the server process at the end of the class's tests frees the fixed port for
            // the next run.
            _server.Kill();
        }
    }

    public class MailTests : IClassFixture<SmtpServerFixture>
    {
        private readonly SmtpServerFixture _smtp;

        public MailTests(SmtpServerFixture smtp)
        {
            _smtp = smtp;
        }

        [Fact]
        public void SendMailArrivesWithAttachmentAndDisplayName()
        {
            var file = Path.GetTempFileName();
            File.WriteAllText(file, "attached content");
            var sender = new CDMailSender();
            var attachment = new CDMailAttachment { FullPathFileNameToAttach = file, FileNameToDisplay = "report.txt" };

            // The four calls use four overloads: one with display names and an attachment, then
            // host with port, host alone, and settings from App.config only; each goes to its own
            // recipient so the messages can be told apart.
            sender.SendMail("Full", "<b>body</b>", "127.0.0.1", SmtpServerFixture.Port, "from@example.com", "Sender Name", "one@example.com", "Reader", attachment);
            sender.SendMail("Port", "body", "127.0.0.1", SmtpServerFixture.Port, "from@example.com", "two@example.com", null);
            sender.SendMail("Host", "body", "127.0.0.1", "from@example.com", "four@example.com", null);
            sender.SendMail("Config", "body", "from@example.com", "three@example.com", null);

            var message = _smtp.WaitForMessages("one@example.com", 1).Single();
            Assert.Contains("Sender Name", message);
            Assert.Contains("report.txt", message);
            Assert.Single(_smtp.WaitForMessages("two@example.com", 1));
            Assert.Single(_smtp.WaitForMessages("three@example.com", 1));
            Assert.Single(_smtp.WaitForMessages("four@example.com", 1));
            // MailSent is a static flag, so it is polled for up to about 5 seconds before the
            // check.
            for (var i = 0; i < 50 && !CDMailSender.MailSent; i++)
            {
                Thread.Sleep(100);
            }
            Assert.True(CDMailSender.MailSent);
        }

        [Fact]
        public void SendMailToMultipleRecipientsReachesEveryoneWithEveryAttachment()
        {
            var first = Path.GetTempFileName();
            var second = Path.GetTempFileName();
            var attachments = new List<CDMailAttachment>
            {
                new CDMailAttachment { FullPathFileNameToAttach = first, FileNameToDisplay = "first.txt" },
                new CDMailAttachment { FullPathFileNameToAttach = second }
            };

            // Both recipients get one message; the second attachment has no display name, so its
            // own file name is expected instead.
            new CDMailSender().SendMailToMultipleRecipients("Many", "body", "from@example.com", "Sender", new[] { "a@example.com", "b@example.com" }, attachments);

            var message = _smtp.WaitForMessages("a@example.com", 1).Single();
            // The message found for the first recipient also names the second, so both were
            // addressed in one message.
            Assert.Contains("b@example.com", message);
            Assert.Contains("first.txt", message);
            Assert.Contains(Path.GetFileName(second), message);
        }

        [Fact]
        public void CreateBodyTransformsWithArgumentsOrCopies()
        {
            // A new folder for each run keeps the input, stylesheet and output files from mixing
            // with earlier runs.
            var folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
            var xml = Path.Combine(folder, "in.xml");
            var xslt = Path.Combine(folder, "body.xslt");
            File.WriteAllText(xml, "<order><ref>R42</ref></order>");
            // The stylesheet writes plain text and takes a parameter named who, which the argument
            // list fills.
            File.WriteAllText(xslt, "<xsl:stylesheet version=\"1.0\" xmlns:xsl=\"http://www.w3.org/1999/XSL/Transform\"><xsl:output method=\"text\"/><xsl:param name=\"who\"/>"
                + "<xsl:template match=\"/\">Dear <xsl:value-of select=\"$who\"/>, order <xsl:value-of select=\"order/ref\"/></xsl:template></xsl:stylesheet>");
            var args = new XsltArgumentList();
            args.AddParam("who", string.Empty, "Ann");

            // Expects the transform's text output, built from both the parameter and the XML
            // content.
            Assert.Equal("Dear Ann, order R42", CDMailSender.CreateBody(args, xml, xslt, Path.Combine(folder, "out.txt")));
            // With no stylesheet, the body is the input XML unchanged; the identical second call
            // checks that an output file that already exists doesn't stop the copy.
            Assert.Equal("<order><ref>R42</ref></order>", CDMailSender.CreateBody(null, xml, null, Path.Combine(folder, "copy.xml")));
            Assert.Equal("<order><ref>R42</ref></order>", CDMailSender.CreateBody(null, xml, null, Path.Combine(folder, "copy.xml")));
        }
    }
}
