/*
 * Business constants: an output file name that contains a yyyyMMdd date pattern, and the code and
 * message for a warning about an invoice header whose total is zero.
 */
namespace FensaLor.Common
{
    public class CDBusinessConst
    {
        public static readonly string CDFromCWToBASSMapper_OutputFileTemplateName = "CW_BASS-CWise_Purchase_OrderyyyyMMdd.xml";

        public const string OSTotalZeroWarningCode = "TOTAL_ZERO";
        public const string OSTotalZeroWarningMessage = "The Invoice Header has a total amount equal to 0";
    }
}
