/*
 * String constants for element names, version text, namespace prefixes with their URIs, and a few
 * fixed codes used when building or reading interchange XML.
 */
namespace FensaLor.Common
{

    public class CDXmlConst
    {
        /// <summary>
        /// Version text is kept as a string so it can be written into XML as it stands.
        /// </summary>
        public const string Version_2_0         = "2.0";

        // node names
        public const string Company = "Company";
        public const string Code = "Code";
        public const string Branch = "Branch";
        public const string ControllingBranch = "ControllingBranch";
        public const string AR09 = "AR09";
        public const string InternalEAdapterXmlInterchange = "InternalEAdapterXmlInterchange";
        public const string AR09Input = "AR09Input";
        public const string AR09InputCollection = "AR09InputCollection";
        public const string EDIOrganisation = "EDIOrganisation";
        public const string EDICode = "EDICode";
        public const string Ledger = "Ledger";
        public const string DebtorOrCreditor = "DebtorOrCreditor";
        /// <summary>
        /// Holds the element name XmlInterchange, which differs from the constant's own name.
        /// </summary>
        public const string LegacyInterchange = "XmlInterchange";
        public const string DefaultNamespaceUrl = "";
        public const string DefaultNamespace = "";
        public const string Key = "Key";
        public const string Type = "Type";
        public const string UniversalInterchange = "UniversalInterchange";
        public const string Universal = "Universal";
        public const string CurrencyExchangeRate = "CurrencyExchangeRate";
        public const string JobCosting = "JobCosting";

        #region NAMESPACE
        /// <summary>
        /// The prefix and the URI below go together; passed as namespaceName and namespaceUrl to
        /// SerializeXml, the prefix is declared for that URI.
        /// </summary>
        public const string UniversalInterchangeNamespace = "ns0";
        public const string UniversalNamespaceUrl = "http://www.cargowise.com/Schemas/Universal/2011/11";

        public const string ExternalDebtorCode = "ExternalDebtorCode";
        public const string UpdateAndInsertIfNotFound = "UpdateAndInsertIfNotFound";
        public const string ChargeCode = "ChargeCode";
        public const string SellOSCurrency = "SellOSCurrency";
        public const string Rate = "Rate";

        /// <summary>
        /// A second prefix and URI pair, distinct from ns0, so both can be declared in one
        /// document.
        /// </summary>
        public const string NativeInterchangeNamespace = "ns1";
        public const string NativeNamespaceUrl = "http://www.cargowise.com/Schemas/Native";
        #endregion

        public const string Merge = "Merge";
        /// <summary>
        /// The value is the three-letter code SEL, the same length as BUY.
        /// </summary>
        public const string SELL = "SEL";
        public const string BUY = "BUY";
        public const string EventBranch = "EventBranch";
    }
}
