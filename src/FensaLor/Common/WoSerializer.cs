/*
 * Converts objects to and from XML with XmlSerializer. Reads come from a string, an open stream or
 * a file path, and writes go to a file or a string. Every method builds a new serializer for T,
 * and the optional extra string is passed as the serializer's default-namespace argument.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Text;
using System.Threading;
using System.Xml.Serialization;

namespace FensaLor.Common
{
    public class WoSerializer
    {
        /// <summary>
        /// Attention the xmlAttributeRoot must be spread with the good instance when it is not used
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="mystring"></param>
        /// <param name="xmlAttributeRoot"></param>
        /// <returns></returns>
        public static T DeserializeXmlFromString<T>(string mystring, string xmlAttributeRoot = null) where T : class
        {
            T obj = null;
            var serializer = new XmlSerializer(typeof(T));

            // The second constructor argument is XmlSerializer's default namespace, so the string
            // sets the namespace that T's elements are read in.
            if (!string.IsNullOrEmpty(xmlAttributeRoot))
            {
                serializer = new XmlSerializer(typeof(T), xmlAttributeRoot);
            }

            using (var mem = new MemoryStream())
            {
                using (var sw = new StreamWriter(mem))
                {
                    sw.Write(mystring);
                    // Flush pushes the written text into the memory stream, and rewinding lets the
                    // serializer read from the start; without both it would see no content.
                    sw.Flush();
                    mem.Position = 0;
                    // Malformed XML throws InvalidOperationException from Deserialize rather than
                    // returning null.
                    obj = serializer.Deserialize(mem) as T;
                }
            }

            return obj;

        }

        /// <summary>
        /// This method does not close the stream at the end.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="stream"></param>
        /// <param name="xmlAttributeRoot"></param>
        /// <returns></returns>
        public static T DeserializeXml<T>(FileStream stream, string xmlAttributeRoot = null) where T : class
        {
            // Reads from the stream's current position and leaves the stream open; a FileStream
            // argument picks this overload over the Stream one, with the same behavior.
            var serializer = new XmlSerializer(typeof(T));

            if (!string.IsNullOrEmpty(xmlAttributeRoot))
            {
                serializer = new XmlSerializer(typeof(T), xmlAttributeRoot);
            }

            return serializer.Deserialize(stream) as T;
        }

        public static T DeserializeXml<T>(Stream stream, string xmlAttributeRoot = null) where T : class
        {
            var serializer = new XmlSerializer(typeof(T));

            if (!string.IsNullOrEmpty(xmlAttributeRoot))
            {
                serializer = new XmlSerializer(typeof(T), xmlAttributeRoot);
            }

            return serializer.Deserialize(stream) as T;
        }

        public static T DeserializeXml<T>(string streamFilePath) where T : class
        {
            // A missing file yields null instead of an exception.
            if (new FileInfo(streamFilePath).Exists)
            {
                // A failure to open the file is not wrapped, since it happens before the try.
                using (var stream = new FileStream(streamFilePath, FileMode.Open, FileAccess.Read))
                {
                    try
                    {
                        var serializer = new XmlSerializer(typeof(T));
                        return serializer.Deserialize(stream) as T;
                    }
                    catch (Exception e)
                    {
                        // Any read failure is rethrown as CDDeserializeException naming the file,
                        // with the original kept as the inner exception.
                        throw new CDDeserializeException(" Failed to Deserialize file: " + streamFilePath, e);
                    }
                    finally
                    {
                        stream.Close();
                    }
                }
            }

            return default(T);
        }

        /// <summary>
        /// Serializes obj to the file xmlFilePath
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="obj"></param>
        /// <param name="xmlFilePath"></param>
        /// <param name="namespaceName"></param>
        /// <param name="namespaceUrl"></param>
        /// <param name="encoding"></param>
        public static FileStream SerializeXml<T>(T obj, string xmlFilePath,
            string namespaceName, string namespaceUrl, Encoding encoding = null) where T : class
        {
            // Null input writes nothing and returns null.
            if (obj == null || !(typeof(T) is ISerializable))
            {
                return null;
            }

            var fileInfo = new FileInfo(xmlFilePath);
            // An existing file is deleted after a one-second pause, and FileMode.Create then
            // creates it anew.
            if (fileInfo.Exists)
            {
                Thread.Sleep(1000);
                fileInfo.Delete();
            }

            var serializer = new XmlSerializer(typeof(T));
            var stream = new FileStream(xmlFilePath, FileMode.Create);

            using (var sw = new StreamWriter(stream, encoding ?? Encoding.UTF8))
            {
                // The prefix is declared only when both name and URI are given; otherwise the
                // serializer's default namespace declarations apply.
                if (namespaceName != null && namespaceUrl != null)
                {
                    var ns = new XmlSerializerNamespaces();
                    ns.Add(namespaceName, namespaceUrl);
                    serializer.Serialize(sw, obj, ns);
                }
                else
                {
                    serializer.Serialize(sw, obj);
                }
            }

            return stream;

        }

        public static string SerializeXmlToString<T>(T obj) where T : class
        {

            string value = null;

            // Null input gives null rather than an empty document.
            if (obj == null)
            {
                return value;
            }

            var serializer = new XmlSerializer(typeof(T));

            using (var mem = new MemoryStream())
            {
                using (var sw = new StreamWriter(mem))
                {
                    serializer.Serialize(sw, obj);
                    // Rewinding lets the reader return the whole document just written, including
                    // its XML declaration.
                    mem.Position = 0;
                    using (var sr = new StreamReader(mem))
                    {
                        value = sr.ReadToEnd();
                    }
                }
            }

            return value;

        }
    }
}
