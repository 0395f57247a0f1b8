/*
 * Holds HTML tag fragments as string constants, so callers can build bold text, bordered tables,
 * colored header rows and cells by concatenation. Opening tags are paired with matching end
 * constants.
 */
namespace FensaLor.Common
{
    public class CDHtmlConst
    {
        public const string Bold = "<b>";
        public const string BoldEnd = "</b>";
        public const string TableBorderWhite = "<table border=\"1\">";
        public const string TableBorderCollapsed = "<table style=border-collapse:collapse; border=\"1\" bordercolor=\"#021929\">";
        public const string TableBorder = "<table border=\"1\" bordercolor=\"#021929\">";
        public const string TableEnd = "</table>";
        public const string ThBlue = "<th bgcolor=\"#72A6C8\">";
        public const string TrBlue = "<tr bgcolor=\"#72A6C8\">";
        public const string Tr = "<tr>";
        public const string TrCenter = "<tr align= \"center\">";
        public const string TdCenter = "<td align= \"center\">";
        public const string TrRed = "<tr bgcolor=\"#9A5F5B\">";
        public const string TrGreen = "<tr bgcolor=\"#B3FCA4\">";
        public const string TrEnd = "</tr>";
        public const string ThEnd = "</th>";
        public const string Td = "<td>";
        /// <summary>
        /// An HTML numeric character reference rather than a tag, placed inside cell text.
        /// </summary>
        public const string ArrowRight = "&#8594;";
        public const string TdEnd = "</td>";
        /// <summary>
        /// An HTML line break, distinct from Environment.NewLine in plain text.
        /// </summary>
        public const string NewLine = "<br>";

    }
}
