/*
 * Pairs a file path to attach with an optional display name.
 */
namespace FensaLor.Common
{
    public class CDMailAttachment
    {
        public string FullPathFileNameToAttach { get; set; }
        public string FileNameToDisplay { get; set; }
    }
}
