/*
 * Stages cancer cases by TNM rules, using schemas and a histology/site map deserialized from XML
 * resources embedded in the assembly, which the TNM_Stage constructor loads before any other call.
 * A caller fills a Datacard, either directly or from a fixed-width 22,824-character record through
 * PopulateDatacardFromBuffer, and then calls CalculateStage. CalculateStage selects a schema with
 * GetSchemaNumber and runs CalculateSingleStage for clinical and then pathologic stage. Each pass
 * looks up T, N and M in the schema's positional tables, picks a derived stage table, builds a key
 * list from that table's columns and writes the stage group it finds back into the Datacard.
 * PopulateBufferFromDatacard copies the results back into a record, and the other public methods
 * hand out schema and table copies, translate between display and storage codes and describe error
 * codes, reporting failures as ErrorCode values and appending caught exceptions to
 * system_exception.txt beside the assembly.
 */
namespace TNM_Staging
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Runtime.Serialization;
    using System.Text;
    using System.Xml;

    /// <summary>
    /// Provides functionality for performing TNM Stage operations, including 
    /// calculating clinical stage, pathologic stage, or both; and for retrieving
    /// descriptions of error codes returned by the Stage Calculation library.
    /// </summary>
    public class TNM_Stage
    {
        #region Private Fields

        private TNM_Work workObject;

        /// <summary>
        /// Schemas in the order the assembly lists their resources. A schema's position here is the
        /// schema number that the public methods take and return, so the order must not change
        /// after construction.
        /// </summary>
        private List<TNMSchema> masterSchemaList;

        /// <summary>
        /// Groups histology codes that share the same site-to-schema-ID lists. GetSchemaNumber
        /// scans it in order and uses the first entry that contains the case's histology. It is
        /// filled from the embedded master map, or by InitializeSchemaMap when that load fails.
        /// </summary>
        private List<HistSiteSchemaMap> masterMap = new List<HistSiteSchemaMap>();

        /// <summary>
        /// Display-to-storage code maps for each T, N and M code type, filled pairwise from the
        /// AllowableCodes arrays. GetStorageCode reads them by key and GetDisplayCode searches them
        /// by value.
        /// </summary>
        private Dictionary<string, string> t_clinical_Map = new Dictionary<string, string>();
        private Dictionary<string, string> t_pathologic_Map = new Dictionary<string, string>();
        private Dictionary<string, string> n_clinical_Map = new Dictionary<string, string>();
        private Dictionary<string, string> n_pathologic_Map = new Dictionary<string, string>();
        private Dictionary<string, string> m_clinical_Map = new Dictionary<string, string>();
        private Dictionary<string, string> m_pathologic_Map = new Dictionary<string, string>();
        /// <summary>
        /// One map serves both the derived clinical and the derived pathologic stage codes.
        /// </summary>
        private Dictionary<string, string> stageMap = new Dictionary<string, string>();

        /// <summary>
        /// Path of the append-only exception log; each catch block in this class writes one
        /// timestamped line there.
        /// </summary>
        private string logPath = "";

        #endregion Private Fields

        #region constructors

        /// <summary>
        /// Constructor for the TNM_Stage class.
        /// </summary>
        public TNM_Stage()
        {
            // Any exception in the steps below stops construction at that point and is only
            // logged. The object is still created, but it may hold a partial schema list, map or
            // set of code tables.
            try
            {
                // The log file sits in the assembly's own directory, so logging needs write access
                // there.
                logPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

                logPath = Path.Combine(logPath, "system_exception.txt");

                masterSchemaList = new List<TNMSchema>();

                string mastermapFileName = "";

                // Every embedded resource is visited. The one whose name ends in mastermap.xml is
                // remembered for later, and each other resource is read as a serialized TNMSchema,
                // so a resource of any other kind throws and ends construction.
                string[] ResourceNames = GetType().Assembly.GetManifestResourceNames();
                var resourceAssembly = Assembly.GetExecutingAssembly();

                for (int i = 0; i < ResourceNames.Length; i++)
                {
                    // If several resource names end this way, the last one seen wins.
                    if (ResourceNames[i].EndsWith("mastermap.xml"))
                    {
                        mastermapFileName = ResourceNames[i];
                    }
                    else
                    {
                        // here is where we load the embedded 'n' masterschema xml files
                        using Stream stream = resourceAssembly.GetManifestResourceStream(ResourceNames[i]);

                        // A new serializer and reader are made for each resource, and both the
                        // reader and the stream are disposed at the end of each loop pass.
                        DataContractSerializer ser =
                            new DataContractSerializer(typeof(TNMSchema));
                        using XmlDictionaryReader reader =
                            XmlDictionaryReader.CreateTextReader(stream, new XmlDictionaryReaderQuotas());

                        // Deserialize the data and read it from the instance.
                        TNMSchema tempSchema = (TNMSchema)ser.ReadObject(reader, true);

                        //
                        // identify which columns are required for schema selection
                        //
                        foreach (TNMTable theTable in tempSchema.Tables)
                        {
                            // Because && binds tighter than ||, this reads as (role between SSF1
                            // and SSF25) or (role EXTRA). Only site-specific-factor tables and
                            // EXTRA tables can supply intermediate values.
                            if (theTable.Role >= TNMTableRole.SSF1 &&
                                theTable.Role <= TNMTableRole.SSF25 ||
                                theTable.Role == TNMTableRole.EXTRA)
                            {
                                foreach (TNMTableColumn theCol in theTable.Columns)
                                {
                                    // Columns whose element is TUMORSIZE or later in the
                                    // DataElement order are intermediate values that
                                    // get_stage_group_value must compute from this table. The
                                    // first table found for an element is kept and later ones are
                                    // ignored, so the map never throws on duplicates.
                                    if (theCol.IndexVar >= DataElement.TUMORSIZE &&
                                        !tempSchema.IntermediateVarMap.ContainsKey(theCol.IndexVar))
                                    {
                                        tempSchema.IntermediateVarMap.Add(theCol.IndexVar, theTable.Role);
                                    }
                                } // end foreach (TNMTableColumn theCol in theTable.Columns)

                            } // end if SSF table or EXTRA table
                        } // end foreach (TNMTable theTable in tempSchema.Tables)

                        // Add the schema to the master schema list
                        masterSchemaList.Add(tempSchema);

                    }  // end else 
                }  // end for loop

                // Loaded after all schemas are read. When no master map loads, the map is built
                // from the loaded schemas instead.
                if (!LoadMasterMap(mastermapFileName))
                {
                    InitializeSchemaMap();
                }

                // Each display code at position i pairs with the storage code at the same
                // position, so each display array and its storage array must be the same length.
                // Each display array must also be free of duplicates: Dictionary.Add throws on a
                // repeated key, which ends construction and leaves the later maps empty.
                for (int i = 0; i < AllowableCodes.display_clin_t.Length; i++)
                {
                    t_clinical_Map.Add(AllowableCodes.display_clin_t[i], AllowableCodes.storage_clin_t[i]);
                }

                for (int i = 0; i < AllowableCodes.display_path_t.Length; i++)
                {
                    t_pathologic_Map.Add(AllowableCodes.display_path_t[i], AllowableCodes.storage_path_t[i]);
                }

                for (int i = 0; i < AllowableCodes.display_clin_n.Length; i++)
                {
                    n_clinical_Map.Add(AllowableCodes.display_clin_n[i], AllowableCodes.storage_clin_n[i]);
                }

                for (int i = 0; i < AllowableCodes.display_path_n.Length; i++)
                {
                    n_pathologic_Map.Add(AllowableCodes.display_path_n[i], AllowableCodes.storage_path_n[i]);
                }

                for (int i = 0; i < AllowableCodes.display_clin_m.Length; i++)
                {
                    m_clinical_Map.Add(AllowableCodes.display_clin_m[i], AllowableCodes.storage_clin_m[i]);
                }

                for (int i = 0; i < AllowableCodes.display_path_m.Length; i++)
                {
                    m_pathologic_Map.Add(AllowableCodes.display_path_m[i], AllowableCodes.storage_path_m[i]);
                }

                // A single pair of display and storage arrays covers both derived stage types.
                for (int i = 0; i < AllowableCodes.display_stage.Length; i++)
                {
                    stageMap.Add(AllowableCodes.display_stage[i], AllowableCodes.storage_stage[i]);
                }
            }
            catch (Exception ex)
            {
                // The log is opened in append mode and created if absent. Only the exception
                // message is recorded, not the stack trace.
                using (StreamWriter writer = new StreamWriter(logPath, true))
                {
                    DateTime dt = DateTime.Now;
                    String output = String.Format("{0} - {1}: {2}", dt.ToString(), "Exception occurred while initializing TNM staging library", ex.Message);
                    writer.WriteLine(output);
                }
            }
        }

        /// <summary>
        /// Load the master map into a List of HistSiteSchemaMaps
        /// </summary>
        /// <param name="fileName">The name of the file to be loaded</param>
        /// <returns>Whether the file was loaded correctly</returns>
        private bool LoadMasterMap(String fileName)
        {
            // Open the stream for reading; the using block closes it after the structure is created
            var ser = new DataContractSerializer(typeof(List<HistSiteSchemaMap>));
            // Any exception yields false, including one caused by a name that matches no resource,
            // such as the empty name passed when no mastermap.xml was found. The constructor then
            // builds the map itself.
            try
            {
                using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(fileName))
                {
                    XmlDictionaryReader reader = XmlDictionaryReader.CreateTextReader(stream, new XmlDictionaryReaderQuotas());

                    // Deserialize the data and read it from the instance.
                    masterMap = (List<HistSiteSchemaMap>)ser.ReadObject(reader, true);
                    return true;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        #endregion

        #region Public Interface Methods

        #region Calculate Stage

        /// <summary>
        /// Populates the properties of a Datacard based on the contents of a
        /// 22,824-byte data string.
        /// </summary>
        /// <param name="dc">A Datacard structure</param>
        /// <param name="record">A string containing the data with which the 
        /// Datacard structure should be populated</param>
        /// <returns>Returns an error code indicating whether the structure
        /// was populated successfully</returns>
        public ErrorCode PopulateDatacardFromBuffer(ref Datacard dc, string record)
        {
            // Offsets are zero-based positions in the fixed-width record. Each field is copied as
            // is, padding included, and no value is trimmed or checked here.
            try
            {
                string buffer = record;

                // Short records are padded with spaces to the full width, so every Substring below
                // stays in range. For example, a 500-character record gives a normal age from 192
                // but reads histology at 549 as four spaces. A null record throws on Length and
                // returns SYSTEM_EXCEPTION.
                if (buffer.Length < 22824)
                {
                    buffer = buffer.PadRight(22824);
                }

                dc.age = buffer.Substring(192, 3);
                dc.behavior = buffer.Substring(553, 1);
                // The four-character pathologic T, N, M and stage fields run from 939 to 954, with
                // the pathologic descriptor at 955. The clinical ones run from 957 to 972, with
                // the clinical descriptor at 973.
                dc.clinical_T = buffer.Substring(957, 4);
                dc.clinical_N = buffer.Substring(961, 4);
                dc.clinical_M = buffer.Substring(965, 4);
                dc.clinical_stage = buffer.Substring(969, 4);
                dc.diagnosis_year = buffer.Substring(529, 4);
                dc.grade = buffer.Substring(554, 1);
                dc.histology = buffer.Substring(549, 4);
                dc.path_T = buffer.Substring(939, 4);
                dc.path_N = buffer.Substring(943, 4);
                dc.path_M = buffer.Substring(947, 4);
                dc.path_stage = buffer.Substring(951, 4);
                dc.sex = buffer.Substring(191, 1);
                dc.site = buffer.Substring(539, 4);
                // The 25 site-specific factors are consecutive three-character fields from 1002
                // through 1076.
                dc.ssf1 = buffer.Substring(1002, 3);
                dc.ssf2 = buffer.Substring(1005, 3);
                dc.ssf3 = buffer.Substring(1008, 3);
                dc.ssf4 = buffer.Substring(1011, 3);
                dc.ssf5 = buffer.Substring(1014, 3);
                dc.ssf6 = buffer.Substring(1017, 3);
                dc.ssf7 = buffer.Substring(1020, 3);
                dc.ssf8 = buffer.Substring(1023, 3);
                dc.ssf9 = buffer.Substring(1026, 3);
                dc.ssf10 = buffer.Substring(1029, 3);
                dc.ssf11 = buffer.Substring(1032, 3);
                dc.ssf12 = buffer.Substring(1035, 3);
                dc.ssf13 = buffer.Substring(1038, 3);
                dc.ssf14 = buffer.Substring(1041, 3);
                dc.ssf15 = buffer.Substring(1044, 3);
                dc.ssf16 = buffer.Substring(1047, 3);
                dc.ssf17 = buffer.Substring(1050, 3);
                dc.ssf18 = buffer.Substring(1053, 3);
                dc.ssf19 = buffer.Substring(1056, 3);
                dc.ssf20 = buffer.Substring(1059, 3);
                dc.ssf21 = buffer.Substring(1062, 3);
                dc.ssf22 = buffer.Substring(1065, 3);
                dc.ssf23 = buffer.Substring(1068, 3);
                dc.ssf24 = buffer.Substring(1071, 3);
                dc.ssf25 = buffer.Substring(1074, 3);
                // The derived stage fields at 895 and 899 are not read here, since CalculateStage
                // resets them before computing.
                dc.tnm_edition_num = buffer.Substring(937, 2);
                dc.tnm_clin_descriptor = buffer.Substring(973, 1);
                dc.tnm_path_descriptor = buffer.Substring(955, 1);

                // OK only means the fields were copied; their values are checked later, during
                // schema selection and staging.
                return ErrorCode.OK;
            }
            catch (Exception ex)
            {
                using (StreamWriter writer = new StreamWriter(logPath, true))
                {
                    DateTime dt = DateTime.Now;
                    String output = String.Format("{0} - {1}: {2}", dt.ToString(), "Exception occurred in PopulateDatacardFromBuffer()", ex.Message);
                    writer.WriteLine(output);
                }

                return ErrorCode.SYSTEM_EXCEPTION;
            }
        }

        /// <summary>
        /// Populates a 22,824-byte data string with the contents of a Datacard.
        /// </summary>
        /// <param name="dc">A Datacard containing the values to populate the data string.</param>
        /// <param name="buffer">The data string</param>
        /// <returns>Returns an error code indicating whether the string was populated successfully</returns>
        public ErrorCode PopulateBufferFromDatacard(Datacard dc, ref string buffer)
        {
            try
            {
                // The input is padded to at least 22,824 characters, and a longer input keeps its
                // extra characters. Positions not listed below are left untouched, so only these
                // fields change.
                StringBuilder sb = new StringBuilder(buffer.PadRight(22824));

                // Each field is replaced by removing its width and inserting the value padded to
                // that width. Later offsets stay fixed only while the value is no longer than its
                // width, so Datacard values must fit their field sizes. A null field throws and
                // returns SYSTEM_EXCEPTION.
                sb.Remove(192, 3);
                sb.Insert(192, dc.age.PadRight(3));
                sb.Remove(553, 1);
                sb.Insert(553, dc.behavior.PadRight(1));
                sb.Remove(957, 4);
                sb.Insert(957, dc.clinical_T.PadRight(4));
                sb.Remove(961, 4);
                sb.Insert(961, dc.clinical_N.PadRight(4));
                sb.Remove(965, 4);
                sb.Insert(965, dc.clinical_M.PadRight(4));
                sb.Remove(969, 4);
                sb.Insert(969, dc.clinical_stage.PadRight(4));
                sb.Remove(529, 4);
                sb.Insert(529, dc.diagnosis_year.PadRight(4));
                sb.Remove(554, 1);
                sb.Insert(554, dc.grade.PadRight(1));
                sb.Remove(549, 4);
                sb.Insert(549, dc.histology.PadRight(4));
                sb.Remove(939, 4);
                sb.Insert(939, dc.path_T.PadRight(4));
                sb.Remove(943, 4);
                sb.Insert(943, dc.path_N.PadRight(4));
                sb.Remove(947, 4);
                sb.Insert(947, dc.path_M.PadRight(4));
                sb.Remove(951, 4);
                sb.Insert(951, dc.path_stage.PadRight(4));
                sb.Remove(191, 1);
                sb.Insert(191, dc.sex.PadRight(1));
                sb.Remove(539, 4);
                sb.Insert(539, dc.site.PadRight(4));
                sb.Remove(1002, 3);
                sb.Insert(1002, dc.ssf1.PadRight(3));
                sb.Remove(1005, 3);
                sb.Insert(1005, dc.ssf2.PadRight(3));
                sb.Remove(1008, 3);
                sb.Insert(1008, dc.ssf3.PadRight(3));
                sb.Remove(1011, 3);
                sb.Insert(1011, dc.ssf4.PadRight(3));
                sb.Remove(1014, 3);
                sb.Insert(1014, dc.ssf5.PadRight(3));
                sb.Remove(1017, 3);
                sb.Insert(1017, dc.ssf6.PadRight(3));
                sb.Remove(1020, 3);
                sb.Insert(1020, dc.ssf7.PadRight(3));
                sb.Remove(1023, 3);
                sb.Insert(1023, dc.ssf8.PadRight(3));
                sb.Remove(1026, 3);
                sb.Insert(1026, dc.ssf9.PadRight(3));
                sb.Remove(1029, 3);
                sb.Insert(1029, dc.ssf10.PadRight(3));
                sb.Remove(1032, 3);
                sb.Insert(1032, dc.ssf11.PadRight(3));
                sb.Remove(1035, 3);
                sb.Insert(1035, dc.ssf12.PadRight(3));
                sb.Remove(1038, 3);
                sb.Insert(1038, dc.ssf13.PadRight(3));
                sb.Remove(1041, 3);
                sb.Insert(1041, dc.ssf14.PadRight(3));
                sb.Remove(1044, 3);
                sb.Insert(1044, dc.ssf15.PadRight(3));
                sb.Remove(1047, 3);
                sb.Insert(1047, dc.ssf16.PadRight(3));
                sb.Remove(1050, 3);
                sb.Insert(1050, dc.ssf17.PadRight(3));
                sb.Remove(1053, 3);
                sb.Insert(1053, dc.ssf18.PadRight(3));
                sb.Remove(1056, 3);
                sb.Insert(1056, dc.ssf19.PadRight(3));
                sb.Remove(1059, 3);
                sb.Insert(1059, dc.ssf20.PadRight(3));
                sb.Remove(1062, 3);
                sb.Insert(1062, dc.ssf21.PadRight(3));
                sb.Remove(1065, 3);
                sb.Insert(1065, dc.ssf22.PadRight(3));
                sb.Remove(1068, 3);
                sb.Insert(1068, dc.ssf23.PadRight(3));
                sb.Remove(1071, 3);
                sb.Insert(1071, dc.ssf24.PadRight(3));
                sb.Remove(1074, 3);
                sb.Insert(1074, dc.ssf25.PadRight(3));
                sb.Remove(937, 2);
                sb.Insert(937, dc.tnm_edition_num.PadRight(2));
                sb.Remove(973, 1);
                sb.Insert(973, dc.tnm_clin_descriptor.PadRight(1));
                sb.Remove(955, 1);
                sb.Insert(955, dc.tnm_path_descriptor.PadRight(1));
                // Unlike PopulateDatacardFromBuffer, this method also writes the derived clinical
                // and pathologic stages, at 895 and 899. This is how CalculateStage results reach
                // the record.
                sb.Remove(895, 4);
                sb.Insert(895, dc.derived_clinical_stage.PadRight(4));
                sb.Remove(899, 4);
                sb.Insert(899, dc.derived_path_stage.PadRight(4));

                // The ref buffer is replaced only after every field succeeds, so after an
                // exception the caller's string is unchanged.
                buffer = sb.ToString();

                return ErrorCode.OK;
            }
            catch (Exception ex)
            {
                using (StreamWriter writer = new StreamWriter(logPath, true))
                {
                    DateTime dt = DateTime.Now;
                    String output = String.Format("{0} - {1}: {2}", dt.ToString(), "Exception occurred in PopulateBufferFromDatacard()", ex.Message);
                    writer.WriteLine(output);
                }

                return ErrorCode.SYSTEM_EXCEPTION;
            }
        }

        /// <summary>
        /// Returns an English description of an error code returned by the Stage Calculation library.
        /// </summary>
        /// <param name="error">The Error Code to describe</param>
        /// <returns>Returns an English description of an error code returned by the Stage Calculation code</returns>
        public string FormatErrorCode(ErrorCode error)
        {
            // Codes without a case below, such as TABLE_NOT_FOUND, return this empty string.
            string retValue = "";

            switch (error)
            {
                case ErrorCode.SYSTEM_EXCEPTION:
                    retValue = "System exception occurred.";
                    break;

                case ErrorCode.OK:
                    retValue = "No error";
                    break;

                case ErrorCode.SCHEMA_NOT_APPLICABLE:
                    retValue = "Schema not applicable.";
                    break;

                case ErrorCode.SCHEMA_DISCRIMINATOR_REQUIRED:
                    retValue = "A valid schema discriminator is required.";
                    break;

                case ErrorCode.SCHEMA_INDEX_OUT_OF_BOUNDS:
                    retValue = "Schema index out of bounds.";
                    break;

                case ErrorCode.TABLE_INDEX_OUT_OF_BOUNDS:
                    retValue = "Table index out of bounds.";
                    break;

                case ErrorCode.INVALID_CLINICAL_T:
                    retValue = "Invalid Clinical T value.";
                    break;

                case ErrorCode.INVALID_CLINICAL_N:
                    retValue = "Invalid Clinical N value.";
                    break;

                case ErrorCode.INVALID_CLINICAL_M:
                    retValue = "Invalid Clinical M value.";
                    break;

                case ErrorCode.INVALID_CLINICAL_STAGE_GROUP:
                    retValue = "Invalid Clinical Stage Group value.";
                    break;

                case ErrorCode.INVALID_PATHOLOGIC_T:
                    retValue = "Invalid Pathologic T value.";
                    break;

                case ErrorCode.INVALID_PATHOLOGIC_N:
                    retValue = "Invalid Pathologic N value.";
                    break;

                case ErrorCode.INVALID_PATHOLOGIC_M:
                    retValue = "Invalid Pathologic M value.";
                    break;

                case ErrorCode.INVALID_PATHOLOGIC_STAGE_GROUP:
                    retValue = "Invalid Patholgic Stage Group value.";
                    break;

                case ErrorCode.CLINICAL_T_TABLE_NOT_FOUND:
                    retValue = "Clinical T table not found.";
                    break;

                case ErrorCode.CLINICAL_N_TABLE_NOT_FOUND:
                    retValue = "Clinical N table not found.";
                    break;

                case ErrorCode.CLINICAL_M_TABLE_NOT_FOUND:
                    retValue = "Clinical M table not found.";
                    break;

                case ErrorCode.CLINICAL_STAGE_GROUP_TABLE_NOT_FOUND:
                    retValue = "Clinical Stage Group table not found.";
                    break;

                case ErrorCode.PATHOLOGIC_T_TABLE_NOT_FOUND:
                    retValue = "Pathologic T table not found.";
                    break;

                case ErrorCode.PATHOLOGIC_N_TABLE_NOT_FOUND:
                    retValue = "Pathologic N table not found.";
                    break;

                case ErrorCode.PATHOLOGIC_M_TABLE_NOT_FOUND:
                    retValue = "Pathologic M table not found.";
                    break;

                case ErrorCode.PATHOLOGIC_STAGE_GROUP_TABLE_NOT_FOUND:
                    retValue = "Pathologic Stage Group table not found.";
                    break;

                case ErrorCode.DERIVED_STAGE_TABLE_NOT_FOUND:
                    retValue = "Appropriate derived stage table not found.";
                    break;
                   
                case ErrorCode.STAGE_GROUP_NOT_DEFINED:
                    retValue = "Stage groups are not defined for this schema.";
                    break;

                case ErrorCode.STAGE_GROUP_YP_NOT_REPORTABLE:
                    retValue = "yP stage is not collected by NPCR.";
                    break;

                case ErrorCode.STAGE_GROUP_CANNOT_BE_CALCULATED:
                    retValue = "Stage group value cannot be calculated.";
                    break;

                case ErrorCode.STAGE_GROUP_IS_ERROR:
                    retValue = "Combination of TNM values is logically or medically not possible.";
                    break;

                case ErrorCode.STAGE_GROUP_NOT_FOUND:
                    retValue = "Stage group value not found in table.";
                    break;

                case ErrorCode.STAGING_ELEMENT_MISSING:
                    retValue = "Data item needed to derive stage group is missing.";
                    break;

                case ErrorCode.STORAGE_CODE_TYPE_NOT_VALID:
                    retValue = "Storage code type not valid.";
                    break;

                case ErrorCode.STORAGE_CODE_NOT_FOUND:
                    retValue = "Storage code not found.";
                    break;

                case ErrorCode.DISPLAY_CODE_TYPE_NOT_VALID:
                    retValue = "Display code type not valid.";
                    break;

                case ErrorCode.DISPLAY_CODE_NOT_FOUND:
                    retValue = "Display code not found.";
                    break;

                case ErrorCode.TABLE_ROW_OR_CODE_NOT_VALID:
                    retValue = "Table row or code not valid.";
                    break;

                case ErrorCode.NOTE_INDEX_NOT_VALID:
                    retValue = "Note index not valid.";
                    break;

                case ErrorCode.COLUMN_INDEX_NOT_VALID:
                    retValue = "Column index not valid.";
                    break;

                case ErrorCode.SITE_NOT_VALID:
                    retValue = "Site code not valid.";
                    break;

                case ErrorCode.HISTOLOGY_NOT_VALID:
                    retValue = "Histology code not valid";
                    break;
            }

            return retValue;
        }

        /// <summary>
        /// Calculates clinical stage, pathologic stage, or both.
        /// </summary>
        /// <param name="dc">The Datacard containing the data to use to calculate stage.</param>
        /// <param name="clinicalError">An enumerated value describing any problems encountered during clinical stage calculation</param>
        /// <param name="pathologicError">An enumerated value describing any problems encountered during pathologic stage calculation</param>
        /// <returns>Returns the error code from schema selection</returns>
        public ErrorCode CalculateStage(ref Datacard dc, ref ErrorCode clinicalError, ref ErrorCode pathologicError)
        {
            // Derived stages start as four blanks, so a return for a required discriminator, an
            // invalid site or histology, or an exception leaves them blank. Both error outputs
            // start at OK, so a pass that never runs reports no error.
            dc.derived_clinical_stage = "    ";
            dc.derived_path_stage = "    ";
            clinicalError = ErrorCode.OK;
            pathologicError = ErrorCode.OK;

            int whichSchema = 0;
            DataElement requiredElement = DataElement.NONE;
            ErrorCode sError = GetSchemaNumber(ref dc, ref whichSchema, ref requiredElement);

            // Neither pass runs when a discriminator is needed. The element that is needed is not
            // passed out here, so a caller must call GetSchemaNumber directly to learn it.
            if (sError == ErrorCode.SCHEMA_DISCRIMINATOR_REQUIRED)
            {
                return sError;
            }

            if (sError == ErrorCode.SCHEMA_NOT_APPLICABLE)
            {
                // A case that fits no schema gets 88 for both stages.
                dc.derived_clinical_stage = "88  ";
                dc.derived_path_stage = "88  ";
                return sError;
            }

            // Other selection errors, such as SITE_NOT_VALID, HISTOLOGY_NOT_VALID or
            // SYSTEM_EXCEPTION, end here with both stages blank.
            if (sError != ErrorCode.OK)
            {
                return sError;
            }

            // whichSchema is a valid index here because GetSchemaNumber returned OK.
            TNMSchema theSchema = masterSchemaList[whichSchema];

            // Lymphoma is exempt from this check because CalculateSingleStage takes its stage from
            // the recorded stage group, not from a derived table.
            if (theSchema.ID != "Lymphoma")
            {
                // If there is no Derived Clinical Stage or Derived Path Stage table, 
                // derived stage is not defined for this schema. In that case, 
                // stage is set to 88 and STAGE_GROUP_NOT_DEFINED is returned.
                bool hasDerivedStagingTable = false;

                foreach (TNMTable theTable in theSchema.Tables)
                {
                    if (theTable.Role == TNMTableRole.DERIVED_CLINICAL_STAGE ||
                        theTable.Role == TNMTableRole.DERIVED_PATHOLOGIC_STAGE)
                    {
                        hasDerivedStagingTable = true;
                        break;
                    }
                }

                if (!hasDerivedStagingTable)
                {
                    dc.derived_clinical_stage = "88  ";
                    dc.derived_path_stage = "88  ";

                    return ErrorCode.STAGE_GROUP_NOT_DEFINED;
                }
            }

            // CalculateSingleStage resets this flag to false and never sets it true, so the
            // pathologic pass always runs after the clinical one.
            bool bothStagesCalced = false;

            // First calculate clinical stage
            clinicalError = CalculateSingleStage(ref dc, whichSchema, 0, ref bothStagesCalced);

            // The clinical result is kept separately, so a failed clinical pass does not stop the
            // pathologic one.
            if (!bothStagesCalced)
            {
                pathologicError = CalculateSingleStage(ref dc, whichSchema, 1, ref bothStagesCalced);
            }

            // sError is OK at this point; problems in each pass are reported only through
            // clinicalError and pathologicError.
            return sError;
        }

        /// <summary>
        /// Computes one derived stage into the Datacard, clinical when stageMode is 0 and
        /// pathologic when it is 1, and returns that pass's error. It fills in or checks T, N and
        /// M, looks each up in its schema table, picks the derived stage table (by age for
        /// papillary/follicular thyroid, by histology for bone), strips the c/p prefixes and hands
        /// the values to get_stage_group_value. Any exception is logged and returned as
        /// SYSTEM_EXCEPTION.
        /// </summary>
        private ErrorCode CalculateSingleStage(ref Datacard dc, int schemaNumber, int stageMode, ref bool bothStagesCalced)
        {
            try
            {
                TNMSchema theSchema = masterSchemaList[schemaNumber];
                // Values are trimmed so that a blank field equals the empty string in the checks
                // below.
                string clin_t = dc.clinical_T.Trim();
                string clin_n = dc.clinical_N.Trim();
                string clin_m = dc.clinical_M.Trim();
                string path_t = dc.path_T.Trim();
                string path_n = dc.path_N.Trim();
                string path_m = dc.path_M.Trim();
                bothStagesCalced = false;
                int tIndex = 0;
                int nIndex = 0;
                int mIndex = 0;

                // Table positions 0 to 5 in each schema must hold clinical T, pathologic T,
                // clinical N, pathologic N, clinical M and pathologic M, in that order.
                // get_t_code, get_n_code and get_m_code read tables by these positions, not by
                // role. Any other stageMode leaves all three indexes at 0.
                if (stageMode == 0)
                {
                    // looking for clinical stage
                    tIndex = 0;
                    nIndex = 2;
                    mIndex = 4;
                }
                else if (stageMode == 1)
                {
                    // looking for path stage
                    tIndex = 1;
                    nIndex = 3;
                    mIndex = 5;
                }

                //
                // do the t, n, m _lookup_
                //

                if (theSchema.ID == "Lymphoma")
                {
                    // For lymphoma the recorded stage group is only checked against the schema's
                    // stage table. If the table contains it, it is copied to the derived field
                    // padded to four characters; T, N and M are not used.
                    string ignoredStage = "";
                    string clinStage = dc.clinical_stage.Trim();
                    string pathStage = dc.path_stage.Trim();

                    if (stageMode == 0)
                    {
                        // A negative Lookup result means the code is not in the table.
                        if (theSchema.GetTableByRole(TNMTableRole.CLINICAL_STAGE).Lookup(clinStage, ref ignoredStage) < 0)
                        {
                            // NOT CLIN STAGE GROUP
                            return ErrorCode.INVALID_CLINICAL_STAGE_GROUP;
                        }
                        else
                        {
                            dc.derived_clinical_stage = clinStage.PadRight(4);
                        }
                    }
                    else if (stageMode == 1)
                    {
                        if (theSchema.GetTableByRole(TNMTableRole.PATHOLOGIC_STAGE).Lookup(pathStage, ref ignoredStage) < 0)
                        {
                            // NOT PATH STAGE GROUP
                            return ErrorCode.INVALID_PATHOLOGIC_STAGE_GROUP;
                        }
                        else
                        {
                            dc.derived_path_stage = pathStage.PadRight(4);
                        }
                    }

                    return ErrorCode.OK;

                }  // end if (theSchema.ID == "Lymphoma")
                else
                {
                    // When all three of this pass's values are 88, the derived stage is set to 88
                    // without any table lookup. For example, clinical 88/88/88 gives "88  " for
                    // the clinical stage even when pathologic values are present.
                    if (stageMode == 0 && clin_t == "88" && clin_n == "88" && clin_m == "88")
                    {
                        dc.derived_clinical_stage = "88  ";
                        return ErrorCode.OK;
                    }
                    else if (stageMode == 1 && path_t == "88" && path_n == "88" && path_m == "88")
                    {
                        dc.derived_path_stage = "88  ";
                        return ErrorCode.OK;
                    }

                    // *** YP NOT REPORTABLE PER NPCR
                    if (stageMode == 1)
                    {
                        // Descriptor 4 or 6 ends the pathologic pass before any lookup and leaves
                        // the derived pathologic stage blank.
                        if (dc.tnm_path_descriptor == "4" || dc.tnm_path_descriptor == "6")
                        {
                            return ErrorCode.STAGE_GROUP_YP_NOT_REPORTABLE;
                        }
                    }

                    //
                    // fill in missing pathologic T and N from the clinical values
                    //
                    if (stageMode == 1 &&
                        clin_m.StartsWith("p1") &&
                        clin_t != "" &&
                        clin_n != "")
                    {
                        // Applies only when clinical M starts with p1 and clinical T and N are
                        // present, and when a pathologic T or N is missing and pathologic M is
                        // empty or p1. The missing pathologic values are then copied from the
                        // clinical ones, with a leading c changed to p. For example, clinical
                        // c2/c0/p1 with all pathologic values blank becomes p2/p0/p1.
                        if (path_t == "" || path_n == "")
                        {
                            if (path_m == "" || path_m.StartsWith("p1"))
                            {
                                if (path_t == "")
                                {
                                    path_t = clin_t;
                                    if (path_t.StartsWith("c"))
                                    {
                                        path_t = "p" + path_t.Substring(1);
                                    }
                                }

                                if (path_n == "")
                                {
                                    path_n = clin_n;
                                    if (path_n.StartsWith("c"))
                                    {
                                        path_n = "p" + path_n.Substring(1);
                                    }
                                }

                                // Pathologic M is borrowed unchanged, so it keeps the p1 prefix
                                // that the outer test required.
                                if (path_m == "")
                                {
                                    path_m = clin_m;
                                }
                            }
                        }
                    }

                    //
                    // if the path-m is p1, then
                    // we can assume that it was never assessed and fill in with pX
                    // the same cannot be said for the others for whatever reason. 
                    //
                    if (stageMode == 1 &&
                        path_m.StartsWith("p1"))
                    {
                        // For example, pathologic blank/p1/p1 becomes pX/p1/p1. A T or N that is
                        // already present is never replaced.
                        if (path_t == "" || path_n == "")
                        {
                            if (path_t == "")
                            {
                                path_t = "pX";
                            }
                            if (path_n == "")
                            {
                                path_n = "pX";
                            }
                        }
                    }
                    else if (stageMode == 0)
                    {
                        //
                        // if cM1 or pM1, then assume
                        // we never assessed T or N and stage by M
                        //
                        if (clin_m.StartsWith("c1") ||
                            clin_m.StartsWith("p1"))
                        {
                            // In the clinical pass, a c1 or p1 M fills only a blank T or N with
                            // cX. For example, blank/c0/c1 becomes cX/c0/c1.
                            if (clin_t == "" || clin_n == "")
                            {
                                if (clin_t == "")
                                {
                                    clin_t = "cX";
                                }
                                if (clin_n == "")
                                {
                                    clin_n = "cX";
                                }
                            }
                        }
                    }

                    //
                    // the storage values to look for in the tables
                    //

                    string t = "";
                    string n = "";
                    string m = "";

                    if (stageMode == 0)
                    {
                        t = clin_t;
                        n = clin_n;
                        m = clin_m;
                    }
                    else if (stageMode == 1)
                    {
                        t = path_t;
                        n = path_n;
                        m = path_m;
                    }

                    string t_value = "",
                         n_value = "",
                         m_value = "";
                    int t_index = 0,
                        n_index = 0,
                        m_index = 0;

                    // All three lookups run before any result is checked. An invalid code gives a
                    // pass-specific error and leaves its value empty, and that error is held until
                    // the stage table shows whether the element matters.
                    ErrorCode get_t = get_t_code(t, schemaNumber, tIndex, stageMode, out t_index, out t_value);
                    ErrorCode get_n = get_n_code(n, schemaNumber, nIndex, stageMode, out n_index, out n_value);
                    ErrorCode get_m = get_m_code(m, schemaNumber, mIndex, stageMode, out m_index, out m_value);

                    // N.B. these errors only occur if the master file is not as expected.
                    if (get_t == ErrorCode.CLINICAL_T_TABLE_NOT_FOUND ||
                        get_t == ErrorCode.PATHOLOGIC_T_TABLE_NOT_FOUND)
                    {
                        // A missing table is returned at once, checked in T, N, M order.
                        return get_t;
                    }

                    if (get_n == ErrorCode.CLINICAL_N_TABLE_NOT_FOUND ||
                        get_n == ErrorCode.PATHOLOGIC_N_TABLE_NOT_FOUND)
                    {
                        return get_n;
                    }

                    if (get_m == ErrorCode.CLINICAL_M_TABLE_NOT_FOUND ||
                        get_m == ErrorCode.PATHOLOGIC_M_TABLE_NOT_FOUND)
                    {
                        return get_m;
                    }

                    // now: get the table to hold stage or stagegroup lookups
                    TNMTable theStageTable = null;
                    ErrorCode get_stage = ErrorCode.OK;

                    //
                    // Thyroid schemas: an unknown age (999) gives stage 99;
                    // Papillary/Follicular selects its stage table by age.
                    //
                    if (theSchema.ID == "ThyroidPapFollic" ||
                        theSchema.ID == "ThyroidMedullary" ||
                        theSchema.ID == "ThyroidAnaplastic")
                    {
                        // An age that does not parse leaves 0 here, so only the exact value 999
                        // gives stage 99 without a table. For example, "999" sets this pass's
                        // derived stage to "99  " and returns OK.
                        int age = 0;
                        int.TryParse(dc.age, out age);

                        if (age == 999)
                        {
                            if (stageMode == 0)
                            {
                                dc.derived_clinical_stage = "99  ";
                            }
                            else
                            {
                                dc.derived_path_stage = "99  ";
                            }
                            return ErrorCode.OK;
                        }

                        bool stageUnknown = false;
                        if (theSchema.ID == "ThyroidPapFollic")
                        {
                            get_stage = get_thyroid_stage_table(ref dc, 
                                                                schemaNumber, 
                                                                stageMode, 
                                                                out theStageTable, 
                                                                ref stageUnknown);
                        } 
                        else
                        {
                            get_stage = get_stage_table(ref dc, 
                                                        schemaNumber, 
                                                        stageMode, 
                                                        out theStageTable);
                        }

                    } // end if (theSchema.ID == "ThyroidPapFollic" || "Medullary" || "Anap")
                    else
                    {
                        // *
                        // * This is the "normal" case, where we lookup in a table.
                        // *
                        get_stage = get_stage_table(ref dc, 
                                                    schemaNumber, 
                                                    stageMode, 
                                                    out theStageTable);
                    }

                    // A null table is treated like a not-found table. This also covers a
                    // SYSTEM_EXCEPTION from get_stage_table, which returns a null table.
                    if (get_stage == ErrorCode.DERIVED_STAGE_TABLE_NOT_FOUND ||
                        theStageTable == null)
                    {
                        return ErrorCode.DERIVED_STAGE_TABLE_NOT_FOUND;
                    }

                    // If a non-empty T, N, or M value is invalid and this element is used in
                    //   the staging lookup, the error is returned.
                    // If the column is not included in the lookup, ignore the error.
                    List<DataElement> tnmElementsInStageTable = new List<DataElement>();
                    // Every stage table column except the last is recorded as an element the stage
                    // lookup depends on.
                    for (int ii = 0; ii < theStageTable.Columns.Count - 1; ii++)
                    {
                        tnmElementsInStageTable.Add(theStageTable.Columns[ii].IndexVar);
                    }

                    // An invalid T stops the pass only if the stage table has a T column and the T
                    // value is not empty. A blank T goes on to the stage lookup, which may then
                    // report a missing element. N and M below follow the same rule.
                    if (get_t == ErrorCode.INVALID_CLINICAL_T ||
                        get_t == ErrorCode.INVALID_PATHOLOGIC_T)
                    {
                        if (tnmElementsInStageTable.Contains(DataElement.CLINICAL_T) ||
                            tnmElementsInStageTable.Contains(DataElement.PATHOLOGIC_T))
                        {
                            if (t != "")
                            {
                                return get_t;
                            }
                        }
                    }

                    if (get_n == ErrorCode.INVALID_CLINICAL_N ||
                        get_n == ErrorCode.INVALID_PATHOLOGIC_N)
                    {
                        if (tnmElementsInStageTable.Contains(DataElement.CLINICAL_N) ||
                            tnmElementsInStageTable.Contains(DataElement.PATHOLOGIC_N))
                        {
                            if (n != "")
                            {
                                return get_n;
                            }
                        }
                    }

                    if (get_m == ErrorCode.INVALID_CLINICAL_M ||
                        get_m == ErrorCode.INVALID_PATHOLOGIC_M)
                    {
                        if (tnmElementsInStageTable.Contains(DataElement.CLINICAL_M) ||
                            tnmElementsInStageTable.Contains(DataElement.PATHOLOGIC_M))
                        {
                            if (m != "")
                            {
                                return get_m;
                            }
                        }
                    }

                    // Only the first c or p is dropped, so the stage table is searched with bare
                    // values. For example, c2a becomes 2a and p1 becomes 1, while a value with no
                    // such prefix is passed as is.
                    string tv = t_value, nv = n_value, mv = m_value;

                    if (tv.StartsWith("c") ||
                        tv.StartsWith("p"))
                    {
                        tv = tv.Substring(1);
                    }

                    if (nv.StartsWith("c") ||
                        nv.StartsWith("p"))
                    {
                        nv = nv.Substring(1);
                    }

                    if (mv.StartsWith("c") ||
                        mv.StartsWith("p"))
                    {
                        mv = mv.Substring(1);
                    }

                    string stage_value = "";

                    ErrorCode err = get_stage_group_value(ref dc,
                                                          schemaNumber,
                                                          ref theStageTable,
                                                          stageMode,
                                                          tv,
                                                          nv,
                                                          mv,
                                                          out stage_value);

                    // Padding runs whatever the lookup returned. On success the stage is widened
                    // to four characters; on failure the four blanks set by CalculateStage stay as
                    // they are.
                    if (stageMode == 0)
                    {
                        dc.derived_clinical_stage = dc.derived_clinical_stage.PadRight(4);
                    }
                    else if (stageMode == 1)
                    {
                        dc.derived_path_stage = dc.derived_path_stage.PadRight(4);
                    }

                    return err;
                }  // end else
            }  // end try
            catch (Exception ex)
            {
                using (StreamWriter writer = new StreamWriter(logPath, true))
                {
                    DateTime dt = DateTime.Now;
                    String output = String.Format("{0} - {1}: {2}", dt.ToString(), "Exception occurred in CalculateSingleStage()", ex.Message);
                    writer.WriteLine(output);
                }

                return ErrorCode.SYSTEM_EXCEPTION;
            }
        }

        //-------------------------------------------------------
        private ErrorCode get_t_code(string t_storage_value,
                                     int schemaIndex,
                                     int tableIndex,
                                     int stageMode,
                                     out int t_index,
                                     out string t_value)
        {
            // Outputs start empty, so callers see an empty value and index 0 whenever the table is
            // missing or the code is not found.
            t_index = 0;
            t_value = "";

            TNMSchema theSchema = masterSchemaList[schemaIndex];

            // This triggers only when a schema has too few tables. Position 0 reports the clinical
            // T table as missing, and any other position reports the pathologic T table.
            if (tableIndex >= theSchema.Tables.Count)
            {
                if (tableIndex == 0)
                {
                    return ErrorCode.CLINICAL_T_TABLE_NOT_FOUND;
                }
                else
                {
                    return ErrorCode.PATHOLOGIC_T_TABLE_NOT_FOUND;
                }
            }

            TNMTable theTable = theSchema.Tables[tableIndex];
            // A negative result means the storage code is absent. t_value receives whatever Lookup
            // writes, and CalculateSingleStage later strips its c/p prefix.
            t_index = theTable.Lookup(t_storage_value, ref t_value);

            if (t_index < 0)
            {
                if (stageMode == 0)
                {
                    return ErrorCode.INVALID_CLINICAL_T;
                }
                else
                {
                    return ErrorCode.INVALID_PATHOLOGIC_T;
                }
            }

            return ErrorCode.OK;
        }

        //-------------------------------------------------------
        private ErrorCode get_n_code(string n_storage_value,
                                     int schemaIndex,
                                     int tableIndex,
                                     int stageMode,
                                     out int n_index,
                                     out string n_value)
        {
            n_index = 0;
            n_value = "";

            TNMSchema theSchema = masterSchemaList[schemaIndex];

            // Position 2 reports the clinical N table as missing; any other out-of-range position,
            // normally 3, reports the pathologic N table.
            if (tableIndex >= theSchema.Tables.Count)
            {
                if (tableIndex == 2)
                {
                    return ErrorCode.CLINICAL_N_TABLE_NOT_FOUND;
                }
                else
                {
                    return ErrorCode.PATHOLOGIC_N_TABLE_NOT_FOUND;
                }
            }

            TNMTable theTable = theSchema.Tables[tableIndex];
            n_index = theTable.Lookup(n_storage_value, ref n_value);

            if (n_index < 0)
            {
                if (stageMode == 0)
                {
                    return ErrorCode.INVALID_CLINICAL_N;
                }
                else
                {
                    return ErrorCode.INVALID_PATHOLOGIC_N;
                }
            }

            return ErrorCode.OK;
        }

        //-------------------------------------------------------
        private ErrorCode get_m_code(string m_storage_value,
                                     int schemaIndex,
                                     int tableIndex,
                                     int stageMode,
                                     out int m_index,
                                     out string m_value)
        {
            m_index = 0;
            m_value = "";

            TNMSchema theSchema = masterSchemaList[schemaIndex];

            // Position 4 reports the clinical M table as missing; any other out-of-range position,
            // normally 5, reports the pathologic M table.
            if (tableIndex >= theSchema.Tables.Count)
            {
                if (tableIndex == 4)
                {
                    return ErrorCode.CLINICAL_M_TABLE_NOT_FOUND;
                }
                else
                {
                    return ErrorCode.PATHOLOGIC_M_TABLE_NOT_FOUND;
                }
            }

            TNMTable theTable = theSchema.Tables[tableIndex];
            m_index = theTable.Lookup(m_storage_value, ref m_value);

            if (m_index < 0)
            {
                if (stageMode == 0)
                {
                    return ErrorCode.INVALID_CLINICAL_M;
                }
                else
                {
                    return ErrorCode.INVALID_PATHOLOGIC_M;
                }
            }

            return ErrorCode.OK;
        }

        //-------------------------------------------------------
        private ErrorCode get_stage_table(ref Datacard dc,
                                          int schemaIndex,
                                          int stagingMode,
                                          out TNMTable stageTable)
        {
            try
            {
                TNMSchema theSchema = masterSchemaList[schemaIndex];

                // The derived clinical stage role is the default. stagingMode 1 selects the
                // pathologic role, and any other value stays clinical.
                TNMTableRole role = TNMTableRole.DERIVED_CLINICAL_STAGE;
                if (stagingMode == 1)
                {
                    role = TNMTableRole.DERIVED_PATHOLOGIC_STAGE;
                }

                stageTable = null;

                // Bone has separate stage tables told apart by Subtitle. Histology 9260 or 9364
                // selects the Ewing table and every other histology the Not Ewing one. The
                // histology is compared untrimmed, so it must be exactly four characters to match.
                if (theSchema.ID == "Bone")
                {
                    string ewingOrNotEwing = "";
                    if (dc.histology == "9260" || dc.histology == "9364")
                    {
                        ewingOrNotEwing = "Ewing";
                    }
                    else
                    {
                        ewingOrNotEwing = "Not Ewing";
                    }

                    for (int t = 0; t < theSchema.Tables.Count; t++)
                    {
                        TNMTable theTable = theSchema.Tables[t];
                        if (theTable.Role == role && theTable.Subtitle == ewingOrNotEwing)
                        {
                            stageTable = theTable;
                            return ErrorCode.OK;
                        }
                    }

                    return ErrorCode.DERIVED_STAGE_TABLE_NOT_FOUND;
                }

                // For other schemas the first table with the role wins, so a schema with several
                // derived tables of one role always uses the earliest one.
                for (int t = 0; t < theSchema.Tables.Count; t++)
                {
                    if (theSchema.Tables[t].Role == role)
                    {
                        stageTable = theSchema.Tables[t];
                        return ErrorCode.OK;
                    }
                }

                return ErrorCode.DERIVED_STAGE_TABLE_NOT_FOUND;
            }
            catch (Exception ex)
            {
                stageTable = null;

                using (StreamWriter writer = new StreamWriter(logPath, true))
                {
                    DateTime dt = DateTime.Now;
                    String output = String.Format("{0} - {1}: {2}", dt.ToString(), "Exception occurred in get_stage_table()", ex.Message);
                    writer.WriteLine(output);
                }

                return ErrorCode.SYSTEM_EXCEPTION;
            }
        }

        /// <summary>
        /// Picks the derived stage table for thyroid schemas by SubRole. For ThyroidPapFollic, a
        /// parsed age below 45 selects the LT45 table and an age of 45 or more selects the GE45
        /// table, each with a clinical or pathologic variant. For example, age "062" in the
        /// pathologic pass selects Derived_Path_PapFollic_GE45. Age 999 sets stageUnknown, and both
        /// 999 and an unparsable age return DERIVED_STAGE_TABLE_NOT_FOUND.
        /// </summary>
        private ErrorCode get_thyroid_stage_table(ref Datacard dc, 
                                                  int schemaIndex, 
                                                  int stagingMode, 
                                                  out TNMTable stageTable, 
                                                  ref bool stageUnknown)
        {
            TNMSchema theSchema = masterSchemaList[schemaIndex];

            TNMTableRole role = TNMTableRole.DERIVED_CLINICAL_STAGE;
            if (stagingMode == 1)
            {
                role = TNMTableRole.DERIVED_PATHOLOGIC_STAGE;
            }

            string subRole = "";
            stageTable = null;

            if (theSchema.ID == "ThyroidPapFollic")
            {
                int age = 0;    
                // int.TryParse accepts surrounding white space and a sign, so a padded age such as
                // " 45" parses, and a negative number counts as below 45.
                if (int.TryParse(dc.age, out age))
                {
                    if (age < 45)
                    {
                        subRole = "PapFollic_LT45";
                    }
                    else if (age >= 45 && age != 999)
                    {
                        subRole = "PapFollic_GE45";
                    }
                    else
                    {
                        stageUnknown = true;
                        return ErrorCode.DERIVED_STAGE_TABLE_NOT_FOUND;
                    }
                }
                else
                {
                    return ErrorCode.DERIVED_STAGE_TABLE_NOT_FOUND;
                }
            }

            // An empty sub-role is left for non-PapFollic schemas, so only a table with an empty
            // SubRole could match.
            string tableSubRole = "";

            if (subRole == "PapFollic_LT45")
            {
                if (role == TNMTableRole.DERIVED_CLINICAL_STAGE)
                {
                    tableSubRole = "Derived_Clin_PapFollic_LT45";
                }
                else
                {
                    tableSubRole = "Derived_Path_PapFollic_LT45";
                }
            }
            else if (subRole == "PapFollic_GE45")
            {
                if (role == TNMTableRole.DERIVED_CLINICAL_STAGE)
                {
                    tableSubRole = "Derived_Clin_PapFollic_GE45";
                }
                else
                {
                    tableSubRole = "Derived_Path_PapFollic_GE45";
                }
            }

            // The first table whose SubRole matches is used, and its Role is not checked, so the
            // SubRole name alone carries the clinical or pathologic choice.
            foreach (TNMTable theTable in theSchema.Tables)
            {
                if (theTable.SubRole == tableSubRole)
                {
                    stageTable = theTable;
                    return ErrorCode.OK;
                }
            }

            return ErrorCode.DERIVED_STAGE_TABLE_NOT_FOUND;
        }

        //-------------------------------------------------------
        private ErrorCode get_stage_group_value(ref Datacard dc,
                                                int schemaIndex,
                                                ref TNMTable stageTable,
                                                int stageMode,
                                                string t_value,
                                                string n_value,
                                                string m_value,
                                                out string stage_value)
        {
            // Builds one key for each stage table column, in column order, from the T, N and M
            // values, the site-specific factors, case fields or computed intermediate values. It
            // then looks the whole list up in the stage table and writes the result to this pass's
            // derived stage field only on success.
            TNMSchema theSchema = masterSchemaList[schemaIndex];

            List<string> lookupKeys = new List<string>();
            ErrorCode retVal = ErrorCode.OK;
            stage_value = "";

            // A column whose element falls in none of the ranges tested below adds no key, so the
            // key list can be shorter than the column list.
            foreach (TNMTableColumn col in stageTable.Columns)
            {
                DataElement index = col.IndexVar;

                if (index == DataElement.CLINICAL_T ||
                    index == DataElement.PATHOLOGIC_T)
                {
                    // T, N and M arrive already stripped of their c/p prefix. They may be empty
                    // when the code was invalid but the stage table had no column for it.
                    lookupKeys.Add(t_value);
                }
                else if (index == DataElement.CLINICAL_N ||
                    index == DataElement.PATHOLOGIC_N)
                {
                    lookupKeys.Add(n_value);
                }
                else if (index == DataElement.CLINICAL_M ||
                    index == DataElement.PATHOLOGIC_M)
                {
                    lookupKeys.Add(m_value);
                }
                else if (index >= DataElement.SSF1 && index <= DataElement.SSF25)
                {
                    // A site-specific factor is passed only if its own schema table accepts it;
                    // otherwise an empty key is added, which turns a failed lookup into
                    // STAGING_ELEMENT_MISSING. If the schema has no table for that factor, no key
                    // is added at all.
                    TNMTableRole theRole = GlobalData.DataElementToTableRole(index);
                    TNMTable ssfTable = theSchema.GetTableByRole(theRole);

                    if (ssfTable != null)
                    {
                        string ignoredValue = "";

                        string valueToLookup = dc.GetDatacardValue(index);

                        if (ssfTable.Lookup(valueToLookup, ref ignoredValue) >= 0)
                        {
                            lookupKeys.Add(valueToLookup);
                        }
                        else
                        {
                            lookupKeys.Add("");
                        }

                        // Prostate special case: use the higher valid value of SSF8 and SSF10 for SSF10
                        if (theSchema.ID == "Prostate" &&
                            stageMode == 1 &&
                            index == DataElement.SSF10)
                        {
                            // For prostate pathologic staging, when SSF8 and SSF10 are both
                            // between 002 and 010, the larger replaces the SSF10 key. For example,
                            // SSF8 007 and SSF10 006 give key 007, while SSF8 005 and SSF10 008
                            // keep 008. This runs after the SSF10 table check, so it can also
                            // replace an empty key.
                            List<string> validSsfs = new List<string>() { "002", "003", "004", "005", "006", "007", "008", "009", "010" };
                            string gleasonSsf8 = dc.GetDatacardValue(DataElement.SSF8);
                            string gleasonSsf10 = dc.GetDatacardValue(DataElement.SSF10);

                            if (validSsfs.Contains(gleasonSsf8) &&
                                validSsfs.Contains(gleasonSsf10))
                            {
                                int scoreSsf8 = 0, scoreSsf10 = 0;
                                if (int.TryParse(gleasonSsf8, out scoreSsf8) &&
                                    int.TryParse(gleasonSsf10, out scoreSsf10))
                                {
                                    if (scoreSsf8 > scoreSsf10)
                                    {
                                        lookupKeys[lookupKeys.Count - 1] = gleasonSsf8;
                                    }
                                }
                            }
                        }
                    }

                } // end of SSF columns
                else if (index >= DataElement.PRIMARY_SITE && index <= DataElement.SEX)
                {
                    // just pass these in.
                    String storageValue = "";

                    // These case fields are passed raw and untrimmed. An element in this range
                    // that has no case here adds an empty key.
                    switch (index)
                    {
                        case DataElement.PRIMARY_SITE:
                            storageValue = dc.site;
                            break;
                        case DataElement.HIST_ICD_O_3:
                            storageValue = dc.histology;
                            break;
                        case DataElement.YEAR_OF_DIAGNOSIS:
                            storageValue = dc.diagnosis_year;
                            break;
                        case DataElement.BEHAV:
                            storageValue = dc.behavior;
                            break;
                        case DataElement.GRADE:
                            storageValue = dc.grade;
                            break;
                        case DataElement.AGE:
                            storageValue = dc.age;
                            break;
                        case DataElement.SEX:
                            storageValue = dc.sex;
                            break;
                    }

                    lookupKeys.Add(storageValue);
                }
                else if (index >= DataElement.TUMORSIZE)
                {
                    //
                    //  Third Tier, a subschema
                    //
                    if (theSchema.ID == "Testis" &&
                        stageMode == 0 &&
                        index == DataElement.S_VALUE)
                    {
                        // The clinical testis pass always uses SX for the S value instead of
                        // computing it.
                        lookupKeys.Add("SX");
                    }
                    else
                    {
                        string newColumnValue = "";
                        List<string> listToLookup = new List<string>();

                        TNMTableRole schemaTableRole = TNMTableRole.NONE;
                        // The intermediate value comes from the SSF or EXTRA table the constructor
                        // recorded for this element. For Simple and StageD tables, every
                        // non-description column except the last is read from the Datacard in
                        // order and looked up. For other lookup types the list stays empty.
                        if (theSchema.IntermediateVarMap.TryGetValue(index, out schemaTableRole))
                        {
                            TNMTable schemaTable = theSchema.GetTableByRole(schemaTableRole);
                            if (schemaTable.LookupType == TableLookupType.Simple ||
                                schemaTable.LookupType == TableLookupType.StageD)
                            {
                                for (int k = 0; k < schemaTable.NumColumns() - 1; k++)
                                {
                                    if (!schemaTable.Columns[k].IsDescription)
                                    {
                                        string val = dc.GetDatacardValue(schemaTable.Columns[k].IndexVar);
                                        listToLookup.Add(val);
                                    }
                                }
                            }

                            schemaTable.Lookup(listToLookup, ref newColumnValue);
                        }

                        // An element with no recorded table leaves newColumnValue empty, and that
                        // empty key can later turn a failed lookup into STAGING_ELEMENT_MISSING.
                        lookupKeys.Add(newColumnValue);

                    } // end else
                } // end else if (index >= DataElement.TUMORSIZE)
            }

            string result = "";
            // A result of ERROR takes precedence over the row count. A missing row is then
            // reported as STAGING_ELEMENT_MISSING if any key is empty, and as
            // STAGE_GROUP_NOT_FOUND otherwise.
            int count = stageTable.Lookup(lookupKeys, ref result);

            if (result == "ERROR")
            {
                retVal = ErrorCode.STAGE_GROUP_IS_ERROR;
            }
            else if (count < 0)
            {
                retVal = ErrorCode.STAGE_GROUP_NOT_FOUND;

                foreach (string element in lookupKeys)
                {
                    if (element == "")
                    {
                        retVal = ErrorCode.STAGING_ELEMENT_MISSING;
                        break;
                    }
                }
            }

            // Only a successful lookup writes the stage, so the field keeps its earlier value on
            // every error.
            if (retVal == ErrorCode.OK)
            {
                if (stageMode == 0)
                {
                    dc.derived_clinical_stage = result;
                }
                else
                {
                    dc.derived_path_stage = result;
                }
            }

            return retVal;
        }
        #endregion

        #region InitializeSchemaMap
        //-----------------------------------------------

        /// <summary>
        /// Initializes the schema map by evaluating which schemas apply to combinations of site and 
        /// histology codes
        /// </summary>
        private void InitializeSchemaMap()
        {
            // For each known histology, lists the IDs of the schemas whose definitions include
            // both that histology and each known site. Histologies whose lists all match are then
            // merged into one HistSiteSchemaMap. For example, two histologies that both map only
            // one site to the same single schema share one entry.
            foreach (string histCode in GlobalData.histList)
            {
                Dictionary<string, List<string>> thisHist = new Dictionary<string, List<string>>();
                foreach (string siteCode in GlobalData.siteList)
                {
                    // Every site gets an entry, even an empty list, so all maps built here have
                    // the same keys in the same order; the positional comparison below relies on
                    // this.
                    thisHist.Add(siteCode, new List<string>());
                }

                foreach (TNMSchema schema in masterSchemaList)
                {
                    foreach (SiteHistGrouping grouping in schema.Definition)
                    {
                        if (grouping.histologyCodes.Contains(histCode))
                        {
                            foreach (string siteCode in grouping.siteCodes)
                            {
                                // A site code missing from GlobalData.siteList throws here, and
                                // the constructor's handler logs it and stops the build.
                                // Duplicates are skipped, so each schema appears once per site, in
                                // schema-list order.
                                if (!thisHist[siteCode].Contains(schema.ID))
                                {
                                    thisHist[siteCode].Add(schema.ID);
                                }
                            }
                        }
                    }
                }

                bool found = true;
                foreach (HistSiteSchemaMap map in masterMap)
                {
                    found = true;
                    // Lists are compared by position with ElementAt. This matches sites only
                    // because both dictionaries were filled from the same site list in the same
                    // order, and schema IDs must also appear in the same order.
                    for (int i = 0; i < thisHist.Count; i++)
                    {
                        List<string> siteSchemaList = thisHist.Values.ElementAt(i);
                        List<string> mapSchemaList = map.siteSchemaMap.Values.ElementAt(i);

                        if (siteSchemaList.Count != mapSchemaList.Count)
                        {
                            found = false;
                            break;
                        }

                        for (int k = 0; k < siteSchemaList.Count; k++)
                        {
                            if (siteSchemaList[k] != mapSchemaList[k])
                            {
                                found = false;
                                break;
                            }
                        }
                    }
                    if (found)
                    {
                        map.histologyCodes.Add(histCode);
                        break;
                    }
                }

                // With an empty masterMap the loop never runs and found stays true, so the count
                // test is what creates the first entry.
                if (!found || masterMap.Count == 0)
                {
                    HistSiteSchemaMap hsMap = new HistSiteSchemaMap();
                    hsMap.histologyCodes = new List<string>();
                    hsMap.histologyCodes.Add(histCode);
                    hsMap.siteSchemaMap = thisHist;

                    masterMap.Add(hsMap);
                }
            }

            foreach (HistSiteSchemaMap map in masterMap)
            {
                GlobalData.FormatHistCodes(new SiteHistGrouping() { histologyCodes = map.histologyCodes });
            }
        }

        #endregion

        #region GetSchemaNumber and GetSchemaName

        //--------------------------------
        private int GetSchemaNumber(string schemaID)
        {
            // Returns the index of the first schema with exactly this ID, compared
            // case-sensitively, or -1 when no schema has it.
            for (int i = 0; i < masterSchemaList.Count; i++)
            {
                if (masterSchemaList[i].ID == schemaID)
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// Returns the index of the schema in the schema list that the Datacard matches, 
        /// based on the site, histology and schema discriminator values in the Datacard.
        /// </summary>
        /// <param name="dc">The Datacard containing the data to use to select the schema</param>
        /// <param name="schemaNumber">The returned index of the schema in the master schema list</param>
        /// <param name="requiredElement">The data element needed to select the schema, 
        /// or NONE if no discriminator is required</param>
        /// <returns>Returns an error code indicating whether the schema number was found properly</returns>
        public ErrorCode GetSchemaNumber(ref Datacard dc, ref int schemaNumber, ref DataElement requiredElement)
        {
            try
            {
                // get site, hist, and all possible discriminators from datacard
                string dcSite = dc.site.Trim();
                // Histology is only trimmed, while site is also lowercased, so a site such as
                // "C619" becomes "619" after the prefix check below.
                string dcHist = dc.histology.Trim();
                dcSite = dcSite.ToLower();

                ///////////////////////////////////////////////////////////
                //
                // the site must start with 'c' and the rest must be a known site code
                //
                if (!dcSite.StartsWith("c"))
                {
                    return ErrorCode.SITE_NOT_VALID;
                }
                // TrimStart removes every leading c, not just one.
                dcSite = dcSite.TrimStart('c');
                if (!GlobalData.siteList.Contains(dcSite))
                {
                    return ErrorCode.SITE_NOT_VALID;
                }

                if (!GlobalData.histList.Contains(dcHist))
                {
                    return ErrorCode.HISTOLOGY_NOT_VALID;
                }

                string discriminator = "";
                List<string> candidateSchemas = new List<string>();
                DataElement requiredSchemaDiscriminatorElement = DataElement.NONE;
                // Starts as not applicable, which is also the result when no map entry lists the
                // histology.
                ErrorCode retVal = ErrorCode.SCHEMA_NOT_APPLICABLE;

                requiredElement = DataElement.NONE;

                foreach (HistSiteSchemaMap theMap in masterMap)
                {
                    // Only the first map entry containing the histology is used. Every path inside
                    // it returns, so later entries are never examined.
                    if (theMap.histologyCodes.Contains(dcHist))
                    {
                        if (!theMap.siteSchemaMap.TryGetValue(dcSite, out candidateSchemas))
                        {
                            return ErrorCode.SCHEMA_NOT_APPLICABLE;
                        }
                        else
                        {
                            if (candidateSchemas.Count == 0)
                            {
                                return ErrorCode.SCHEMA_NOT_APPLICABLE;
                            }

                            // Candidate schemas are tried in list order. The first grouping that
                            // matches, accepts the discriminator and is applicable returns OK.
                            foreach (String schemaID in candidateSchemas)
                            {
                                if (schemaID != "")
                                {
                                    // An ID with no loaded schema gives -1 here; the indexer then
                                    // throws, and the call ends in SYSTEM_EXCEPTION.
                                    int schemaIndex = GetSchemaNumber(schemaID);
                                    TNMSchema theSchema = masterSchemaList[schemaIndex];

                                    if (theSchema.requiredDataElementsForSchemaSelection.Count == 0)
                                    {
                                        requiredSchemaDiscriminatorElement = DataElement.NONE;
                                        discriminator = "";
                                    }
                                    else
                                    {
                                        // Only the first required element is used, and only SSF25,
                                        // sex, SSF10 and grade supply a discriminator value.
                                        DataElement thisDE = theSchema.requiredDataElementsForSchemaSelection[0];

                                        if (thisDE == DataElement.SSF25)
                                        {
                                            requiredSchemaDiscriminatorElement = DataElement.SSF25;
                                            discriminator = dc.ssf25;
                                        }
                                        else if (thisDE == DataElement.SEX)
                                        {
                                            requiredSchemaDiscriminatorElement = DataElement.SEX;
                                            discriminator = dc.sex;
                                        }
                                        else if (thisDE == DataElement.SSF10)
                                        {
                                            requiredSchemaDiscriminatorElement = DataElement.SSF10;
                                            discriminator = dc.ssf10;
                                        }
                                        else if (thisDE == DataElement.GRADE)
                                        {
                                            requiredSchemaDiscriminatorElement = DataElement.GRADE;
                                            discriminator = dc.grade;
                                        }
                                    }

                                    // Trimming makes a blank field the empty string, which matches
                                    // only a grouping that lists an empty discriminator.
                                    discriminator = discriminator.Trim();

                                    foreach (SiteHistGrouping grouping in theSchema.Definition)
                                    {
                                        // schemaNumber is set for every grouping visited, so a
                                        // non-OK return can leave it holding the last schema
                                        // examined.
                                        schemaNumber = schemaIndex;

                                        if (grouping.siteCodes.Contains(dcSite) &&
                                            grouping.histologyCodes.Contains(dcHist))
                                        {
                                            if (grouping.discriminators.Count > 0)
                                            {
                                                // requiredElement is reported whenever a matching
                                                // grouping uses discriminators, even when the case
                                                // then matches.
                                                requiredElement = requiredSchemaDiscriminatorElement;
                                            }

                                            if (grouping.discriminators.Count == 0 ||
                                                grouping.discriminators.Contains(discriminator))
                                            {
                                                // A not-applicable grouping records
                                                // SCHEMA_NOT_APPLICABLE, replacing any earlier
                                                // SCHEMA_DISCRIMINATOR_REQUIRED, and the search
                                                // moves on to later groupings and candidates.
                                                if (grouping.notApplicable)
                                                {
                                                    // For the papillary/follicular and medullary thyroid schemas,
                                                    // discriminator values 5 through 8 return 
                                                    // SCHEMA_DISCRIMINATOR_REQUIRED instead of SCHEMA_NOT_APPLICABLE.
                                                    if (theSchema.ID == "ThyroidPapFollic" || 
                                                        theSchema.ID == "ThyroidMedullary")
                                                    {
                                                        if (discriminator == "5" || 
                                                            discriminator == "6" || 
                                                            discriminator == "7" || 
                                                            discriminator == "8")
                                                        {
                                                            return ErrorCode.SCHEMA_DISCRIMINATOR_REQUIRED;
                                                        }
                                                    }

                                                    retVal = ErrorCode.SCHEMA_NOT_APPLICABLE;         
                                                    continue;
                                                }
                                                else
                                                {
                                                    schemaNumber = schemaIndex;
                                                    return ErrorCode.OK;
                                                }
                                            }
                                            else
                                            {
                                                // The discriminator is not in this grouping's list.
                                                // The search continues, and this code is returned
                                                // unless a later grouping matches or is not
                                                // applicable.
                                                retVal = ErrorCode.SCHEMA_DISCRIMINATOR_REQUIRED;
                                            }

                                        } // end if (grouping.siteCodes.Contains(dcSite) && 
                                        //    grouping.histologyCodes.Contains(dcHist))
                                    } // end foreach (SiteHistGrouping grouping in theSchema.Definition)
                                } // end if not empty array
                            } // outer foreach (String schemaID in candidateSchemas)

                            if (retVal == ErrorCode.SCHEMA_DISCRIMINATOR_REQUIRED)
                            {
                                return ErrorCode.SCHEMA_DISCRIMINATOR_REQUIRED;
                            }
                            else
                            {
                                return retVal;
                            }
                        } // end else
                    } // end if (theMap.histologyCodes.Contains(dcHist))
                } // end foreach (HistSiteSchemaMap theMap in masterMap)
                
                return retVal;

            }
            catch (Exception ex)
            {
                using (StreamWriter writer = new StreamWriter(logPath, true))
                {
                    DateTime dt = DateTime.Now;
                    String output = String.Format("{0} - {1}: {2}", dt.ToString(), "Exception occurred in GetSchemaNumber()", ex.Message);
                    writer.WriteLine(output);
                }

                return ErrorCode.SYSTEM_EXCEPTION;
            }
        }

        /// <summary>
        /// Returns the name of the schema in the schema list at a given index.
        /// </summary>
        /// <param name="schemaNumber">The index of the schema for which to return the name.</param>
        /// <param name="schemaName">The name of the schema to be returned.</param>
        /// <returns>Returns an error code indicating whether the schema name was retrieved successfully.</returns>
        public ErrorCode GetSchemaName(int schemaNumber, ref string schemaName)
        {
            ErrorCode retVal = ErrorCode.OK;
            // Returns the schema's Title, not its ID. schemaName is left unchanged when the index
            // is out of range.
            if (schemaNumber < 0 || schemaNumber >= masterSchemaList.Count)
            {
                return ErrorCode.SCHEMA_INDEX_OUT_OF_BOUNDS;
            }

            schemaName = masterSchemaList[schemaNumber].Title;

            return retVal;
        }

        /// <summary>
        /// Returns the index of the schema in the schema list based on the value of a SchemaIdentifier
        /// enum value.
        /// </summary>
        /// <param name="id">An enumerated value from the SchemaIdentifier enum indicating the schema 
        /// whose index should be retrieved</param>
        /// <returns>Returns the index of the schema in the schema list</returns>
        public int GetSchemaNumberBySchemaIdentifier(SchemaIdentifier id)
        {
            // The enum member name must equal a schema ID exactly; otherwise -1 is returned
            // instead of an error code.
            String schemaID = id.ToString();
            return GetSchemaNumber(schemaID);
        }

        ///<summary>
        /// Gets the number of schemas, both real and pseudo, in the list.
        ///</summary>
        ///<returns>The number of schemas, both real and pseudo, in the list</returns>
        public int GetNumberOfSchemas()
        {
            // This count bounds every schemaNumber that the methods below accept.
            return masterSchemaList.Count;
        }

        /// <summary>
        /// Gets a schema from the list of schemas
        /// </summary>
        /// <param name="schemaNumber">The index of the schema in the master schema list</param>
        /// <param name="schema">The schema to be returned</param>
        /// <returns>Returns an error code indicating whether the schema was retrieved successfully.</returns>
        public ErrorCode GetSchema(int schemaNumber, ref TNMSchema schema)
        {
            ErrorCode retVal = ErrorCode.OK;

            if (schemaNumber < 0 || schemaNumber >= masterSchemaList.Count)
            {
                return ErrorCode.SCHEMA_INDEX_OUT_OF_BOUNDS;
            }

            // return a deep copy of the schema, not a reference
            schema = new TNMSchema(masterSchemaList[schemaNumber]);
            return retVal;
        }

        /// <summary>
        /// Gets a schema from the schema list using the SchemaIdentifier enum
        /// </summary>
        /// <param name="id">An enumerated value from the SchemaIdentifier enum indicating the schema 
        /// to be retrieved from the schema list</param>
        /// <param name="schema">The schema to be returned</param>
        /// <returns>Returns an error code indicating whether the schema was retrieved successfully.</returns>
        public ErrorCode GetSchemaBySchemaIdentifier(SchemaIdentifier id, ref TNMSchema schema)
        {
            String schemaID = id.ToString();

            // The first schema with a matching ID is copied. An unknown identifier returns
            // SCHEMA_INDEX_OUT_OF_BOUNDS and leaves schema unchanged.
            foreach (TNMSchema aSchema in masterSchemaList)
            {
                if (aSchema.ID == schemaID)
                {
                    // don't return a reference, return a deep copy.
                    schema = new TNMSchema(aSchema);
                    return ErrorCode.OK;
                } // end if (aSchema.ID == schemaID)
            } // end foreach (TNMSchema aSchema in masterSchemaList)

            return ErrorCode.SCHEMA_INDEX_OUT_OF_BOUNDS;
        }

        /// <summary>
        /// Gets a list of all required data elements for the schema at a given index
        /// </summary>
        /// <param name="schemaNumber">The index of the schema for which the required data elements should be retrieved</param>
        /// <returns>Returns a list of TableInfo structures with information about required data elements 
        /// for the indicated schema</returns>
        public List<TableInfo> GetRequiredDataItems(int schemaNumber)
        {
            List<TableInfo> retList = new List<TableInfo>();

            // An out-of-range index gives an empty list rather than an error, so callers cannot
            // tell it apart from a schema with no required items.
            if (schemaNumber < 0 || schemaNumber >= masterSchemaList.Count)
            {
                return retList;
            }

            retList = masterSchemaList[schemaNumber].RequiredDataItems();

            return retList;
        }

        #endregion

        #region GetNumberOfTables, GetTable, and GetTableByRole

        //---------------------------------
        /// <summary>
        /// Gets the total number of data tables associated with the indicated schema.
        /// </summary>
        /// <param name="schemaNumber">The index of the schema for which to return the number of tables.</param>
        /// <param name="numTables">The number of data tables associated with the indicated schema.</param>
        /// <returns>Returns an error code indicating whether the number of tables were retrieved successfully.</returns>
        public ErrorCode GetNumberOfTables(int schemaNumber, ref int numTables)
        {
            ErrorCode retVal = ErrorCode.OK;

            if (schemaNumber < 0 || schemaNumber >= masterSchemaList.Count)
            {
                return ErrorCode.SCHEMA_INDEX_OUT_OF_BOUNDS;
            }

            numTables = masterSchemaList[schemaNumber].Tables.Count;

            return retVal;
        }

        /// <summary>
        /// Gets a data table based on the index of its associated schema and its own index in that schema.
        /// </summary>
        /// <param name="schemaNumber">The index of the schema for which to retrieve the table.</param>
        /// <param name="tableNumber">The index of the data table to retrieve in the indicated schema.</param>
        /// <param name="table">The returned data table.</param>
        /// <returns>Returns an error code indicating whether the data table was retrieved successfully.</returns>
        public ErrorCode GetTable(int schemaNumber, int tableNumber, ref TNMTable table)
        {
            ErrorCode retVal = ErrorCode.OK;

            if (schemaNumber < 0 ||
                schemaNumber >= masterSchemaList.Count)
            {
                return ErrorCode.SCHEMA_INDEX_OUT_OF_BOUNDS;
            }

            TNMSchema schema = masterSchemaList[schemaNumber];

            if (tableNumber < 0 ||
                tableNumber >= schema.Tables.Count)
            {
                return ErrorCode.TABLE_INDEX_OUT_OF_BOUNDS;
            }
            
            // The returned table is a new TNMTable built from the stored one, so callers work on
            // their own object rather than on the schema's.
            table = new TNMTable(schema.Tables[tableNumber]);
            return retVal;
        }

        /// <summary>
        /// Gets a data table based on the index of its associated schema and a data element located within 
        /// that data table.
        /// </summary>
        /// <param name="schemaNumber">The index of the schema for which to retrieve the table.</param>
        /// <param name="dataElement">A data element enum representing a data item contained in the data 
        /// table to be retrieved.</param>
        /// <param name="table">The returned data table.</param>
        /// <returns>Returns an error code indicating whether the data table was retrieved successfully.</returns>
        public ErrorCode GetTableByDataElement(int schemaNumber, DataElement dataElement, ref TNMTable table)
        {
            if (schemaNumber < 0 || schemaNumber >= masterSchemaList.Count)
            {
                return ErrorCode.SCHEMA_INDEX_OUT_OF_BOUNDS;
            }

            TNMSchema schema = masterSchemaList[schemaNumber];
            // The element is mapped to a table role and the first table with that role is copied.
            // When none matches, table is set to null.
            TNMTableRole role = DataElementToTableRole(dataElement);

            foreach (TNMTable theTable in schema.Tables)
            {
                if (theTable.Role == role)
                {
                    table = new TNMTable(theTable);
                    return ErrorCode.OK;
                }
            }

            table = null;

            return ErrorCode.TABLE_NOT_FOUND;
        }

        /// <summary>
        /// Gets a data table based on the index of its associated schema and a value from the 
        /// TNMTableRole enumeration indicating the purpose of the table to retrieve.
        /// </summary>
        /// <param name="schemaNumber">The index of the schema for which to retrieve the table.</param>
        /// <param name="tableRole">A value from the TNMTableRole enumeration indicating the role 
        /// of the desired data table (e.g., CLINICAL_T, SSF1, etc.)</param>
        /// <param name="table">The returned data table.</param>
        /// <returns>Returns an error code indicating whether the data table was retrieved successfully.</returns>
        public ErrorCode GetTableByRole(int schemaNumber, TNMTableRole tableRole, ref TNMTable table)
        {
            ErrorCode retVal = ErrorCode.OK;

            if (schemaNumber < 0 || schemaNumber >= masterSchemaList.Count)
            {
                return ErrorCode.SCHEMA_INDEX_OUT_OF_BOUNDS;
            }

            // Unlike GetTableByDataElement, a failure here leaves the caller's table unchanged.
            TNMTable schemaTable = masterSchemaList[schemaNumber].GetTableByRole(tableRole);

            if (schemaTable == null)
            {
                return ErrorCode.TABLE_NOT_FOUND;
            }

            table = new TNMTable(schemaTable);

            return retVal;
        }

        // Note: Names are case-sensitive
        /// <summary>
        /// Gets a data table by the title of its schema and its own title.
        /// </summary>
        /// <param name="schemaName">The title of the schema</param>
        /// <param name="tableName">The title of the table</param>
        /// <param name="table">The returned data table (a reference, not a copy)</param>
        /// <returns>Returns an error code indicating whether the data table was retrieved successfully.</returns>
        private ErrorCode GetTable(string schemaName, string tableName, ref TNMTable table)
        {
            ErrorCode retVal = ErrorCode.OK;
            TNMSchema schema = null;

            // The first schema and the first table whose titles match are used, and the stored
            // table itself is returned.
            foreach (TNMSchema theSchema in masterSchemaList)
            {
                if (theSchema.Title == schemaName)
                {
                    schema = theSchema;
                    break;
                }
            }

            if (schema == null)
            {
                return ErrorCode.SCHEMA_INDEX_OUT_OF_BOUNDS;
            }

            foreach (TNMTable theTable in schema.Tables)
            {
                if (theTable.Title == tableName)
                {
                    table = theTable;
                    break;
                }
            }

            // The caller must pass table as null, since only a null after the search signals
            // TABLE_INDEX_OUT_OF_BOUNDS.
            if (table == null)
            {
                return ErrorCode.TABLE_INDEX_OUT_OF_BOUNDS;
            }

            return retVal;
        }

        #endregion

        #region GetStorageCode and GetDisplayCode

        //------------ 
        /// <summary>
        /// Gets the storage code for the indicated display code.
        /// </summary>
        /// <param name="displayCode">The display code based on which to get the storage code</param>
        /// <param name="codeType">An enumerated value indicating the type of code to retrieve</param>
        /// <param name="storageCode">The storage code corresponding to the indicated display code</param>
        /// <returns>Returns an error code indicating whether the storage code was retrieved successfully</returns>
        public ErrorCode GetStorageCode(string displayCode, int codeType, ref string storageCode)
        {
            // The integer is cast to CodeType without a range check. A value that matches none of
            // the branches below gives STORAGE_CODE_TYPE_NOT_VALID.
            CodeType inputType = (CodeType)codeType;
            Dictionary<string, string> map = null;
            string retVal = "";

            // Trim off any trailing spaces before searched for codes
            displayCode = displayCode.TrimEnd();

            if (inputType == CodeType.CLINICAL_T)
            {
                map = t_clinical_Map;
            }
            else if (inputType == CodeType.PATHOLOGIC_T)
            {
                map = t_pathologic_Map;
            }
            else if (inputType == CodeType.CLINICAL_N)
            {
                map = n_clinical_Map;
            }
            else if (inputType == CodeType.PATHOLOGIC_N)
            {
                map = n_pathologic_Map;
            }
            else if (inputType == CodeType.CLINICAL_M)
            {
                map = m_clinical_Map;
            }
            else if (inputType == CodeType.PATHOLOGIC_M)
            {
                map = m_pathologic_Map;
            }
            else if (inputType == CodeType.DERIVED_CLINICAL_STAGE ||
                inputType == CodeType.DERIVED_PATHOLOGIC_STAGE)
            {
                // Both derived stage types share one map, so a stage code converts the same way
                // for clinical and pathologic stages.
                map = stageMap;
            }
            else
            {
                return ErrorCode.STORAGE_CODE_TYPE_NOT_VALID;
            }

            // The lookup is exact on the trimmed display code. Leading spaces and case differences
            // are not removed, and storageCode is left unchanged when nothing matches.
            if (!map.TryGetValue(displayCode, out retVal))
            {
                return ErrorCode.STORAGE_CODE_NOT_FOUND;
            }

            storageCode = retVal;
            return ErrorCode.OK;
        }

        /// <summary>
        /// Gets the display code based on the indicated storage code
        /// </summary>
        /// <param name="storageCode">The storage code based on which to return the display code</param>
        /// <param name="codeType">An enumerated value indicating the type of display code to return</param>
        /// <param name="displayCode">The display code based on the indicated storage code</param>
        /// <returns>Returns an error code indicating whether the display code was retrieved successfully</returns>
        public ErrorCode GetDisplayCode(string storageCode, int codeType, ref string displayCode)
        {
            CodeType inputType = (CodeType)codeType;
            Dictionary<String, String> map = null;

            // Trim off any trailing spaces before searched for codes
            storageCode = storageCode.TrimEnd();

            if (inputType == CodeType.CLINICAL_T)
            {
                map = t_clinical_Map;
            }
            else if (inputType == CodeType.PATHOLOGIC_T)
            {
                map = t_pathologic_Map;
            }
            else if (inputType == CodeType.CLINICAL_N)
            {
                map = n_clinical_Map;
            }
            else if (inputType == CodeType.PATHOLOGIC_N)
            {
                map = n_pathologic_Map;
            }
            else if (inputType == CodeType.CLINICAL_M)
            {
                map = m_clinical_Map;
            }
            else if (inputType == CodeType.PATHOLOGIC_M)
            {
                map = m_pathologic_Map;
            }
            else if (inputType == CodeType.DERIVED_CLINICAL_STAGE ||
                inputType == CodeType.DERIVED_PATHOLOGIC_STAGE)
            {
                map = stageMap;
            }
            else
            {
                return ErrorCode.DISPLAY_CODE_TYPE_NOT_VALID;
            }

            // The reverse lookup scans every pair for a value equal to the trimmed storage code.
            // If several display codes share that value, the first one enumerated is returned.
            foreach (string dKey in map.Keys)
            {
                string tempVal = "";

                if (map.TryGetValue(dKey, out tempVal) &&
                    tempVal == storageCode)
                {
                    displayCode = dKey;
                    return ErrorCode.OK;
                }
            }

            displayCode = "";
            return ErrorCode.DISPLAY_CODE_NOT_FOUND;
        }
        #endregion


        #region DataElementToTableRole
        //------------- 
        /// <summary>
        /// This method converts a data element enum value into the appropriate table role for lookups.
        /// </summary>
        /// <param name="dataElement">The element for which the table role should be returned</param>
        /// <returns>Returns the appropriate table role for schema lookups</returns>
        public static TNMTableRole DataElementToTableRole(DataElement dataElement)
        {
            // A public static wrapper, so callers can map elements to roles without an instance.
            return GlobalData.DataElementToTableRole(dataElement);
        }

        #endregion

        #region getVersion

        /// <summary>
        /// Returns the version number of the library.
        /// </summary>
        /// <returns>Returns the version number of the library, as identified 
        /// within the file properties for the TNM_Staging dll module.</returns>
        public string GetVersion()
        {
            // Reads the file version stored in the assembly file on disk, found through the
            // assembly's location.
            return FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileVersion;
        }
        #endregion
        #endregion
    }
}
