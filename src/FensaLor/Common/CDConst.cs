/*
 * Shared constants for paging, separators, date formats, status texts and file extensions, plus a
 * reflection helper that turns each row of a data reader into a new object of a given type. The
 * helper and the constants do not depend on each other.
 */
using System;

namespace FensaLor.Common
{
    public static class CDDataReaderExtension
    {
        /// <summary>
        /// Reads every remaining row. For each row it creates a T through T's parameterless
        /// constructor, then copies in the column whose name matches each public property. A DBNull
        /// column leaves its property at the default value. Values are assigned as the reader
        /// returns them, with no explicit conversion. A reader that is already exhausted gives an
        /// empty list.
        /// </summary>
        public static System.Collections.Generic.List<T> DataReaderMapToList<T>(this System.Data.IDataReader dr)
        {
            System.Collections.Generic.List<T> list = new System.Collections.Generic.List<T>();
            T obj = default(T);
            while (dr.Read())
            {
                obj = Activator.CreateInstance<T>();
                foreach (System.Reflection.PropertyInfo prop in obj.GetType().GetProperties())
                {
                    if (!object.Equals(dr[prop.Name], DBNull.Value))
                    {
                        prop.SetValue(obj, dr[prop.Name], null);
                    }
                }
                list.Add(obj);
            }
            return list;
        }
    }

    public class CDConst
    {
        /// <summary>
        /// The default page size and the maximum page size are both 5000, so a default page is also
        /// a maximum-size page.
        /// </summary>
        public const int DefaultPageSize = 5000;
        public const int DefaultPage = 1;
        public const int PageSizeMax = 5000;
        public const int MaxNbDbRequest = 2000;

        public static readonly char PipeSeparator = '|';

        public static DateTime DefaultDBValue = new DateTime(1753, 01, 02);

        public static string yyyy_MM_dd = "yyyy-MM-dd";

        public static string yyyyMMdd = "yyyyMMdd";

        public static char Dash = '-';

        public const string Xml = ".xml";

        public const string XmlPattern = "*.xml";

        public static DateTime SqlMinDate = new DateTime(1970, 1, 1); 

        public const string ExportOK = "Export OK";
        public const string ExportKO = "Export KO";
        public const string BatchOK = "Batch OK";
        public const string BatchKO = "Batch KO";
        public const string ImportOK = "Import OK";
        public const string ImportKO = "Import KO";
        public const string RoutingOK = "Routing OK";
        public const string RoutingKO = "Routing KO";

        public const string CWMrsCompanyCode = "RS1";
        public const string CWMrsBranchCode = "MRS";

        public const string CWCompanyALL = "ALL";

        public const char CommaSeparator = ',';
        public const char DotSeparator = '.';
        public const char SemiColumnSeparator = ';';
        public const char ColumnSeparator = ':';
        public const char TabulationSeparator = '\t';
        public const char Space = ' ';
        public const char UnderscoreSeparator = '_';
        /// <summary>
        /// A three-character string, not a char, so splitting on it needs a string-based overload.
        /// </summary>
        public const string TransactionKeySeparator = "~@!";
        /// <summary>
        /// Because the backslashes are escaped, this holds the four characters backslash, r,
        /// backslash, n, not an actual carriage return and line feed.
        /// </summary>
        public static string LineReturn = "\\r\\n";

        public static readonly char AllLetterMatchForTemplateChar = '*';

        public const string Https = "https";

        public const string Http = "http";

        public const string HttpRoot = "http://";

        public const string CultureInfoFrenchName = "fr-FR";

        public const string CultureInfoUsName = "en-US";

        public const string EAdapter = "eAdapter";
        
        public const string CsvExtension = ".csv";
        public const string XmlExtension = ".xml";
    }
}
