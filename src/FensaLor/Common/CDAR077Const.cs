/*
 * Message prefixes for reporting why an AR 077 record was rejected: missing company information,
 * the feature not being switched on in the adapter configuration, or a required field being null
 * or empty. Each value ends in " - " so that detail text can follow directly.
 */
namespace FensaLor.Common
{
    /// <summary>
    /// Holds only consts, which are compiled into each referencing assembly, so changing a value
    /// means rebuilding those assemblies.
    /// </summary>
    public class CDAR077Const
    {
        public const string CompanyInformationNullMessage = "Company Information Null - ";
        public const string Ar077NotActivatedErrorMessage = "AR 077 Not Activated in the eAdapter configuration file - ";
        public const string ACDedgerErrorMessage = "ACDedger null or empty - ";
        public const string AmountPaidInCompanyCurrencyErrorMessage = "Amount Paid In Company Currency null or empty - ";        
        public const string CompanyCodeErrorMessage = "Company Code null or empty - ";
        public const string JobTransactionNumberErrorMessage = "Job Transaction Number null or empty - ";        
        public const string OrgCodeErrorMessage = "Organization Code null or empty - ";
        public const string TransactionNumberErrorMessage = "Transaction Number null or empty - ";
        public const string TransactionTypeErrorMessage = "Transaction Type null or empty - ";
    }
}
