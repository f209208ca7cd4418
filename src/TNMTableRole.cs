/*
 * Names the roles a table can fill, numbered in declaration order from NONE at -1 to EXTRA at 35.
 */
namespace TNM_Staging
{
    #region Types

    public enum TNMTableRole
    {
        NONE = -1,
        CLINICAL_T,
        PATHOLOGIC_T,
        CLINICAL_N,
        PATHOLOGIC_N,
        CLINICAL_M,
        PATHOLOGIC_M,
        CLINICAL_STAGE,
        PATHOLOGIC_STAGE,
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
        /// Takes 33, where DataElement has PRIMARY_SITE, so values from here on do not carry across
        /// the two enums by number.
        /// </summary>
        DERIVED_CLINICAL_STAGE,
        DERIVED_PATHOLOGIC_STAGE,
        EXTRA
    };
    #endregion
}
