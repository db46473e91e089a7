namespace SAP.Supportability.Tracing
{
    /// <summary>
    /// Request tracing status.
    /// </summary>
    public enum RequestTracingStatus
    {
        /// <summary>
        /// Request tracing can be used.
        /// </summary>
        Allowed = 1,

        /// <summary>
        /// No active transaction that request will be part of.
        /// </summary>
        NoActiveTransaction = 2,

        /// <summary>
        /// Current transaction that request will be part of has already ended.
        /// </summary>
        ActiveTransactionEnded = 3,

        /// <summary>
        /// No active step that request will be part of.
        /// </summary>
        NoActiveStep = 4,

        /// <summary>
        /// Current step that request will part of has already ended.
        /// </summary>
        ActiveStepEnded = 5

    }

    /// <summary>
    /// E2E trace level.
    /// </summary>
    public enum E2ETraceLevel
    {
        /// <summary>
        /// Low trace level corresponds to SAT trace level 1 "Statistical records only" (trc_lvl_BASIC).
        /// </summary>
        Low = 1,

        /// <summary>
        /// Medium trace level corresponds to SAT trace level 8 +601 "non-detailed with explicit details".
        /// </summary>
        Medium = 2,

        /// <summary>
        /// High trace level corresponds to SAT trace level 16 +900 "detailed".
        /// </summary>
        High = 3,

        /// <summary>
        /// No E2E flow tracking (transaction tracing).
        /// </summary>
        None = 4
    }

    /// <summary>
    /// Trace flags. The numeric value of TraceFlag must be a powers of 2.
    /// </summary>
    public enum TraceFlags
    {
        /// <summary>
        /// Only statistical records will be saved to the database.
        /// </summary>
        statisticsOnly = 0,

        /// <summary>
        /// Save SQL runtime.
        /// </summary>
        sapTraceLevel_Sql = 0x01,

        /// <summary>
        /// Save buffer runtime.
        /// </summary>
        sapTraceLevel_Buffer = 0x02,

        /// <summary>
        /// Save Enqueue runtime.
        /// </summary>
        sapTraceLevel_Enqueu = 0x04,

        /// <summary>
        /// Save RFC calls runtime.
        /// </summary>
        sapTraceLevel_Rfc = 0x08,

        /// <summary>
        /// Save permission checking runtime.
        /// </summary>
        sapTraceLevel_Permission = 0x10,

        /// <summary>
        /// Save free space (in memory/QCM).
        /// </summary>
        sapTraceLevel_Free = 0x20,

        /// <summary>
        /// Save C functions call runtime (in table/TriRTab).
        /// </summary>
        sapTraceLevel_cFunction = 0x40,

        /// <summary>
        /// ABAP performance trace.
        /// </summary>
        DSR_ABAP_TRACE_FLAG = 0x80,

        /// <summary>
        /// Save ABAP related data, physical only (in table/TriPTab).
        /// </summary>
        sapTraceLevel_AbapCondens0 = 0x0100,

        /// <summary>
        /// Save all ABAP related data (in both table/TriLTab and table/TriPTab).
        /// </summary>
        sapTraceLevel_AbapCondens1 = 0x0200,

        /// <summary>
        /// Save complete statistics. Only valid when sapTraceLevel_All is set.
        /// </summary>
        DSR_SAT_TRACE_FLAG = 0x0400,

        /// <summary>
        /// Save the XML message cached in 512 bytes.
        /// </summary>
        ESP_WEBSERVICE_FLAG = 0x0800,

        /// <summary>
        /// HTTP Protocol (ICF*) path.
        /// </summary>
        HTTP = 0x1000,

        /// <summary>
        /// No trace level (none).
        /// </summary>
        TrcLvl_NONE = unchecked((int)0x80000000),

        /// <summary>
        /// Low trace level (basic). Corresponds to SAT trace level 1 "Statistical records only" (trc_lvl_BASIC).
        /// </summary>
        TrcLvl_LOW = 0,

        /// <summary>
        /// Medium trace level (medium). Corresponds to SAT trace level 8 +601 "non-detailed with explicit details".
        /// </summary>
        TrcLvl_MEDIUM = statisticsOnly | (sapTraceLevel_Sql | sapTraceLevel_Rfc |
                        DSR_ABAP_TRACE_FLAG |
                        sapTraceLevel_AbapCondens1) | ESP_WEBSERVICE_FLAG,

        /// <summary>
        /// High trace level (high). Corresponds to SAT trace level 16 +900 "detailed".
        /// </summary>
        TrcLvl_HIGH = statisticsOnly | (sapTraceLevel_Sql | sapTraceLevel_Buffer |
                      sapTraceLevel_Enqueu | sapTraceLevel_Rfc |
                      sapTraceLevel_Permission | DSR_ABAP_TRACE_FLAG |
                      sapTraceLevel_AbapCondens0 |
                      DSR_SAT_TRACE_FLAG) | ESP_WEBSERVICE_FLAG
    }
}
