/*
 * Stages every line of the input file in turn, reading all of it into memory first and writing
 * results to the output file as it goes. For each record it fills a fresh Datacard from the line
 * and runs CalculateStage, which fills in the two derived stages. It then looks up a schema name
 * for the printed summary and writes the line back with the new stages. The TNM_Stage instance is
 * created once and shared by every record.
 */
using System;
using System.IO;

namespace TNM_Staging.Example
{
    /// <summary>
    /// Stages a file of fixed-width records, one a line: prints a line per record and writes the
    /// records back with their derived stages.
    /// </summary>
    class Program
    {
        static int Main(string[] args)
        {
            // Exactly an input path and an output path are expected; anything else gets the usage
            // text and exit code 2 before any file is touched.
            if (args.Length != 2)
            {
                Console.Error.WriteLine("usage: dotnet run --project example -- IN OUT");
                return 2;
            }

            TNM_Stage stage = new TNM_Stage();
            string[] records = File.ReadAllLines(args[0]);

            using (StreamWriter writer = new StreamWriter(args[1]))
            {
                for (int i = 0; i < records.Length; i++)
                {
                    // A new card for each record, so no field from an earlier line can carry into
                    // this one.
                    Datacard dc = new Datacard();
                    stage.PopulateDatacardFromBuffer(ref dc, records[i]);

                    ErrorCode clinicalError = ErrorCode.OK, pathologicError = ErrorCode.OK;
                    // The schema error comes back as the return value, and the clinical and
                    // pathologic errors through the two refs, so each is reported separately.
                    ErrorCode schemaError = stage.CalculateStage(ref dc, ref clinicalError, ref pathologicError);

                    int schemaNumber = -1;
                    DataElement requiredElement = DataElement.NONE;
                    string schemaName = "no schema applies";
                    // The name is fetched only when a schema was found, because schemaNumber is
                    // still -1 otherwise and the fallback text is kept.
                    if (stage.GetSchemaNumber(ref dc, ref schemaNumber, ref requiredElement) == ErrorCode.OK)
                    {
                        stage.GetSchemaName(schemaNumber, ref schemaName);
                    }

                    string line = String.Format("{0}: {1}, clinical {2}, pathologic {3}", i + 1, schemaName,
                        Display(stage, dc.derived_clinical_stage, CodeType.DERIVED_CLINICAL_STAGE),
                        Display(stage, dc.derived_path_stage, CodeType.DERIVED_PATHOLOGIC_STAGE));
                    // Errors are appended in schema, clinical, pathologic order, and only those
                    // other than OK, so a clean record prints just its stages.
                    foreach (ErrorCode error in new ErrorCode[] { schemaError, clinicalError, pathologicError })
                    {
                        if (error != ErrorCode.OK)
                        {
                            line += "; " + stage.FormatErrorCode(error);
                        }
                    }
                    Console.WriteLine(line);

                    // Writing over a copy of the input line keeps every part of the record that
                    // the card does not hold.
                    string record = records[i];
                    stage.PopulateBufferFromDatacard(dc, ref record);
                    writer.WriteLine(record);
                }
            }

            return 0;
        }

        /// <summary>
        /// The display form of a stored stage, or the stored code where it has none; "-" for a
        /// blank stage.
        /// </summary>
        static string Display(TNM_Stage stage, string storageCode, CodeType codeType)
        {
            string displayCode = "";
            // A stage that has no display form falls back to its stored code without blanks, so a
            // four-character stored value such as "3A  " prints as "3A".
            if (stage.GetDisplayCode(storageCode, (int)codeType, ref displayCode) != ErrorCode.OK)
            {
                displayCode = storageCode.Trim();
            }
            return displayCode == "" ? "-" : displayCode;
        }
    }
}
