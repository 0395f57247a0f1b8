/*
 * Error codes and message fragments used across the application. Most values repeat their field
 * name, built from a type, a method and a condition joined by underscores, so the code text itself
 * names where it belongs. The rest are readable text, whose leading or trailing spaces and colons
 * show where other text is joined.
 */
namespace FensaLor.Common
{
    public class CDExceptionCodeConst
    {
        /// <summary>
        /// Consts are copied into each calling assembly at compile time, while the static fields
        /// below are read at run time, so changing a const means rebuilding its callers.
        /// </summary>
        public const string CWeAdapterClient_SendMessage_InvalidServiceCalledConfiguration = "CWeAdapterClient_SendMessage_InvalidServiceCalledConfiguration";

        public const string CDeAdapterEDIClient_GetImporterConnexionInfo_environmentUnknown = "CDeAdapterEDIClient_GetImporterConnexionInfo_environmentUnknown";

        /// <summary>
        /// The double underscore is part of both the name and the value, so anything matching on
        /// this text must use it exactly.
        /// </summary>
        public const string CDExportTransactionClient_GetExporterConnexionInfo__environmentUnknown = "CDExportTransactionClient_GetExporterConnexionInfo__environmentUnknown";

        public const string CDLoggingManager_AddMessageLog_LoggingTypeUnknown = "CDLoggingManager_AddMessageLog_LoggingTypeUnknown";
        public const string CDLoggingManager_AddMessageLog_LoggingMessageTypeUnknown = "CDLoggingManager_AddMessageLog_LoggingMessageTypeUnknown";

        /// <summary>
        /// Static readonly rather than const: it is fixed once the type is initialised, but callers
        /// read it at run time.
        /// </summary>
        public static readonly string CDLoggingManager_GetUniqueFullFilePath_ArgNullOrEmpty = "CDLoggingManager_GetUniqueFullFilePath_ArgNullOrEmpty";

        public const string CDLoggingManager_AddStandardMessageLog_fileLogPathNullOrEmpty = "CDLoggingManager_AddStandardMessageLog_fileLogPathNullOrEmpty";
        public const string CDMessageLogger_UpdateExportLogSet_MessageLogSetNull = "CDMessageLogger_UpdateExportLogSet_MessageLogSetNull";
        public const string CDMessageLogger_UpdateImportLogSet_MessageLogSetNull = "CDMessageLogger_UpdateImportLogSet_MessageLogSetNull";
        public const string CDMessageLogger_UpdateRoutingLogSet_MessageLogSetNull = "CDMessageLogger_UpdateRoutingLogSet_MessageLogSetNull";
        public const string CDMessageLogger_UpdateStandardLogSet_MessageLogSetNull = "CDMessageLogger_UpdateStandardLogSet_MessageLogSetNull";
        public const string CDMessageLogger_UpdateExportTransactionSet_MessageLogSetNull = "CDMessageLogger_UpdateExportTransactionSet_MessageLogSetNull";
        public const string CDMessageLogger_IncrementReloadCounterForAR09InputSetInError_IdAR09InputSetNull = "CDMessageLogger_IncrementReloadCounterForAR09InputSetInError_IdAR09InputSetNull";
        public const string CDMessageLogger_UpdateFixingDateForAR09InputSetInError_IdAR09InputSetNull = "CDMessageLogger_UpdateFixingDateForAR09InputSetInError_IdAR09InputSetNull";
        public const string CDMessageLogger_UpdateAR09InputErrorLogSet_Ar09InputSetArrayNull = "CDMessageLogger_UpdateAR09InputErrorLogSet_Ar09InputSetArrayNull";
        public const string CDMapping_GetRoutingParameter_CDStreamTypeEnumUnknown = "CDMapping_GetRoutingParameter_CDStreamTypeEnumUnknown";
        public const string CWTransactionAccountManager_BuildFullExportFilePath__CDExporterRequest_OutputMessagesFolderPathNullOrEmpty = "CWTransactionAccountManager_BuildFullExportFilePath__CDExporterRequest_OutputMessagesFolderPathNullOrEmpty";
        public const string CDMessageLogger_AddAR09InputLog_Error_IdAr09InputSetNull = "CDMessageLogger_AddAR09InputLog_Error_IdAr09InputSetNull";
        public const string CDMessageLogger_AddAR09InputLog_Error_IdEmpty = "CDMessageLogger_AddAR09InputLog_Error_IdEmpty";
        public const string CDMessageLogger_AddAR09InputLog_Error_IdAR09InputLogEmpty = "CDMessageLogger_AddAR09InputLog_Error_IdAR09InputLogEmpty";
        public const string CDMessageLogger_AddAR09InputLog_Error_Ar09OutputSetNull = "CDMessageLogger_AddAR09InputLog_Error_Ar09OutputSetNull";
        public const string CDLoggingManager_SendAlertMessageToAdmin_Error_ArgumentsMissing = "CDLoggingManager_SendAlertMessageToAdmin_Error_ArgumentsMissing";
        public const string CDExportTransactionModifier_ModifyUniversalTransactionSet__accountingSystemSetForTCChargeCodeNull = "CDExportTransactionModifier_ModifyUniversalTransactionSet__accountingSystemSetForTCChargeCodeNull";
        /// <summary>
        /// Ends with a colon, so combined error details can follow it directly.
        /// </summary>
        public const string CDeAdapterOutboundStreamedService_CombineExceptionsAndThrow_ErrorText = "errors occured during processing send request:";
        /// <summary>
        /// This field and the next hold identical text ending in a space, so an appended file name
        /// reads as one sentence. The message alone cannot show which field produced it.
        /// </summary>
        public const string CDXmlParserManager_BuildCDXmlParserManager_XmlStreamTypeSupportedNull = "XmlStreamTypeSupported not Found for file: ";
        public const string CDRoutingManager_GetThirdPartDestinationSet_XmlStreamTypeSupportedNull = "XmlStreamTypeSupported not Found for file: ";

        /// <summary>
        /// Plain static fields, not readonly, so any code can reassign them, and every later reader
        /// sees the new text.
        /// </summary>
        public static string CDeAdapterOutboundWcfService_MonitorSet_MissingParameters = "CDeAdapterOutboundWcfService_MonitorSet_MissingParameters";
        public static string CDMessageLogger_UpdateExportTransactionSet_Ar09OutputSetArrayNull = "CDMessageLogger_UpdateExportTransactionSet_Ar09OutputSetArrayNull";
        public static string CDMessageLogger_UpdateExportTransactionSet_Ar09InputSetArrayNull = "CDMessageLogger_UpdateExportTransactionSet_Ar09InputSetArrayNull";
        public static string CDMessageLogger_UpdateFixingDateInExportTransactionErrorSet_IdGoodTransactionSetToUpdateSetNull = "CDMessageLogger_UpdateFixingDateInExportTransactionErrorSet_IdGoodTransactionSetToUpdateSetNull";

        /// <summary>
        /// Readable messages that name which credential validator rejected the client, rather than
        /// codes.
        /// </summary>
        public static string CDeHubUserNamePasswordValidator_Validate_InvalidUserNamePassword = "eAdapter Outbound: ClientID or Password invalid.";

        public static string CDGatewayLogUserNamePasswordValidator_Validate_InvalidUserNamePassword = "Gateway Health Monitoring: ClientID or Password invalid.";

        public static string CDeHubFacadeUserNamePasswordValidator_Validate_InvalidUserNamePassword = "eAdapter Facade .Net: ClientID or Password invalid.";
                
        
        /// <summary>
        /// Starts with " - " and ends with a space, so it sits between two other pieces of text.
        /// </summary>
        public const string CDPingExceptionMessage = " - Failed to Ping Web service ";

        /// <summary>
        /// Both values are joined with other text: the first ends in a space, and the second starts
        /// with a space and ends ready for a file name.
        /// </summary>
        public const string IncorrectMappingExceptionCode = "Incorrect Mapping for ";
        public const string DeserializeExceptionMessage = " Failed to Deserialize file: ";
    }
}
