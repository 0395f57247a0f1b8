/*
 * Keeps a list of files to be sent by e-mail in an XML file and tracks which were sent. The
 * archiver serializes itself: its public NotifyEmailSet is what goes to the file, while a private
 * cached copy loaded from that file serves every call. Callers give the file name in the
 * constructor and the allowed folders through SetFolderToScan before Add. Add and
 * UpdateSendingDate rewrite the whole file and then drop the cache, so the next access reloads
 * from disk. An entry with no SendingDate is pending.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

namespace FensaLor.Common
{
    public class CDNotifyEmail
    {
        public Guid Pk { get; set; }
        
        public string FullFilePath { get; set; }

        public string CompanyCode { get; set; }

        /// <summary>
        /// Kept as text; any non-empty value marks the entry as sent, and UpdateSendingDate fills
        /// it with the current culture's short date.
        /// </summary>
        public string SendingDate { get; set; }
    }

    [XmlRoot(ElementName="NotifyEmailArchiver", IsNullable = false)]
    public class CDNotifyEmailArchiver
    {
        /// <summary>
        /// Guards only the reads and writes of the cached instance and its first load; the file
        /// writes in Add and UpdateSendingDate run outside it.
        /// </summary>
        private object _sync = new object();

        [XmlArrayItem("NotifyEmail")]
        public List<CDNotifyEmail> NotifyEmailSet { get; set; }


        [XmlIgnore]
        private CDNotifyEmailArchiver _archiver = null;

        /// <summary>
        /// Private, so XmlSerializer leaves it out of the file; the getter loads the file on first
        /// use, and setting null makes the next read load it again.
        /// </summary>
        private CDNotifyEmailArchiver Archiver
        {
            get
            {
                lock (_sync)
                {
                    if (_archiver == null)
                    {
                        _archiver = CreateOrLoadArchiver();
                    }
                    return _archiver;
                }
            }

            set
            {
                lock(_sync)
                {
                    _archiver = value;
                }
            }
        }

        private List<string> _folderToScanSet = new List<string>();

        private string _configurationFileName;

        /// <summary>
        /// XmlSerializer needs this public parameterless constructor to rebuild instances from the
        /// file; an instance made with it has no file name, so any member that reaches Archiver
        /// throws from FileInfo.
        /// </summary>
        public CDNotifyEmailArchiver()
        {
                       
        }

        public CDNotifyEmailArchiver(string configurationFileName)
        {
            _configurationFileName = configurationFileName;
        }

        public void SetFolderToScan(IEnumerable<string> folderToScanSet)
        {
            // The sequence is copied, so later changes to the caller's collection have no effect;
            // a null argument throws.
            _folderToScanSet = folderToScanSet.ToList();
        }

        private CDNotifyEmailArchiver CreateOrLoadArchiver()
        {
            CDNotifyEmailArchiver newCDNotifyEmailArchiver = null;

            var file = new FileInfo(_configurationFileName);

            // A missing file is first created holding an empty list, so the read below has a
            // document to parse.
            if (!file.Exists)
            {
                //create empty one
                using (var writer = new StreamWriter(_configurationFileName, append: false))
                {
                    var serializer = new XmlSerializer(typeof(CDNotifyEmailArchiver));
                    serializer.Serialize(writer, new CDNotifyEmailArchiver { NotifyEmailSet = new List<CDNotifyEmail>() });
                }
            }

            // then read it
            using (var reader = new StreamReader(_configurationFileName))
            {
                var serializer = new XmlSerializer(typeof(CDNotifyEmailArchiver));
                newCDNotifyEmailArchiver = serializer.Deserialize(reader) as CDNotifyEmailArchiver;
            }

            return newCDNotifyEmailArchiver;
        }

        /// <summary>
        /// Load emails which aren't already processed
        /// </summary>
        /// <returns></returns>
        public IEnumerable<CDNotifyEmail> LoadEmailsToSend()
        {
            IEnumerable<CDNotifyEmail> result = null;
            var archiver = Archiver/* the property getter loads the archive when needed*/;

            if (archiver != null && archiver.NotifyEmailSet != null)
            {
                // The query is lazy and reads the list of the instance cached at call time;
                // entries whose SendingDate is null or empty count as pending. Null, not an empty
                // sequence, comes back when nothing is loaded.
                result = archiver.NotifyEmailSet.Where(notifyEmail => string.IsNullOrEmpty(notifyEmail.SendingDate));
            }

            return result;
        }

        public void Add(IEnumerable<string> fileToSendList)
        {
            var archiver = Archiver/* the property getter loads the archive when needed*/;

            // Keeps only paths whose directory exactly equals one of the scanned folders, compared
            // as case-sensitive strings. With folder C:\Out, the file C:\Out\a.pdf passes, but
            // c:\out\a.pdf or a file in C:\Out\Sub does not. Each kept path gets a fresh Guid,
            // company code FRA and no SendingDate, so adding the same path twice yields two
            // pending entries.
            var notifyEmailSet = fileToSendList.Select(file => new { file, fileInfo = new FileInfo(file) })
                                                                      .Where(d => d.fileInfo != null)
                                                                      .Select(d => new { d, dirName = d.fileInfo.DirectoryName })
                                                                      .Where(d => _folderToScanSet.Contains(d.dirName))
                                                                      .Select(d => new CDNotifyEmail { CompanyCode = "FRA", FullFilePath = d.d.file, Pk = Guid.NewGuid() }).ToList();
            // Append files's list to send 
            if (notifyEmailSet != null && notifyEmailSet.Any())
            {
                Archiver.NotifyEmailSet.AddRange(notifyEmailSet);
            }

            // The whole archive is rewritten even when no file passed the filter; Archiver still
            // returns the same cached instance here, so the new entries are saved.
            using (var writer = new StreamWriter(_configurationFileName, append: false))
            {
                var serializer = new XmlSerializer(typeof(CDNotifyEmailArchiver));
                serializer.Serialize(writer, Archiver);
            }
            // Archived files become released to cause reload
            Archiver = null;
        }

        public void UpdateSendingDate(IEnumerable<CDNotifyEmail> list)
        {
            CDNotifyEmailArchiver archiver = Archiver;
            // Short date in the current culture, so the stored text follows the machine's date
            // format.
            var date = DateTime.Now.ToShortDateString();

            // Matches by Pk rather than by reference, so entries taken from an earlier
            // LoadEmailsToSend call still update the freshly loaded copy; Pks not in the archive
            // are ignored.
            Array.ForEach(
                          archiver.NotifyEmailSet.Where(n => 
                                                      list.Select(l => l.Pk).Contains(n.Pk)

                                                      ).ToArray(),

                            l => l.SendingDate = date
                          );
            

            using (var writer = new StreamWriter(_configurationFileName, append: false))
            {
                var serializer = new XmlSerializer(typeof(CDNotifyEmailArchiver));
                serializer.Serialize(writer, Archiver);
            }
            // Dropping the cache makes the next call reload the file just written.
            Archiver = null;
        }
    }
}
