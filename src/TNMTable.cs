using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace TNM_Staging {
	/// <summary>
	/// TNM Table Class
	/// 
	///		Holds information for each table declared in the schema
	///		Allows for calculation of the input to output mapping for a given chunk of TNM logic
	/// </summary>
	public class TNMTable {
		
		public String Title;
		public String Subtitle;
		public List<String> Notes;

		public DiagnosisMode DiagnosisMode;		// Clinical, Pathological or Both

		/// <summary>
		/// Role decides which columns Lookup(String, ref String) reads as input and output.
		/// </summary>
		public TNMTableRole Role;
		public String SubRole;					// Stage for which SSF table should apply

		public TableLookupType LookupType;

		public String ResultVar;					// For Extraction Tables, this holds the dependent variable

		public List<TNMTableColumn> Columns;		// Set of independent variables 
		public List<TNMTableRow> Rows;

		public TNMTable() {
			Title = "";
			Subtitle = "";
			Role = TNMTableRole.NONE;
            SubRole = "";
			ResultVar = "";
			Notes = new List<String>();
			Columns = new List<TNMTableColumn>();
			Rows = new List<TNMTableRow>();
		}

		public TNMTable(TNMTable copyTable) {
			Title = copyTable.Title;
			Subtitle = copyTable.Subtitle;
			DiagnosisMode = copyTable.DiagnosisMode;
			Role = copyTable.Role;
            SubRole = copyTable.SubRole;
			LookupType = copyTable.LookupType;
			ResultVar = copyTable.ResultVar;
			Notes = new List<String>();
			foreach (String note in copyTable.Notes)
				Notes.Add(note);
			Columns = new List<TNMTableColumn>();
			foreach (TNMTableColumn column in copyTable.Columns)
				Columns.Add(new TNMTableColumn(column));
			Rows = new List<TNMTableRow>();
			foreach (TNMTableRow row in copyTable.Rows)
				Rows.Add(new TNMTableRow(row));
		}

        /// <summary>
        /// Add new empty row to the table
        /// </summary>
		public void AddRow() {
			TNMTableRow tableRow = new TNMTableRow();
			for (int col = 0; col < Columns.Count; col++)
				tableRow.Codes.Add("");
			Rows.Add(tableRow);
		}

        /// <summary>
        /// Core of the data mapping function.  Takes input data and looks in the proper input column for the
        /// provided value.  If it's found, stores the output value. 
        /// </summary>
        /// <param name="input">value we're looking for</param>
        /// <param name="output">variable where to store the corresponding value if we're found</param>
        /// <returns>-1 if value not found, row number if found</returns>
		public int Lookup(String input, ref String output) {
            int row = -1;
			int col_in = 0, col_out = 1;

			// T, N and M roles, and NONE, match on column 1 and return column 0. SSF roles match
			// and return column 0. Stage roles use column 1 for both. Every other role keeps
			// column 0 in and column 1 out.
			if ((Role == TNMTableRole.NONE) || (Role == TNMTableRole.CLINICAL_T) ||
				(Role == TNMTableRole.CLINICAL_N) || (Role == TNMTableRole.CLINICAL_M) ||
				(Role == TNMTableRole.PATHOLOGIC_T) || (Role == TNMTableRole.PATHOLOGIC_N) || 
                (Role == TNMTableRole.PATHOLOGIC_M)) {
                col_in = 1;
                col_out = 0;
            } else if ((Role >= TNMTableRole.SSF1) && (Role <= TNMTableRole.SSF25)) {
				col_in = 0;
				col_out = 0;
			} else if ((Role == TNMTableRole.CLINICAL_STAGE) || (Role == TNMTableRole.PATHOLOGIC_STAGE)) {
				col_in = 1;
				col_out = 1;
			}

			TNMTableRow data = null;
			for (int count = 0; count < Rows.Count; count++) {
				data = Rows[count];
				// Rows are checked in order and the first match wins, so row order decides which
				// result is returned when ranges or wildcards overlap.
				if (MatchFound(input, data.Codes[col_in])) {
					output = data.Codes[col_out];
					return(count);
				}
			}
 
           return(row);
		} // Lookup()


		public int Lookup(List<String> values, ref String output) {
			int row = -1;
			// The last column is taken to be output only. For example, with 4 columns and 5
			// values, only the first 3 values are compared.
			int min = Math.Min(values.Count, Columns.Count - 1);  // don't look up last item in a row - assume it's output only

			TNMTableRow data = null;
			Boolean foundHit = false;
			for (int count = 0; count < Rows.Count; count++) {
				data = Rows[count];
				foundHit = true;
				for (int col = 0; col < min; col++) {
					if (!MatchFound(values[col], data.Codes[col])) {
						foundHit = false;
						break;
					}
				}

				if (foundHit) {
					// The result always comes from the row's last code, whatever the column count.
					output = data.Codes[data.Codes.Count - 1];
					return(count);
				}

			}

			// With no rows the loop never runs and foundHit stays false, so an empty table also
			// returns -555 and an empty output.
			if (!foundHit) {
				output = "";
				row = -555;
			}

			return(row);
		} // Lookup()

		// For lookups in a table
		// Supports codes, hyphenated ranges, comma-delimited lists, and asterisk wild-cards
		private Boolean MatchFound(String code, String cellValue) {
			// Cell syntax, for example "1,3-5,*": an exact match of the whole cell, any trimmed
			// list entry, "*" anywhere in the list, or an inclusive numeric range.
			if (code == cellValue)	// Code matches the whole cell
				return(true);

			String[] list = cellValue.Split(',');
			foreach (String str in list) {
				if (code == str.Trim())		// Code found in this list position
					return(true);

				if (str.Trim() == "*")							// wild card
					return(true);

				// The range is split at the first hyphen and all three parts must parse as
				// integers. A code like "-3" or a non-numeric range such as "A-C" never matches as
				// a range.
				if (str.Contains("-")) {	// hyphenated range
					int index = str.IndexOf('-');
					String lowRange = str.Substring(0, index);
					String hiRange = str.Substring(index + 1);

					Int32 val, low, high;
					Boolean isCodeNumeric = Int32.TryParse(code, out val);
					Boolean isLowNumeric = Int32.TryParse(lowRange, out low);
					Boolean isHiNumeric = Int32.TryParse(hiRange, out high);

					if (isCodeNumeric && isLowNumeric && isHiNumeric) {
						if ((val >= low) && (val <= high))
							return(true);
					}
				}
			}


			return(false);
		} // MatchFound()


		public ErrorCode GetValue(int row, int column, out String value) {
			value = "";

			if ((row < 0) || (row >= Rows.Count) || (column < 0) || (column >= Columns.Count))
				return(ErrorCode.TABLE_ROW_OR_CODE_NOT_VALID);

			// A row may be shorter than the column count, so this check also guards against
			// reading past the row's codes.
			if (column >= Rows[row].Codes.Count)
				return(ErrorCode.TABLE_ROW_OR_CODE_NOT_VALID);

			value = Rows[row].Codes[column];
			return(ErrorCode.OK);
		}  // GetValue()


		public ErrorCode GetColumnTitle(int index, out String value) {
			value = "";

			if ((index < 0) || (index >= Columns.Count))
				return(ErrorCode.COLUMN_INDEX_NOT_VALID);

			value = Columns[index].Title;
			return(ErrorCode.OK);
		} // GetColumnTitle()


		public ErrorCode GetNote(int index, out String value) {
			value = "";

			if ((index < 0) || (index >= Notes.Count))
				return(ErrorCode.NOTE_INDEX_NOT_VALID);

			value = Notes[index];
			return(ErrorCode.OK);
		} // GetNote()


		public int NumColumns() {
			return(Columns.Count);
		}

		public int NumRows() {
			return(Rows.Count);
		}

		public int NumNotes() {
			return(Notes.Count);
		}


		// Reset SubRole if loading an "old" schema file
		[OnDeserialized]
		void OnDeserialized(StreamingContext ctx) {
			if (SubRole == null)
				SubRole = "";
		} // deserialization initialization

	}  // Class TNMTable



	/// <summary>
	/// Simple class to hold a range of integer values, inclusive.
	/// </summary>
	public class ColRange {
		/// <summary>
		/// Low and High are inclusive and are not checked for Low not exceeding High.
		/// </summary>
		public int Low, High;

		public ColRange() {
			Low = High = 0;
		}

		public ColRange(int val) { 
			Low = High = val; 
		}
		public ColRange(int lowVal, int highVal) { 
			Low = lowVal; 
			High = highVal; 
		}

		public ColRange(ColRange copyRange) {
			Low = copyRange.Low;
			High = copyRange.High;
		}
	}



	/// <summary>
	/// Class to encapsulates the meaning of columns in the TNMTable class
	/// </summary>
	public class TNMTableColumn {
		public String Title;			// Column Title (Like TX, Tis, T0, etc.) -- For Informational purposes

		/// <summary>
		/// Load reads IndexVar to rebuild the intermediate variable map, and
		/// RequiredNonSSFDataElements reads it to pick the inputs to compute.
		/// </summary>
		public DataElement IndexVar;	// Which working variable is supposed to be used between the left hand side of this column and the right hand side of the rest of the columns

		public Boolean IsDescription;   // If the values in this column are informational, not part of the matching logic, for this table (assumed to be for informational in most cases if the table is a Derived Stage type.)
		public Boolean IsIndexed;		// If this column represents one of the intermediate variables that will be output
		public Boolean IsReturnValue;	//   or if this is the value that should be returned at the end

		public List<ColRange> Values;	// The set of values in this column, may be nonconsecutive, or ranges of values

		public TNMTableColumn() {
			Title = "";
			IndexVar = DataElement.NONE;
			IsDescription = false;
			IsIndexed = false;
			IsReturnValue = false;
			Values = new List<ColRange>();
		}

		public TNMTableColumn(TNMTableColumn copyColumn) {
			Title = copyColumn.Title;
            IndexVar = copyColumn.IndexVar;
			IsDescription = copyColumn.IsDescription;
			IsIndexed = copyColumn.IsIndexed;
			IsReturnValue = copyColumn.IsReturnValue;
			Values = new List<ColRange>();
			foreach (ColRange range in copyColumn.Values)
				Values.Add(new ColRange(range));
		}
	} // TNMTableColumn


	/// <summary>
	/// Class encompassing a given row in the TNMTable.  Simple.
	/// </summary>
	public class TNMTableRow {
		public List<String> Codes;

		public TNMTableRow() {
			Codes = new List<String>();
		}

		public TNMTableRow(TNMTableRow copyRow) {
			Codes = new List<String>();
			foreach (String code in copyRow.Codes)
				Codes.Add(code);
		}
	}  // TNMTableRow
}  // TNM_Staging
