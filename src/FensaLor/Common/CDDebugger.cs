/*
 * Writes diagnostics either to the Windows event log or, by appending, to a text file. The
 * exception writer flattens an exception chain into text and passes it to the file writer.
 */
using System;
using System.Diagnostics;
using System.IO;

namespace FensaLor.Common
{
    public class CDDebugger
    {
        public static void WriteEventLog(string source, string entry)
        {
            // If the source is not registered, WriteEntry tries to create it, which needs
            // administrative rights.
            using (EventLog evtLog = new EventLog())
            {
                evtLog.Source = source;
                evtLog.WriteEntry(entry);
            }
        }

        public static void WriteExceptionLog(Exception ex, string logPathFile)
        {
            string sExceptionMessageLog = string.Empty;

            // Walks from the outermost exception to the innermost, one message per line: an outer
            // "A" wrapping "B" gives "A", newline, "B", newline. Stack traces are not written.
            Exception iterationEx = ex;
            // check the entire exception stack
            while (iterationEx != null)
            {
                sExceptionMessageLog += iterationEx.Message + Environment.NewLine;
                iterationEx = iterationEx.InnerException;
            }

            WriteFileLog(sExceptionMessageLog, logPathFile);
        }

        public static void WriteFileLog(string message, string logPathFile)
        {
            // Appends to the file, creating it if missing, though the folder must already exist.
            // Each entry is a blank line, a UTC timestamp in the current culture's format, then
            // the message.
            using (StreamWriter sw = new StreamWriter(logPathFile, true))
            {
                // Add a line return
                sw.WriteLine();

                // Current date and time in UTC format
                sw.WriteLine(DateTime.UtcNow.ToString());

                sw.WriteLine(message);

                // Close the writer and underlying file.
                sw.Close();
            }
        }
    }
}
