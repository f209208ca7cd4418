/*
 * Stages the schemas whose rules go beyond T, N and M. Each test builds a card with Cards.Card,
 * sets the extra fields a schema reads and compares the string from Cards.Stage. Prostate reads
 * three site-specific fields. Testis adds markers that feed an S value. Thyroid Papillary stages
 * by age, and thyroid schema choice depends on grade for some histologies.
 */
using System.IO;
using System.Linq;
using TNM_Staging;
using Xunit;
using static TNM_Staging.Tests.Cards;

namespace TNM_Staging.Tests
{
    /// <summary>
    /// The rules only some schemas reach: Prostate's Gleason and PSA, Testis's S value, and the
    /// thyroid age tables and grade discriminator.
    /// </summary>
    public class RuleTests
    {
        static readonly TNM_Stage stage = new TNM_Stage();

        /// <summary>
        /// psa goes to ssf1, biopsy to ssf8 and prostatectomy to ssf10.
        /// </summary>
        static Datacard Prostate(string clinical, string pathologic, string psa, string biopsy, string prostatectomy)
        {
            Datacard dc = Card("C619", "8140", clinical, pathologic);
            dc.ssf1 = psa;
            dc.ssf8 = biopsy;
            dc.ssf10 = prostatectomy;
            return dc;
        }

        /// <summary>
        /// Clinical and pathologic results can differ within one card: cX alone gives clinical
        /// "99", and a "c1" pathologic N fails only the pathologic side while clinical still
        /// stages.
        /// </summary>
        [Theory]
        [InlineData("c1C c0 c0", "p2 p0 c0", "045", "006", "006", "OK | '1   ' OK | '1   ' OK")]
        [InlineData("c2 c0 c0", "p2A p0 c0", "045", "008", "006", "OK | '2B  ' OK | '2B  ' OK")]
        [InlineData("c2B cX c0", "p2B p0 c0", "150", "999", "007", "OK | '99  ' OK | '2A  ' OK")]
        [InlineData("c3A c0 c0", "p2C c1 c0", "990", "006", "998", "OK | '3   ' OK | '    ' INVALID_PATHOLOGIC_N")]
        [InlineData("c1 c0 c0", "p1B p0 c0", "990", "006", "006", "OK | '    ' STAGING_ELEMENT_MISSING | '    ' STAGING_ELEMENT_MISSING")]
        public void ProstateStagesByPsaAndGleason(string clinical, string pathologic, string psa, string biopsy, string prostatectomy, string expected)
        {
            Assert.Equal(expected, Stage(stage, Prostate(clinical, pathologic, psa, biopsy, prostatectomy)));
        }

        /// <summary>
        /// The clinical stage is 1 in every row; only the pathologic stage changes with the three
        /// marker values.
        /// </summary>
        [Theory]
        [InlineData("000", "000", "000", "OK | '1   ' OK | '1A  ' OK")]
        [InlineData("010", "000", "999", "OK | '1   ' OK | '1S  ' OK")]
        [InlineData("999", "000", "000", "OK | '1   ' OK | '1   ' OK")]
        public void TestisStagesByTheSValueOfItsMarkers(string afp, string hcg, string ldh, string expected)
        {
            Datacard dc = Card("C621", "9065", "c1 c0 c0", "p1 p0 c0");
            dc.ssf13 = afp;
            dc.ssf15 = hcg;
            dc.ssf16 = ldh;
            Assert.Equal(expected, Stage(stage, dc));
        }

        [Fact]
        public void TestisNodesAndMetastasesWithTheSValue()
        {
            Datacard dc = Card("C620", "9070", "c4 c2 c0", "p3 p2 c1A");
            dc.ssf13 = "010";
            dc.ssf16 = "020";
            Assert.Equal("OK | '2   ' OK | '3B  ' OK", Stage(stage, dc));
        }

        [Fact]
        public void TestisNeedsItsMarkersAndMapsTheSValueToItsExtraTable()
        {
            int testis = stage.GetSchemaNumberBySchemaIdentifier(SchemaIdentifier.Testis);
            Assert.Equal(new[] { DataElement.SSF13, DataElement.SSF15, DataElement.SSF16 },
                stage.GetRequiredDataItems(testis).Skip(10).Select(i => i.dataElement));

            TNMSchema schema = null;
            stage.GetSchema(testis, ref schema);
            string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            try
            {
                // The check runs after a save and load, so the single S_VALUE-to-EXTRA entry must
                // survive the schema file format.
                schema.Save(file);
                TNMSchema loaded = TNMSchema.Load(file);
                Assert.Equal(TNMTableRole.EXTRA, loaded.IntermediateVarMap[DataElement.S_VALUE]);
                Assert.Single(loaded.IntermediateVarMap);
            }
            finally
            {
                File.Delete(file);
            }
        }

        /// <summary>
        /// A non-numeric age finds no derived stage table for either side, while the schema itself
        /// is still found.
        /// </summary>
        [Theory]
        [InlineData("030", "OK | '1   ' OK | '2   ' OK")]
        [InlineData("045", "OK | '4A  ' OK | '4C  ' OK")]
        [InlineData("999", "OK | '99  ' OK | '99  ' OK")]
        [InlineData("abc", "OK | '    ' DERIVED_STAGE_TABLE_NOT_FOUND | '    ' DERIVED_STAGE_TABLE_NOT_FOUND")]
        public void ThyroidPapillaryStagesByAge(string age, string expected)
        {
            Datacard dc = Card("C739", "8340", "c2 c1B c0", "p1A p0 p1");
            dc.grade = "2";
            dc.age = age;
            Assert.Equal(expected, Stage(stage, dc));
        }

        [Theory]
        [InlineData("8050", "4", ErrorCode.OK, "ThyroidAnaplastic", "OK | '4A  ' OK | '4B  ' OK")]
        [InlineData("8031", " ", ErrorCode.OK, "ThyroidAnaplastic", "OK | '4A  ' OK | '4B  ' OK")]
        [InlineData("8050", "2", ErrorCode.OK, "ThyroidPapFollic", "OK | '4A  ' OK | '4B  ' OK")]
        [InlineData("8050", "6", ErrorCode.SCHEMA_DISCRIMINATOR_REQUIRED, null, "SCHEMA_DISCRIMINATOR_REQUIRED | '    ' OK | '    ' OK")]
        [InlineData("8050", " ", ErrorCode.SCHEMA_DISCRIMINATOR_REQUIRED, null, "SCHEMA_DISCRIMINATOR_REQUIRED | '    ' OK | '    ' OK")]
        public void ThyroidSchemaIsChosenByGrade(string histology, string grade, ErrorCode expected, string schemaID, string staged)
        {
            Datacard dc = Card("C739", histology, "c4A c1A c0", "p4B p0 c0");
            dc.grade = grade;
            dc.age = "070";
            int schemaNumber = -1;
            DataElement required = DataElement.NONE;
            Assert.Equal(expected, stage.GetSchemaNumber(ref dc, ref schemaNumber, ref required));
            if (schemaID != null)
            {
                Assert.Equal(stage.GetSchemaNumberBySchemaIdentifier(System.Enum.Parse<SchemaIdentifier>(schemaID)), schemaNumber);
            }
            // For histology 8050, required is GRADE even when the grade decides the schema, so it
            // names the element used for the choice. 8031 is resolved without a grade and leaves
            // NONE.
            Assert.Equal(histology == "8031" ? DataElement.NONE : DataElement.GRADE, required);
            // When the grade cannot choose a schema, CalculateStage returns the discriminator
            // error and leaves both stages blank with OK side errors.
            Assert.Equal(staged, Stage(stage, dc));
        }
    }
}
