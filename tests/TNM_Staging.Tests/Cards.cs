using TNM_Staging;

namespace TNM_Staging.Tests
{
    /// <summary>
    /// Builds the cards the staging tests use and runs them through CalculateStage.
    /// </summary>
    static class Cards
    {
        /// <summary>
        /// clinical and pathologic hold T, N and M as stored, separated by blanks; "-" is a blank
        /// field.
        /// </summary>
        public static Datacard Card(string site, string histology, string clinical, string pathologic)
        {
            string[] c = clinical.Split(' ');
            string[] p = pathologic.Split(' ');
            Datacard dc = new Datacard();
            dc.site = site;
            dc.histology = histology;
            dc.clinical_T = Field(c[0]);
            dc.clinical_N = Field(c[1]);
            dc.clinical_M = Field(c[2]);
            dc.path_T = Field(p[0]);
            dc.path_N = Field(p[1]);
            dc.path_M = Field(p[2]);
            return dc;
        }

        static string Field(string value)
        {
            return value == "-" ? "" : value;
        }

        /// <summary>
        /// Returns "schema error | derived clinical stage clinical error | derived pathologic
        /// stage pathologic error", so one assertion shows the whole outcome.
        /// </summary>
        public static string Stage(TNM_Stage stage, Datacard dc)
        {
            ErrorCode clinicalError = ErrorCode.OK, pathologicError = ErrorCode.OK;
            ErrorCode schemaError = stage.CalculateStage(ref dc, ref clinicalError, ref pathologicError);
            return string.Format("{0} | '{1}' {2} | '{3}' {4}", schemaError, dc.derived_clinical_stage, clinicalError,
                dc.derived_path_stage, pathologicError);
        }
    }
}
