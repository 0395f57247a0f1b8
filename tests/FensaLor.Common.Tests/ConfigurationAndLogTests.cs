/*
 * Jobs 9, 19 and 21: logging, the notify-email archive and the configuration that App.config holds.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace FensaLor.Common.Tests
{
    public class ConfigurationAndLogTests
    {
        /// <summary>
        /// xUnit makes a new class instance for each fact, so each fact gets its own temp folder
        /// and no files are shared.
        /// </summary>
        private readonly string _folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;

        [Fact]
        public void ConfigurationIsReadFromTheAppConfig()
        {
            // The values come from the test project's App.config, so these checks hold only while
            // that file defines this section and its keys.
            var section = CDUtils.GetSection("secureAppSettings");
            Assert.Equal("alice", section["username"]);
            Assert.Equal("s3cret", section["password"]);
            // A missing section gives an empty collection, not null.
            Assert.Empty(CDUtils.GetSection("missingSection"));
            Assert.Equal("alice", ConfigurationHelper.Username);
            Assert.Equal("s3cret", ConfigurationHelper.Password);
            // Expects exactly that many spaces.
            Assert.Equal("   ", CDUtils.SetBlanks(3));
        }

        [Fact]
        public void DebuggerWritesFileExceptionAndEventLogs()
        {
            var log = Path.Combine(_folder, "log.txt");
            CDDebugger.WriteFileLog("first message", log);
            CDDebugger.WriteExceptionLog(new Exception("outer", new InvalidOperationException("middle", new Exception("inner"))), log);
            var text = File.ReadAllText(log);
            Assert.Contains("first message", text);
            // The exception chain is written outer first, with each message on its own line.
            Assert.Contains("outer" + Environment.NewLine + "middle" + Environment.NewLine + "inner", text);

            // Mono reads this variable and writes event log entries as files under the given
            // folder, so the entry is found by searching that folder's files.
            Environment.SetEnvironmentVariable("MONO_EVENTLOG_TYPE", "local:" + _folder);
            CDDebugger.WriteEventLog("FensaLorTests", "event entry text");
            Assert.Contains(Directory.GetFiles(_folder, "*", SearchOption.AllDirectories), f => File.ReadAllText(f).Contains("event entry text"));
        }

        [Fact]
        public void NotifyEmailArchiverKeepsPendingFilesAcrossInstances()
        {
            var archive = Path.Combine(_folder, "archive.xml");
            var first = Path.Combine(_folder, "a.pdf");
            var second = Path.Combine(_folder, "b.pdf");
            var archiver = new CDNotifyEmailArchiver(archive);
            Assert.Empty(archiver.LoadEmailsToSend());
            // Loading from a missing archive creates the archive file and returns nothing pending.
            Assert.True(File.Exists(archive));

            archiver.SetFolderToScan(new[] { _folder });
            // None of these files exist on disk, and the one in a subfolder is expected to drop
            // out, so only entries directly in a scanned folder stay pending, in the order given.
            archiver.Add(new[] { first, Path.Combine(_folder, "sub", "c.pdf"), second });
            var pending = archiver.LoadEmailsToSend().ToList();
            Assert.Equal(new[] { first, second }, pending.Select(e => e.FullFilePath));

            // Setting a sending date on the first entry takes it off the pending list.
            archiver.UpdateSendingDate(pending.Take(1));
            Assert.Equal(new[] { second }, archiver.LoadEmailsToSend().Select(e => e.FullFilePath));
            // A new archiver on the same file sees the update, so the change was written to the
            // archive file and not only kept in memory.
            Assert.Equal(new[] { second }, new CDNotifyEmailArchiver(archive).LoadEmailsToSend().Select(e => e.FullFilePath));
        }
    }
}
