/*
 * Checks the TNM_Stage services that work without choosing a schema. Values are put at fixed
 * offsets in a blank record, read into a Datacard, changed and written back. The tests also cover
 * code conversion in both directions, error texts, range formatting of code groups, Datacard
 * access by DataElement, and the two enum mappings. All tests share one TNM_Stage.
 */
using System.Text.RegularExpressions;
using TNM_Staging;
using Xunit;

namespace TNM_Staging.Tests
{
    /// <summary>
    /// The jobs that need no schema: records, codes, error texts, data elements and the version.
    /// </summary>
    public class RecordTests
    {
        static readonly TNM_Stage stage = new TNM_Stage();

        /// <summary>
        /// Overwrites value in place at offset and keeps the record's length, so offset plus the
        /// value's length must not run past the end.
        /// </summary>
        static string Put(string record, int offset, string value)
        {
            return record.Substring(0, offset) + value + record.Substring(offset + value.Length);
        }

        [Fact]
        public void RecordIsReadIntoDatacardAndWrittenBack()
        {
            // The record starts as 1100 blanks, so every field that is not set reads as blanks.
            string record = new string(' ', 1100);
            record = Put(record, 191, "2");
            record = Put(record, 192, "055");
            record = Put(record, 529, "2012");
            record = Put(record, 539, "C504");
            // One five-character field carries both histology and behavior: "85003" is read back
            // as histology "8500" and behavior "3".
            record = Put(record, 549, "85003");
            record = Put(record, 554, "2");
            record = Put(record, 937, "07");
            // The pathologic T, N and M lie in consecutive four-character fields, at 939, 943 and
            // 947, and keep their padding when read.
            record = Put(record, 939, "p2  p1A c0  ");
            record = Put(record, 955, "0");
            record = Put(record, 957, "c2  c0  c0  ");
            record = Put(record, 973, "1");
            record = Put(record, 1002, "045");
            record = Put(record, 1074, "988");

            Datacard dc = new Datacard();
            Assert.Equal(ErrorCode.OK, stage.PopulateDatacardFromBuffer(ref dc, record));
            Assert.Equal("C504", dc.site);
            Assert.Equal("8500", dc.histology);
            Assert.Equal("3", dc.behavior);
            Assert.Equal("055", dc.age);
            Assert.Equal("2", dc.sex);
            Assert.Equal("2012", dc.diagnosis_year);
            Assert.Equal("07", dc.tnm_edition_num);
            Assert.Equal("c2  ", dc.clinical_T);
            Assert.Equal("c0  ", dc.clinical_M);
            Assert.Equal("p1A ", dc.path_N);
            Assert.Equal("0", dc.tnm_path_descriptor);
            Assert.Equal("1", dc.tnm_clin_descriptor);
            Assert.Equal("045", dc.ssf1);
            Assert.Equal("988", dc.ssf25);
            // A field left blank comes back as its blanks ("   "), not as an empty string.
            Assert.Equal("   ", dc.ssf2);

            dc.clinical_T = "c3";
            dc.derived_clinical_stage = "3A";
            dc.derived_path_stage = "2B";
            string output = record;
            Assert.Equal(ErrorCode.OK, stage.PopulateBufferFromDatacard(dc, ref output));
            // The written record is 22824 characters long, far past the 1100 it was given.
            Assert.Equal(22824, output.Length);
            Assert.Equal("c3  ", output.Substring(957, 4));
            // The two derived stages are written as two four-character fields starting at 895,
            // padded with blanks.
            Assert.Equal("3A  2B  ", output.Substring(895, 8));
            Assert.Equal(record.Substring(0, 895), output.Substring(0, 895));
            // Only the span from 895 up to 961 may differ, which holds the derived stages and the
            // changed clinical T; the tail of the input must come back unchanged.
            Assert.Equal(record.Substring(961), output.Substring(961, record.Length - 961));

            // A null buffer is reported as SYSTEM_EXCEPTION rather than thrown.
            Assert.Equal(ErrorCode.SYSTEM_EXCEPTION, stage.PopulateDatacardFromBuffer(ref dc, null));
        }

        [Fact]
        public void ErrorCodesAreDescribed()
        {
            Assert.Equal("Site code not valid.", stage.FormatErrorCode(ErrorCode.SITE_NOT_VALID));
            // Some codes, TABLE_NOT_FOUND among them, have an empty description.
            Assert.Equal("", stage.FormatErrorCode(ErrorCode.TABLE_NOT_FOUND));
        }

        [Fact]
        public void StorageAndDisplayCodesConvert()
        {
            string storage = "", display = "";
            // Trailing blanks on the input are ignored, and the storage code comes back unpadded.
            Assert.Equal(ErrorCode.OK, stage.GetStorageCode("pN0(i+)  ", (int)CodeType.PATHOLOGIC_N, ref storage));
            Assert.Equal("p0I+", storage);
            Assert.Equal(ErrorCode.OK, stage.GetDisplayCode("p0I+ ", (int)CodeType.PATHOLOGIC_N, ref display));
            Assert.Equal("pN0(i+)", display);

            Assert.Equal(ErrorCode.OK, stage.GetStorageCode("IIIC1", (int)CodeType.DERIVED_PATHOLOGIC_STAGE, ref storage));
            Assert.Equal("3C1", storage);
            Assert.Equal(ErrorCode.OK, stage.GetDisplayCode("99  ", (int)CodeType.DERIVED_CLINICAL_STAGE, ref display));
            Assert.Equal("UNK", display);

            Assert.Equal(ErrorCode.STORAGE_CODE_NOT_FOUND, stage.GetStorageCode("cT9", (int)CodeType.CLINICAL_T, ref storage));
            // "p1" is not a clinical N storage code, and the display output is reset to "" on
            // failure.
            Assert.Equal(ErrorCode.DISPLAY_CODE_NOT_FOUND, stage.GetDisplayCode("p1", (int)CodeType.CLINICAL_N, ref display));
            Assert.Equal("", display);
            // 8 is rejected as a storage code type and -1 as a display code type.
            Assert.Equal(ErrorCode.STORAGE_CODE_TYPE_NOT_VALID, stage.GetStorageCode("cT1", 8, ref storage));
            Assert.Equal(ErrorCode.DISPLAY_CODE_TYPE_NOT_VALID, stage.GetDisplayCode("c1", -1, ref display));
        }

        [Fact]
        public void CodeGroupsFormatAsRanges()
        {
            SiteHistGrouping group = new SiteHistGrouping();
            group.siteCodes.AddRange(new[] { "500", "501", "502", "504", "506", "508", "509" });
            group.histologyCodes.AddRange(new[] { "8000", "8001", "8003", "8005", "8010" });
            // Codes come out comma-separated, some joined into first-last ranges and others listed
            // alone.
            Assert.Equal("500-502, 504, 506-509", GlobalData.FormatSiteCodes(group));
            Assert.Equal("8000-8001, 8003, 8005-8010", GlobalData.FormatHistCodes(group));

            Assert.Equal("", GlobalData.FormatSiteCodes(new SiteHistGrouping()));
        }

        [Fact]
        public void DatacardValuesAreSetByElementAndCleared()
        {
            Datacard dc = new Datacard();
            dc.PutDatacardValue(DataElement.SSF10, "007");
            dc.PutDatacardValue(DataElement.PATHOLOGIC_M, "c0");
            dc.PutDatacardValue(DataElement.DERIVED_PATHOLOGIC_STAGE_GRP, "2A");
            Assert.Equal("007", dc.ssf10);
            Assert.Equal("c0", dc.GetDatacardValue(DataElement.PATHOLOGIC_M));
            Assert.Equal("2A", dc.GetDatacardValue(DataElement.DERIVED_PATHOLOGIC_STAGE_GRP));
            // An element that was never set reads as "", the default of a new card.
            Assert.Equal("", dc.GetDatacardValue(DataElement.S_VALUE));

            dc.Clear();
            Assert.Equal("", dc.GetDatacardValue(DataElement.SSF10));
            Assert.Equal("", dc.GetDatacardValue(DataElement.PATHOLOGIC_M));
        }

        [Fact]
        public void DataElementsAndTableRolesMap()
        {
            Assert.Equal(TNMTableRole.PATHOLOGIC_STAGE, TNM_Stage.DataElementToTableRole(DataElement.PATHOLOGIC_STAGE_GRP));
            Assert.Equal(TNMTableRole.SSF13, TNM_Stage.DataElementToTableRole(DataElement.SSF13));
            // GRADE has no table role, and EXTRA has no data element; each maps to NONE.
            Assert.Equal(TNMTableRole.NONE, TNM_Stage.DataElementToTableRole(DataElement.GRADE));

            Assert.Equal(DataElement.CLINICAL_STAGE_GRP, GlobalData.TableRoleToDataElement(TNMTableRole.CLINICAL_STAGE));
            Assert.Equal(DataElement.SSF25, GlobalData.TableRoleToDataElement(TNMTableRole.SSF25));
            Assert.Equal(DataElement.NONE, GlobalData.TableRoleToDataElement(TNMTableRole.EXTRA));
        }

        [Fact]
        public void VersionIsTheFileVersion()
        {
            Assert.Matches(new Regex(@"^\d+(\.\d+)+$"), stage.GetVersion());
        }
    }
}
