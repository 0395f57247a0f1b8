/*
 * File-system and XML helpers. GetChronologicalDirectoryInfo creates a dated archive tree of year,
 * month and day folders, and DeleteChronologicalDirectoryInfo prunes it. Further helpers cover
 * age-based file cleanup, streams from files and strings, collision-free file names and
 * PDF-to-image conversion through Ghostscript. The forward-only XmlReader helpers move the reader
 * they are given, so the order of calls decides what each sees.
 */
namespace FensaLor.Common
{
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Xml;

    public class CDIOUtilities
    {
        
        /// <summary>
        /// Prunes a root/year/month/day tree, deleting day folders created more than
        /// nbMonthToKeepArchive + 1 months ago, judged by creation time, not name; with 2 the
        /// cut-off is three months back. Files go first because a non-recursive Delete fails on a
        /// non-empty folder, so day folders with subfolders throw. Emptied months are then removed;
        /// years are kept.
        /// </summary>
        public static void DeleteChronologicalDirectoryInfo(int nbMonthToKeepArchive, String archiveRootDirectoryPath)
        {
            if (string.IsNullOrEmpty(archiveRootDirectoryPath)) return;
            var directoryInfo = new DirectoryInfo(archiveRootDirectoryPath);
            var limitDate = DateTime.UtcNow.AddMonths(-nbMonthToKeepArchive-1);
            foreach (var year in directoryInfo.GetDirectories())
            {
                var months = year.GetDirectories();
                var daysToRemove = months.SelectMany(d => d.GetDirectories()).Where(dir => dir.CreationTimeUtc < limitDate).ToArray();
                foreach (var day in daysToRemove)
                {
                    Array.ForEach(day.GetFiles().ToArray(), file => file.Delete());
                }
                Array.ForEach(daysToRemove, directory => directory.Delete());
                Array.ForEach(months.Where(month => !month.GetFileSystemInfos().Any()).ToArray(), directory => directory.Delete());
            }
        }

        /// <summary>
        /// Deletes only files directly in the folder created longer ago than archiveKeepTime;
        /// subfolders are untouched.
        /// </summary>
        public static void CleanAllFiles(String directoryPath, TimeSpan archiveKeepTime)
        {
            if (string.IsNullOrEmpty(directoryPath)) return;
            var directoryInfo =  new DirectoryInfo(directoryPath);
            Array.ForEach(directoryInfo.GetFiles().Where(file => file.CreationTimeUtc < DateTime.UtcNow - archiveKeepTime).ToArray(), t => t.Delete());
        }

        /// <summary>
        /// Returns root/year/month/day for the current UTC date, creating any missing level. Names
        /// are not zero-padded, so the third month is "3". One clock reading feeds all three
        /// levels, so they agree near midnight.
        /// </summary>
        public static DirectoryInfo GetChronologicalDirectoryInfo(String rootPathDirectory)
        {
            var now = DateTime.UtcNow;
            var directoryInfo = CreateFolderIfNecessary(rootPathDirectory);
            var currentDirectoryInfo = directoryInfo.GetDirectories().FirstOrDefault(dir => dir.Name == now.Year.ToString());
            if (currentDirectoryInfo == null)
            {
                currentDirectoryInfo = directoryInfo.CreateSubdirectory(now.Year.ToString());
            }
            directoryInfo = currentDirectoryInfo;
            currentDirectoryInfo = directoryInfo.GetDirectories().FirstOrDefault(dir => dir.Name == now.Month.ToString());
            if (currentDirectoryInfo == null)
            {
                currentDirectoryInfo = directoryInfo.CreateSubdirectory(now.Month.ToString());
            }
            directoryInfo = currentDirectoryInfo;
            currentDirectoryInfo = directoryInfo.GetDirectories().FirstOrDefault(dir => dir.Name == now.Day.ToString());
            if (currentDirectoryInfo == null)
            {
                currentDirectoryInfo = directoryInfo.CreateSubdirectory(now.Day.ToString());
            }

            return currentDirectoryInfo;

        }

        /// <summary>
        /// Blank paths give null, and Create also builds missing parent folders.
        /// </summary>
        public static DirectoryInfo CreateFolderIfNecessary(string fullPathDirectory)
        {
            if (string.IsNullOrWhiteSpace(fullPathDirectory))
                return null;
            var directoryInfo = new DirectoryInfo(fullPathDirectory);
            if (!directoryInfo.Exists)
            {
                directoryInfo.Create();
            }
            return directoryInfo;
        }

        /// <summary>
        /// Opens the file, moves to the root element and returns its namespace URI, which is empty
        /// when the root has none.
        /// </summary>
        public static string GetMessageNamespace(string messageFilePath)
        {
            using (var stream = GetFileAsStream(messageFilePath))
            {
                using (var reader = XmlReader.Create(stream))
                {
                    ReadToNextElement(reader);
                    return reader.NamespaceURI;                    
                }
            }
        }

        /// <summary>
        /// Moves to the next element and returns its name without prefix, so "ns:Order" gives
        /// "Order"; null if the input ends first.
        /// </summary>
        public static string ReadFirstElementName(XmlReader reader)
        {
            
            try
            {
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.Element)
                    {
                        var toFind = reader.Name.Split(':');
                        if (toFind.Count() > 1)
                        {
                            return toFind[1];    
                        }
                        return toFind[0];    
                    }      
                }
            }
            catch (XmlException e)
            {
                throw e;
            }
            return null;
        }

        /// <summary>
        /// Leaves the reader on the next element, or on the next whose local name equals
        /// elementName, or at end of input. The prefix test amounts to comparing local names, so
        /// namespaces are ignored.
        /// </summary>
        public static void ReadToNextElement(XmlReader reader, string elementName = null)
        {
            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Element)
                {
                    if(elementName == null) break;
                  
                    if (!string.IsNullOrEmpty(reader.Prefix) ? 
                            reader.Name == reader.Prefix + ":" + elementName : 
                            reader.Name == elementName)
                    {
                        break;
                    }
                }
            }
        }

        public static string ReadAttributeOrElement(XmlReader reader, string elementName)
        {
            return ReadAttributeOrElement(reader, elementName, string.Empty);
        }

        /// <summary>
        /// Finds the next element with that local name and returns the named attribute (null if
        /// absent) or, with no attribute name, its text. ReadElementContentAsString moves past the
        /// element and throws on child elements. Returns null when no such element remains.
        /// </summary>
        public static string ReadAttributeOrElement(XmlReader reader, string elementName, string attributeName)
        {
            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Element && (!string.IsNullOrEmpty(reader.Prefix) ? 
                    reader.Name == reader.Prefix + ":" + elementName : 
                    reader.Name == elementName))
                {
                    return !string.IsNullOrEmpty(attributeName) ? reader.GetAttribute(attributeName) : reader.ReadElementContentAsString();
                }
            }
            return null;
        }
        /// <summary>
        /// Read-only stream that the caller must dispose; throws if the file does not exist.
        /// </summary>
        public static Stream GetFileAsStream(string fileName)
        {
            return new FileStream(fileName, FileMode.Open, FileAccess.Read);

        }
        
        /// <summary>
        /// The writer is flushed but not disposed, since disposing it would close the stream;
        /// rewinding lets readers start at the beginning.
        /// </summary>
        public static Stream GenerateStreamFromString(string s)
        {
            var stream = new MemoryStream();
            var writer = new StreamWriter(stream);
            writer.Write(s);
            writer.Flush();
            stream.Position = 0;
            return stream;
        }

        /// <summary>
        /// True only for an existing file whose extension is .xml in any letter case.
        /// </summary>
        public static bool IsXmlExtension(string streamPath)
        {
            var fileInfo = new FileInfo(streamPath);
            return fileInfo.Exists && string.Equals(fileInfo.Extension, ".xml", StringComparison.OrdinalIgnoreCase);
        }

        public static bool IsPdfExtension(string streamPath)
        {
            var fileInfo = new FileInfo(streamPath);
            return fileInfo.Exists && string.Equals(fileInfo.Extension, ".pdf", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Tries path + prefix + name without extension + extension, then adds CDConst.Dash + 2, 3
        /// and so on while the file exists. Example: "report.pdf", ".jpg", prefix "x" gives
        /// "xreport.jpg", then "xreport" + Dash + "2.jpg". The extension must include its dot.
        /// </summary>
        public static string GetUniqueFullFilePath(string path, FileInfo fileInfo, string extension,string prefixFileValue)
        {
            bool fileToGenerateIsUnique = false;
            int nbTry = 1;
            var prefixFieldValueString = !string.IsNullOrEmpty(prefixFileValue) ? prefixFileValue : string.Empty;
            var fullFileName = Path.Combine(path, prefixFieldValueString + CDExtension.GetFileNameWithoutExtension(fileInfo) + extension);
            if (!(new FileInfo(fullFileName).Exists))
            {
                fileToGenerateIsUnique = true;
            }

            while (!fileToGenerateIsUnique)
            {
                nbTry++;
                var newTryFullFileName = Path.Combine(path, prefixFieldValueString + CDExtension.GetFileNameWithoutExtension(fileInfo) + CDConst.Dash + nbTry + extension);
                if (!(new FileInfo(newTryFullFileName).Exists))
                {
                    fileToGenerateIsUnique = true;
                    fullFileName = newTryFullFileName;
                }
            }
            return fullFileName;
        }

        public static void PdfToJpg(string inputPDFFile, string outputImagesPath, string ghostScriptPath)
        {
            PdfToJpg(inputPDFFile, outputImagesPath, ghostScriptPath, "900", "jpg", "a4");
        }

        /// <summary>
        /// Runs Ghostscript at ghostScriptPath with the jpeg device and blocks until it exits.
        /// Output goes to outputImagesPath + "%d." + extension, where Ghostscript puts the page
        /// number for %d, so the path needs a trailing separator to act as a folder.
        /// </summary>
        public static void PdfToJpg(string inputPDFFile, string outputImagesPath, string ghostScriptPath, String dpi, String ImageExtension, String paperSize)
        {
            var arguments = string.Format("-dNOPAUSE -sDEVICE=jpeg -r{0} -o{1} -sPAPERSIZE={2} {3}",
                QuoteArgument(dpi),
                QuoteArgument(outputImagesPath + "%d." + ImageExtension),
                QuoteArgument(paperSize),
                QuoteArgument(inputPDFFile));

            var process = new Process()
            {
                StartInfo =
                           {
                               FileName = ghostScriptPath,
                               Arguments = arguments,
                               CreateNoWindow = true,
                               WindowStyle = ProcessWindowStyle.Hidden
                           }
            };

            process.Start();
            process.WaitForExit();
            process.Dispose();
        }

        /// <summary>
        /// Strips embedded quotes and trailing backslashes, since a backslash before the closing
        /// quote would escape it on a Windows command line.
        /// </summary>
        private static string QuoteArgument(string value)
        {
            var cleanValue = (value ?? string.Empty).Replace("\"", string.Empty).TrimEnd('\\');
            return "\"" + cleanValue + "\"";
        }

        public static string GetFileNameWithoutExtension(string pdfFileFullPath)
        {
            return new FileInfo(pdfFileFullPath).GetFileNameWithoutExtension();
        }
    }
}
