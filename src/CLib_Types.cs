/*
 * Declares the table lookup kinds, diagnosis modes and code types used in staging.
 */
namespace TNM_Staging
{
    public enum TableLookupType
    {
        OneD,
        TwoD,
        StageD,
        Simple
    };

    public enum DiagnosisMode
    {
        Clinical,
        Pathologic,
        Both,
        Neither
    };

    /// <summary>
    /// Clinical T, N, M and stage take 0 to 3, then pathologic 4 to 7, unlike DataElement's
    /// alternating order.
    /// </summary>
    public enum CodeType
    {
        CLINICAL_T,
        CLINICAL_N,
        CLINICAL_M,
        DERIVED_CLINICAL_STAGE,

        PATHOLOGIC_T,
        PATHOLOGIC_N,
        PATHOLOGIC_M,
        DERIVED_PATHOLOGIC_STAGE,
    }
};
