/*
 * Checks how TNM_Stage handles its schemas: how many are loaded, lookup by number and identifier,
 * and bounds errors for missing ones. It also tests choosing a schema from site and histology, and
 * staging Breast, ConjunctivaCarcinoma, Lymphoma and Bone cards. Schemas and tables come out as
 * copies, so tests can change them without affecting the shared TNM_Stage. Other tests list the
 * required items and tables and check that a schema survives being saved and loaded again.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TNM_Staging;
using Xunit;
using static TNM_Staging.Tests.Cards;

namespace TNM_Staging.Tests
{
    /// <summary>
    /// Loading the shipped schemas, choosing a schema for a case, and staging Breast,
    /// ConjunctivaCarcinoma, Lymphoma and Bone.
    /// </summary>
    public class SchemaTests
    {
        static readonly TNM_Stage stage = new TNM_Stage();

        [Fact]
        public void ShippedSchemasLoadAndAreFoundByIdentifier()
        {
            // Eight schemas are loaded, so valid numbers run from 0 to 7 and 8 is out of bounds
            // below.
            Assert.Equal(8, stage.GetNumberOfSchemas());
            string name = "";
            int breast = stage.GetSchemaNumberBySchemaIdentifier(SchemaIdentifier.Breast);
            Assert.Equal(ErrorCode.OK, stage.GetSchemaName(breast, ref name));
            Assert.Equal("Breast", name);
            Assert.Equal(ErrorCode.OK, stage.GetSchemaName(stage.GetSchemaNumberBySchemaIdentifier(SchemaIdentifier.ThyroidPapFollic), ref name));
            Assert.Equal("Thyroid Papillary or Follicular", name);

            TNMSchema schema = null;
            Assert.Equal(ErrorCode.SCHEMA_INDEX_OUT_OF_BOUNDS, stage.GetSchemaName(8, ref name));
            Assert.Equal(ErrorCode.SCHEMA_INDEX_OUT_OF_BOUNDS, stage.GetSchema(-1, ref schema));
            // An identifier with no loaded schema gives -1, and asking for that schema reports out
            // of bounds and leaves the ref null.
            Assert.Equal(-1, stage.GetSchemaNumberBySchemaIdentifier(SchemaIdentifier.Adrenal));
            Assert.Equal(ErrorCode.SCHEMA_INDEX_OUT_OF_BOUNDS, stage.GetSchemaBySchemaIdentifier(SchemaIdentifier.Adrenal, ref schema));
            Assert.Null(schema);
        }

        [Fact]
        public void SchemasAreHandedOutAsCopies()
        {
            int bone = stage.GetSchemaNumberBySchemaIdentifier(SchemaIdentifier.Bone);
            TNMSchema copy = null;
            Assert.Equal(ErrorCode.OK, stage.GetSchema(bone, ref copy));
            Assert.Equal("Bone", copy.ID);
            // These changes are made only to the copy; the next lookup and the staging below must
            // still see the full Bone schema.
            copy.Definition[0].siteCodes.Clear();
            copy.Tables[0].Rows.Clear();
            Assert.Equal(ErrorCode.OK, stage.GetSchemaBySchemaIdentifier(SchemaIdentifier.Bone, ref copy));
            Assert.Contains("400", copy.Definition[0].siteCodes);
            copy.Tables.Clear();

            Datacard dc = Card("C400", "9180", "c1 c0 c0", "- - -");
            dc.grade = "1";
            Assert.StartsWith("OK | '1A  ' OK", Stage(stage, dc));
        }

        [Theory]
        [InlineData("C504", "8500", ErrorCode.OK, "Breast")]
        [InlineData("c690", "8072", ErrorCode.OK, "ConjunctivaCarcinoma")]
        [InlineData("504", "8500", ErrorCode.SITE_NOT_VALID, null)]
        [InlineData("C507", "8500", ErrorCode.SITE_NOT_VALID, null)]
        [InlineData("C504", "8509", ErrorCode.HISTOLOGY_NOT_VALID, null)]
        [InlineData("C504", "8070", ErrorCode.SCHEMA_NOT_APPLICABLE, null)]
        public void SchemaIsChosenBySiteAndHistology(string site, string histology, ErrorCode expected, string schemaID)
        {
            Datacard dc = Card(site, histology, "- - -", "- - -");
            int schemaNumber = -1;
            // required starts as SSF1 so the assertion shows it being reset to NONE when a schema
            // is found.
            DataElement required = DataElement.SSF1;
            Assert.Equal(expected, stage.GetSchemaNumber(ref dc, ref schemaNumber, ref required));
            if (schemaID != null)
            {
                Assert.Equal(stage.GetSchemaNumberBySchemaIdentifier(Enum.Parse<SchemaIdentifier>(schemaID)), schemaNumber);
                Assert.Equal(DataElement.NONE, required);
            }
        }

        [Fact]
        public void BreastStagesClinicalAndPathologicFromOneCard()
        {
            // Blanks around the site are accepted.
            Datacard dc = Card(" C504 ", "8500", "c1MI c1 c0", "p2 p1MI c0I+");
            Assert.Equal("OK | '2A  ' OK | '2B  ' OK", Stage(stage, dc));
        }

        [Theory]
        [InlineData("88 88 88", "p1 p0 c0", "0", "OK | '88  ' OK | '1A  ' OK")]
        [InlineData("c2A c0 c0", "pX p0 c0", "0", "OK | '    ' INVALID_CLINICAL_T | '99  ' OK")]
        [InlineData("c2 - c0", "pIS - c0", "0", "OK | '    ' STAGING_ELEMENT_MISSING | '    ' STAGING_ELEMENT_MISSING")]
        [InlineData("c0 c0 c0", "p4B p3C c0", "0", "OK | '    ' STAGE_GROUP_IS_ERROR | '3C  ' OK")]
        [InlineData("c3 c2A c0", "p3 p2A c0", "4", "OK | '3A  ' OK | '    ' STAGE_GROUP_YP_NOT_REPORTABLE")]
        [InlineData("c3 c1 p1", "- - -", "0", "OK | '4   ' OK | '4   ' OK")]
        public void BreastStagingRules(string clinical, string pathologic, string pathDescriptor, string expected)
        {
            Datacard dc = Card("C509", "8522", clinical, pathologic);
            dc.tnm_path_descriptor = pathDescriptor;
            Assert.Equal(expected, Stage(stage, dc));
        }

        [Theory]
        [InlineData("C509", "8070", "SCHEMA_NOT_APPLICABLE | '88  ' OK | '88  ' OK")]
        [InlineData("C690", "8070", "STAGE_GROUP_NOT_DEFINED | '88  ' OK | '88  ' OK")]
        [InlineData("C779", "9699", "OK | '2A  ' OK | '    ' INVALID_PATHOLOGIC_STAGE_GROUP")]
        public void SchemasWithoutDerivedTables(string site, string histology, string expected)
        {
            Datacard dc = Card(site, histology, "c1 c0 c0", "p1 p0 c0");
            dc.clinical_stage = "2A  ";
            dc.path_stage = "5";
            Assert.Equal(expected, Stage(stage, dc));
        }

        [Theory]
        [InlineData("9180", "2", "c1 c0 c0", "p3 p0 c0", "OK | '1A  ' OK | '1B  ' OK")]
        [InlineData("9220", "3", "c1 c0 c0", "p3 p0 c0", "OK | '2A  ' OK | '3   ' OK")]
        [InlineData("9260", "2", "c1 c0 c0", "p2 p0 c1B", "OK | '2A  ' OK | '4B  ' OK")]
        [InlineData("9180", "-", "c1 c0 c0", "p2 pX c1A", "OK | '    ' STAGING_ELEMENT_MISSING | '99  ' OK")]
        public void BoneStagesEwingByHistologyAndOthersByGrade(string histology, string grade, string clinical, string pathologic, string expected)
        {
            Datacard dc = Card("C410", histology, clinical, pathologic);
            dc.grade = grade == "-" ? "" : grade;
            Assert.Equal(expected, Stage(stage, dc));
        }

        [Fact]
        public void RequiredDataItemsOfBoneIncludeGrade()
        {
            List<TableInfo> items = stage.GetRequiredDataItems(stage.GetSchemaNumberBySchemaIdentifier(SchemaIdentifier.Bone));
            Assert.Equal(new[] { DataElement.CLINICAL_T, DataElement.CLINICAL_N, DataElement.CLINICAL_M, DataElement.CLINICAL_STAGE_GRP,
                DataElement.PATHOLOGIC_T, DataElement.PATHOLOGIC_N, DataElement.PATHOLOGIC_M, DataElement.PATHOLOGIC_STAGE_GRP,
                DataElement.TNM_CLIN_DESCRIPTOR, DataElement.TNM_PATH_DESCRIPTOR, DataElement.GRADE }, items.Select(i => i.dataElement));
            // A required item whose element has no table in the schema carries table number -1.
            Assert.Equal(4, items[2].tableNumber);
            Assert.Equal(-1, items[3].tableNumber);
            Assert.Equal(440, items[10].naaccrItemNumber);

            // An out-of-range schema number returns an empty list rather than an error.
            Assert.Empty(stage.GetRequiredDataItems(8));
        }

        [Fact]
        public void TablesAreFoundByIndexRoleAndDataElement()
        {
            int breast = stage.GetSchemaNumberBySchemaIdentifier(SchemaIdentifier.Breast);
            int numTables = 0;
            Assert.Equal(ErrorCode.OK, stage.GetNumberOfTables(breast, ref numTables));
            Assert.Equal(8, numTables);

            TNMTable table = null;
            Assert.Equal(ErrorCode.OK, stage.GetTable(breast, 6, ref table));
            Assert.Equal(TNMTableRole.DERIVED_CLINICAL_STAGE, table.Role);
            // Clearing the rows of the returned table does not affect the next lookup, because
            // tables are handed out as copies.
            table.Rows.Clear();
            Assert.Equal(ErrorCode.OK, stage.GetTableByRole(breast, TNMTableRole.DERIVED_CLINICAL_STAGE, ref table));
            Assert.NotEmpty(table.Rows);
            Assert.Equal(ErrorCode.OK, stage.GetTable(breast, 7, ref table));
            Assert.Equal(DiagnosisMode.Pathologic, table.DiagnosisMode);
            Assert.Equal(TableLookupType.StageD, table.LookupType);
            Assert.Equal(ErrorCode.TABLE_INDEX_OUT_OF_BOUNDS, stage.GetTable(breast, 8, ref table));
            Assert.Equal(ErrorCode.TABLE_NOT_FOUND, stage.GetTableByRole(breast, TNMTableRole.SSF1, ref table));

            Assert.Equal(ErrorCode.OK, stage.GetTableByDataElement(breast, DataElement.PATHOLOGIC_N, ref table));
            string value = "";
            Assert.Equal(ErrorCode.OK, table.GetValue(0, 1, out value));
            Assert.Equal("c0", value);
            Assert.Equal(ErrorCode.OK, table.GetColumnTitle(1, out value));
            Assert.Equal("Codes", value);
            // Column 2 is past the last column of this table; the table also has no note 0.
            Assert.Equal(ErrorCode.TABLE_ROW_OR_CODE_NOT_VALID, table.GetValue(0, 2, out value));
            Assert.Equal(ErrorCode.COLUMN_INDEX_NOT_VALID, table.GetColumnTitle(-1, out value));
            Assert.Equal(ErrorCode.NOTE_INDEX_NOT_VALID, table.GetNote(0, out value));
            Assert.Equal(ErrorCode.TABLE_NOT_FOUND, stage.GetTableByDataElement(breast, DataElement.SSF2, ref table));
            // A failed lookup by data element sets the table ref to null, replacing the table
            // found before.
            Assert.Null(table);
        }

        [Fact]
        public void SchemaIsSavedAndLoadedBack()
        {
            TNMSchema schema = null;
            stage.GetSchemaBySchemaIdentifier(SchemaIdentifier.Bone, ref schema);
            schema.Title = "Lip, Oral: Cavity/Bone; test";
            // Each comma, colon, slash, semicolon and space in the title becomes "_", and ".txt"
            // is added.
            Assert.Equal("Lip__Oral__Cavity_Bone__test.txt", schema.FileName());

            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            try
            {
                string file = Path.Combine(folder, "Schemas", schema.FileName());
                // The Schemas folder does not exist yet, so Save must create it.
                schema.Save(file);
                TNMSchema loaded = TNMSchema.Load(file);
                Assert.Equal(schema.Title, loaded.Title);
                loaded.Save(file + ".again");
                // Saving a loaded schema gives the same text as the first save.
                Assert.Equal(File.ReadAllText(file), File.ReadAllText(file + ".again"));
                // A path under an existing file cannot be written, and the failure is thrown as an
                // IOException.
                Assert.ThrowsAny<IOException>(() => schema.Save(Path.Combine(file, "copy.txt")));
                // Loading a missing file returns null instead of throwing.
                Assert.Null(TNMSchema.Load(Path.Combine(folder, "missing.txt")));
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }
    }
}
