/*
 * Codes, XML namespace URIs, instruction names and other fixed strings used when building or
 * reading universal and native XML documents. It also holds a regular expression for ten-digit
 * external codes and a helper that builds a tracker link from a key. Most members are compile-time
 * consts; the regex and the helper are the only executable parts.
 */
using System.Text.RegularExpressions;

namespace FensaLor.Common
{
    public class CDCwConst
    {
        /// <summary>
        /// Cargo Wise universal Entrepot company code match for external entities codes
        /// </summary>
        public const string CompanyERUCode = "ERU";

        public const string VATConfig_DEF = "DEF";

        public const string OrgRegCode_NAF = "NAF";
        public const string OrgRegCode_SIRET = "SRT";
        public const string OrgRegCode_TVA = "TVA";
        public const string OrgRegCode_COFACE = "";
        public const string OrgRegCode_VAT = "VAT";
        public const string OrgRegCode_FIN = "FIN";
        public const string OrgRegCode_GCR = "GCR";

        /// <summary>
        /// The 2011/11 variants are separate namespace URIs, so an element qualified by one will
        /// not match a name declared under the other.
        /// </summary>
        public const string UniversalNamespace = "http://www.cargowise.com/Schemas/Universal";
        public const string Universal2011Namespace = "http://www.cargowise.com/Schemas/Universal/2011/11";
        public const string NativeNamespace = "http://www.cargowise.com/Schemas/Native";
        public const string Native2011Namespace = "http://www.cargowise.com/Schemas/Native/2011/11";
        public const string EdiEntrepriseNamespace = "http://www.edi.com.au/EnterpriseService/";
        //For wcf EDI Entreprise region standard
        public const string EdiEntrepriseNsUDM = "UDM";
        public const string EdiEntrepriseNsNDM = "NDM";
        public const string EdiEntrepriseNsXMS = "XMS";

        public const string TransactionTypeCUR = "CUR";
        public const string TransactionTypeINV = "INV";

        public const string UniversalInterchange = "#UniversalInterchange";
        public const string XmlInterchange = "#XmlInterchange";

        public const string TransportTypeLocalTransport = "LocalTransport";

        /// <summary>
        /// TransportLegTypeLocalTransport and TransportTypeLocalTransport hold the same text, so
        /// comparing a value against either gives the same result.
        /// </summary>
        public const string TransportLegTypeMain = "Main";
        public const string TransportLegTypeLocalTransport = "LocalTransport";

        public const string ServiceLevelStandardCode = "STD";

        public const string LocalTransportJobTypeDRFC = "DRFC";
        public const string LocalTransportJobTypeDRLC = "DRLC";

        public const string CountryCodeUS = "US";
        public const string CountryCodeFR = "FR";
        public const string CountryZoneUE = "UE";
        public const string CountryZoneHorsUE = "NEU";

        public const string LanguageEnglish = "ENG";

        public const string ARInvoiceClassALL = "ALL";
        /// <summary>
        /// The default term days value is stored as the string "0", not as a number.
        /// </summary>
        public const string ARInvoiceTermDaysDefault = "0";

        public const string RoundingDEF = "DEF";

        public const string ForwardingShipment = "ForwardingShipment";
        public const string Organization = "Organization";

        /// <summary>
        /// CW Instruction.
        /// <remarks>
        /// This Instruction create or modify organization if not present in Cargo Wise
        /// </remarks>
        /// </summary>
        public const string InstructionUpdateAndInsertIfNotFound = "UpdateAndInsertIfNotFound";
        /// <summary>
        /// CW Instruction.
        /// <remarks>
        /// This Instruction modify organization if present in Cargo Wise and return error if not found
        /// </remarks>
        /// </summary>
        public const string InstructionUpdate = "Update";

        public const string UniversalOfficeCode = "UniversalOfficeCode";
        public const string POH = "POH";
        public const string POL = "POL";

        public const string CMASHIMRS1 = "CMASHIMRS1";
        public const string CMASHIMRS = "CMASHIMRS";

        public const string CMA = "CMA";

        public const string CMASHIPS = "CMA SHIPS SPARE PARTS";

        public const string CostOSAmount = "CostOSAmount";
        public const string CostOSCurrency = "CostOSCurrency";
        public const string CustomCodeSrt = "SRT";
        public const string ARDebtorGroup = "ARDebtorGroup";

        public const string CommodityCodeMiscellanous = "9600";

        /// <summary>
        /// Anchored at both ends, so it matches exactly ten ASCII digits: "0123456789" matches, but
        /// "123456789" and "01234567890" do not. In .NET, $ also matches before a final newline, so
        /// a trailing \n still passes.
        /// </summary>
        public static readonly Regex ExternalCodeRegex = new Regex(@"^([0-9]{10})$");

        private const string _webTrackerUrlBase = "http://tracker.webtracker.example/Orders/OrderDetails.aspx?Ref=";

        /// <summary>
        /// Appends pk to the fixed base with no encoding; a null pk gives the base alone, because
        /// string concatenation treats null as empty.
        /// </summary>
        public static string GetWebTrackerUrl(string pk)
        {
            return _webTrackerUrlBase + pk;
        }
    }
}
