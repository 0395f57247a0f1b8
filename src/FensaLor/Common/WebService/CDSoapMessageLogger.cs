/*
 * The SOAP extension that CDSoapMessageLoggerAttribute names: it appends the outgoing SOAP message
 * (after serialize) and the incoming one (before deserialize) to the attribute's Filename, and
 * passes both on unchanged. It works on a client proxy method as on a web method.
 */
using System;
using System.IO;
using System.Web.Services.Protocols;

namespace FensaLor.Common.WebService
{
    public class CDSoapMessageLogger : SoapExtension
    {
        private Stream _oldStream;
        private Stream _newStream;
        private string _filename;

        public override object GetInitializer(LogicalMethodInfo methodInfo, SoapExtensionAttribute attribute)
        {
            return ((CDSoapMessageLoggerAttribute)attribute).Filename;
        }

        public override object GetInitializer(Type serviceType)
        {
            return null;
        }

        public override void Initialize(object initializer)
        {
            _filename = initializer as string;
        }

        public override Stream ChainStream(Stream stream)
        {
            _oldStream = stream;
            _newStream = new MemoryStream();
            return _newStream;
        }

        public override void ProcessMessage(SoapMessage message)
        {
            switch (message.Stage)
            {
                case SoapMessageStage.AfterSerialize:
                    // The message written into our stream goes to the log, then on to the wire.
                    _newStream.Position = 0;
                    WriteToLog(message.Stage, _newStream);
                    _newStream.Position = 0;
                    _newStream.CopyTo(_oldStream);
                    break;
                case SoapMessageStage.BeforeDeserialize:
                    // The message read from the wire goes to the log, then on to the deserializer.
                    _oldStream.CopyTo(_newStream);
                    _newStream.Position = 0;
                    WriteToLog(message.Stage, _newStream);
                    _newStream.Position = 0;
                    break;
            }
        }

        private void WriteToLog(SoapMessageStage stage, Stream stream)
        {
            var text = new StreamReader(stream).ReadToEnd();
            if (!string.IsNullOrEmpty(_filename))
            {
                File.AppendAllText(_filename, DateTime.UtcNow + " " + stage + Environment.NewLine + text + Environment.NewLine);
            }
        }
    }
}
