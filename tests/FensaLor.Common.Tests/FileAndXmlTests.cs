/*
 * Jobs 15, 16, 17 and 24: folders and files, XML reading, PDF pages to JPEG and XML serialization.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Xml;
using Xunit;

namespace FensaLor.Common.Tests
{
    public class FileAndXmlTests
    {
        private readonly string _folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;

        /// <summary>
        /// Back-dates a folder's last write time so that cleanup treats it as old, and returns the
        /// path so a call can be nested.
        /// </summary>
        private string Aged(string folder)
        {
            Directory.SetLastWriteTimeUtc(folder, new DateTime(2020, 1, 1));
            return folder;
        }

        [Fact]
        public void ChronologicalFoldersAreMadeAndOldDaysRemoved()
        {
            var now = DateTime.UtcNow;
            // The expected layout is root, then year, month and day from UTC now, without zero
            // padding; a second call returns the same folder.
            var today = CDIOUtilities.GetChronologicalDirectoryInfo(_folder);
            Assert.Equal(Path.Combine(_folder, now.Year.ToString(), now.Month.ToString(), now.Day.ToString()), today.FullName);
            Assert.Equal(today.FullName, CDIOUtilities.GetChronologicalDirectoryInfo(_folder).FullName);

            var oldDay = Path.Combine(_folder, "2020", "1", "1");
            Directory.CreateDirectory(oldDay);
            File.WriteAllText(Path.Combine(oldDay, "old.txt"), "old");
            Aged(oldDay);
            // A back-dated day folder inside the current month checks that old days are removed
            // even when their month is kept.
            var oldDayOfKeptMonth = Aged(Directory.CreateDirectory(Path.Combine(today.Parent.FullName, "0")).FullName);

            CDIOUtilities.DeleteChronologicalDirectoryInfo(2, _folder);
            // Cleanup removes the whole old month, not only its day folder, while today's folder
            // remains.
            Assert.False(Directory.Exists(Path.Combine(_folder, "2020", "1")));
            Assert.False(Directory.Exists(oldDayOfKeptMonth));
            Assert.True(today.Exists);
            // A null root is expected to pass without throwing.
            CDIOUtilities.DeleteChronologicalDirectoryInfo(2, null);
        }

        [Fact]
        public void FileHelpers()
        {
            // A blank path gives null, not a folder.
            Assert.Null(CDIOUtilities.CreateFolderIfNecessary(" "));
            var sub = CDIOUtilities.CreateFolderIfNecessary(Path.Combine(_folder, "a", "b"));
            Assert.True(Directory.Exists(sub.FullName));
            // IsParent holds from ancestor to descendant only.
            Assert.True(new DirectoryInfo(_folder).IsParent(sub));
            Assert.False(sub.IsParent(new DirectoryInfo(_folder)));

            var oldFile = Path.Combine(_folder, "old.xml");
            var newFile = Path.Combine(_folder, "new.pdf");
            File.WriteAllText(oldFile, "<a/>");
            File.WriteAllText(newFile, "%PDF");
            File.SetLastWriteTimeUtc(oldFile, new DateTime(2020, 1, 1));
            Assert.True(CDIOUtilities.IsXmlExtension(oldFile));
            Assert.False(CDIOUtilities.IsXmlExtension(newFile));
            Assert.True(CDIOUtilities.IsPdfExtension(newFile));
            // Expects false for a file that doesn't exist, even though its name ends in .pdf.
            Assert.False(CDIOUtilities.IsPdfExtension(Path.Combine(_folder, "missing.pdf")));
            Assert.Equal("new", CDIOUtilities.GetFileNameWithoutExtension(newFile));
            Assert.Equal("new", new FileInfo(newFile).GetFileNameWithoutExtension());

            // With a prefix, the name is the prefix plus the base name; with no prefix, new.pdf
            // already exists, so the expected name gains "-2".
            Assert.Equal(Path.Combine(_folder, "x_new.pdf"), CDIOUtilities.GetUniqueFullFilePath(_folder, new FileInfo(newFile), ".pdf", "x_"));
            Assert.Equal(Path.Combine(_folder, "new-2.pdf"), CDIOUtilities.GetUniqueFullFilePath(_folder, new FileInfo(newFile), ".pdf", null));

            using (var reader = new StreamReader(CDIOUtilities.GetFileAsStream(oldFile)))
            {
                Assert.Equal("<a/>", reader.ReadToEnd());
            }
            Assert.Equal("text", new StreamReader(CDIOUtilities.GenerateStreamFromString("text")).ReadToEnd());

            // Only files older than the given age are removed: the back-dated XML file goes and
            // the freshly written PDF stays.
            CDIOUtilities.CleanAllFiles(_folder, TimeSpan.FromDays(1));
            Assert.False(File.Exists(oldFile));
            Assert.True(File.Exists(newFile));
        }

        [Fact]
        public void XmlReadingWithAndWithoutPrefix()
        {
            // The root and Item carry a prefix bound to a namespace and Plain has none, so lookups
            // by name are checked both with and without a prefix.
            var xml = "<?xml version=\"1.0\"?><p:Root xmlns:p=\"urn:x\"><p:Item code=\"A\">text</p:Item><Plain>v</Plain></p:Root>";
            var file = Path.Combine(_folder, "message.xml");
            File.WriteAllText(file, xml);
            // Expects the root element's namespace URI, read from the file.
            Assert.Equal("urn:x", CDIOUtilities.GetMessageNamespace(file));

            // Each lookup gets a new reader because an XmlReader only moves forward and can't be
            // rewound.
            Func<XmlReader> read = () => XmlReader.Create(new StringReader(xml));
            // The element name comes back without its prefix.
            Assert.Equal("Root", CDIOUtilities.ReadFirstElementName(read()));
            Assert.Equal("Plain", CDIOUtilities.ReadFirstElementName(XmlReader.Create(new StringReader("<Plain/>"))));
            var reader = read();
            CDIOUtilities.ReadToNextElement(reader, "Item");
            // The search matches "Item" but leaves the reader on that element, whose Name still
            // includes the prefix.
            Assert.Equal("p:Item", reader.Name);
            // With no attribute name, the element's text is returned; with one, that attribute's
            // value; an absent element gives null.
            Assert.Equal("text", CDIOUtilities.ReadAttributeOrElement(read(), "Item"));
            Assert.Equal("A", CDIOUtilities.ReadAttributeOrElement(read(), "Item", "code"));
            Assert.Equal("v", CDIOUtilities.ReadAttributeOrElement(read(), "Plain"));
            Assert.Null(CDIOUtilities.ReadAttributeOrElement(read(), "None"));
        }

        [Fact]
        public void PdfPagesBecomeOneJpegEach()
        {
            var ps = Path.Combine(_folder, "two.ps");
            var pdf = Path.Combine(_folder, "two.pdf");
            // Two showpage calls give a two-page PostScript file, which Ghostscript turns into the
            // PDF, so the test needs gs at this path.
            File.WriteAllText(ps, "%!PS\nshowpage\nshowpage\n");
            Process.Start(new ProcessStartInfo("/usr/bin/gs", "-q -sDEVICE=pdfwrite -o " + pdf + " " + ps) { UseShellExecute = false }).WaitForExit();

            // The output files are named with the given prefix, a page number starting at 1 and
            // the extension, jpg by default; the second call sets jpeg among other options.
            CDIOUtilities.PdfToJpg(pdf, Path.Combine(_folder, "page"), "/usr/bin/gs");
            CDIOUtilities.PdfToJpg(pdf, Path.Combine(_folder, "small"), "/usr/bin/gs", "20", "jpeg", "a4");
            Assert.Equal(new[] { "page1.jpg", "page2.jpg" }, Directory.GetFiles(_folder, "page*").Select(Path.GetFileName).OrderBy(f => f));
            Assert.Equal(new[] { "small1.jpeg", "small2.jpeg" }, Directory.GetFiles(_folder, "small*").Select(Path.GetFileName).OrderBy(f => f));
            // A JPEG file begins with the byte 0xFF of its start-of-image marker.
            Assert.Equal(0xFF, File.ReadAllBytes(Path.Combine(_folder, "page1.jpg"))[0]);
        }

        [Fact]
        public void XmlSerializationRoundTrips()
        {
            Assert.Equal("A", WoSerializer.DeserializeXmlFromString<Addr>("<Addr><Code>A</Code></Addr>").Code);
            // The second argument gives the root's default namespace, so XML in that namespace
            // still maps to Addr.
            Assert.Equal("B", WoSerializer.DeserializeXmlFromString<Addr>("<Addr xmlns=\"urn:a\"><Code>B</Code></Addr>", "urn:a").Code);
            Assert.Equal("C", WoSerializer.DeserializeXml<Addr>(new MemoryStream(System.Text.Encoding.UTF8.GetBytes("<Addr><Code>C</Code></Addr>"))).Code);

            var file = Path.Combine(_folder, "addr.xml");
            // The prefix and namespace are written as an xmlns declaration.
            WoSerializer.SerializeXml(new Addr { Code = "D" }, file, "p", "urn:p");
            Assert.Contains("xmlns:p=\"urn:p\"", File.ReadAllText(file));
            using (var stream = new FileStream(file, FileMode.Open))
            {
                Assert.Equal("D", WoSerializer.DeserializeXml<Addr>(stream).Code);
            }
            // The file stays open for reading with read sharing, so deserializing by path must
            // open it in a way that read sharing allows.
            using (new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                Assert.Equal("D", WoSerializer.DeserializeXml<Addr>(file).Code);
            }
            var unicodeFile = Path.Combine(_folder, "unicode.xml");
            WoSerializer.SerializeXml(new Addr { Code = "U" }, unicodeFile, null, null, System.Text.Encoding.Unicode);
            // UTF-16 output starts with the little-endian byte order mark.
            Assert.Equal(new byte[] { 0xFF, 0xFE }, File.ReadAllBytes(unicodeFile).Take(2));
            Assert.Equal("U", WoSerializer.DeserializeXml<Addr>(unicodeFile).Code);
            // A missing file gives null, while text that isn't XML throws CDDeserializeException.
            Assert.Null(WoSerializer.DeserializeXml<Addr>(Path.Combine(_folder, "missing.xml")));
            File.WriteAllText(file, "not xml");
            Assert.Throws<CDDeserializeException>(() => WoSerializer.DeserializeXml<Addr>(file));

            Assert.Contains("<Code>E</Code>", WoSerializer.SerializeXmlToString(new Addr { Code = "E" }));
            // A null object gives a null string.
            Assert.Null(WoSerializer.SerializeXmlToString<Addr>(null));
        }
    }
}
