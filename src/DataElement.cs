/*
 * Numbers the staging data items by declaration order: NONE is -1, the T, N and M pairs take 0 to
 * 5, SSF1 to SSF25 take 8 to 32, and MITOTIC_RATE ends at 49.
 */
namespace TNM_Staging
{
    public enum DataElement
    {
        NONE = -1,
        CLINICAL_T,
        PATHOLOGIC_T,
        CLINICAL_N,
        PATHOLOGIC_N,
        CLINICAL_M,
        PATHOLOGIC_M,
        CLINICAL_STAGE_GRP,
        PATHOLOGIC_STAGE_GRP,
        SSF1,
        SSF2,
        SSF3,
        SSF4,
        SSF5,
        SSF6,
        SSF7,
        SSF8,
        SSF9,
        SSF10,
        SSF11,
        SSF12,
        SSF13,
        SSF14,
        SSF15,
        SSF16,
        SSF17,
        SSF18,
        SSF19,
        SSF20,
        SSF21,
        SSF22,
        SSF23,
        SSF24,
        SSF25,
        /// <summary>
        /// Up to SSF25 the values match TNMTableRole, but from here on the same numbers name
        /// different members.
        /// </summary>
        PRIMARY_SITE,
        HIST_ICD_O_3,
        YEAR_OF_DIAGNOSIS,
        TUMORSIZE,
        BEHAV,
        GRADE,
        AGE,
        SEX,
        TNM_EDITION,
        TNM_CLIN_DESCRIPTOR,
        TNM_PATH_DESCRIPTOR,
        DERIVED_CLINICAL_STAGE_GRP,
        DERIVED_PATHOLOGIC_STAGE_GRP,
        B_VALUE,
        S_VALUE,
        GRADE_CATEGORY,
        MITOTIC_RATE
    }
}
