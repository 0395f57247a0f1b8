/*
 * Marks an ASP.NET web method so that the SOAP stack runs the CDSoapMessageLogger extension type
 * for it, and carries a priority and a log file path for that extension.
 */
using System.Web.Services.Protocols;
using FensaLor.Common.WebService;

namespace FensaLor.Common
{
    /// <summary>
    /// This SoapExtensionAttribute prints the soap request/response messages to file.
    /// </summary>
    public class CDSoapMessageLoggerAttribute : SoapExtensionAttribute
    {
        /// <summary>
        /// Zero unless set; when several SOAP extensions apply, the stack uses this value to order
        /// them.
        /// </summary>
        private int priority = 0;

        /// <summary>
        /// The CDSoapMessageLogger class is the type accessed by the soap stack.
        /// </summary>
        public override System.Type ExtensionType
        {
            // The SOAP stack creates instances of the type returned here, which must derive from
            // SoapExtension.
            get { return typeof(CDSoapMessageLogger); }
        }

        /// <summary>
        /// Gets or sets the priority of the attribute.
        /// Can be used when there are multiple soap extensions.
        /// </summary>
        public override int Priority
        {
            get { return priority; }
            set { priority = value; }
        }

        /// <summary>
        /// The name of the file name where you want the log written.
        /// </summary>
        public string Filename
        {
            // A fixed default path applies unless the attribute sets Filename; the property only
            // stores the text.
            get { return filename; }
            set { filename = value; }
        }

        /// <summary>
        /// The filename of the log file.
        /// </summary>
        private string filename = "D:\\eAdapter\\Log\\TraceSoapRequest.txt";

    }
}
