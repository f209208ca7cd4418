/*
 * Holds one case's input values and staging results as public string fields, all set to empty
 * strings on construction and again by Clear. GetDatacardValue and PutDatacardValue map each
 * DataElement to its field through matching switches, so code that works by element rather than by
 * field name reads and writes through them. An element with no case reads back as an empty string
 * and is dropped on write.
 */
using System;
using System.IO;

namespace TNM_Staging {
	/// <summary>
	/// Datacard Class
	/// 
	///		Holds all TNM parameters and staging results
	/// </summary>
	public class Datacard {
		public String site;
		public String histology;
		public String diagnosis_year;
		public String age;
		public String behavior;
		public String grade;
		public String sex;

		/// <summary>
		/// The edition and the two descriptors are reached through TNM_EDITION, TNM_CLIN_DESCRIPTOR
		/// and TNM_PATH_DESCRIPTOR.
		/// </summary>
		public String tnm_edition_num;
		public String tnm_clin_descriptor;
		public String tnm_path_descriptor;
		/// <summary>
		/// Stage groups as entered are kept in separate fields from derived_clinical_stage and
		/// derived_path_stage, so writing one never overwrites the other.
		/// </summary>
		public String clinical_stage;
		public String path_stage;
		/// <summary>
		/// The twenty-five site-specific factor slots map one to one to DataElement.SSF1 through
		/// SSF25 in both switches below.
		/// </summary>
		public String ssf1;
		public String ssf2;
		public String ssf3;
		public String ssf4;
		public String ssf5;
		public String ssf6;
		public String ssf7;
		public String ssf8;
		public String ssf9;
		public String ssf10;
		public String ssf11;
		public String ssf12;
		public String ssf13;
		public String ssf14;
		public String ssf15;
		public String ssf16;
		public String ssf17;
		public String ssf18;
		public String ssf19;
		public String ssf20;
		public String ssf21;
		public String ssf22;
		public String ssf23;
		public String ssf24;
		public String ssf25;

		/// <summary>
		/// Clinical and pathologic T, N and M categories, reached through the CLINICAL_ and
		/// PATHOLOGIC_ T, N and M elements.
		/// </summary>
		public String clinical_T;
		public String clinical_N;
		public String clinical_M;
		public String path_T;
		public String path_N;
		public String path_M;
		/// <summary>
		/// Stage groups produced by derivation, reached only through DERIVED_CLINICAL_STAGE_GRP and
		/// DERIVED_PATHOLOGIC_STAGE_GRP.
		/// </summary>
		public String derived_clinical_stage;
		public String derived_path_stage;

        /// <summary>
        /// Constructor
        /// </summary>
		public Datacard() {
			// All 45 fields start as empty strings rather than null, so comparisons and string
			// calls on a fresh card need no null checks.
			site = "";					// Primary Site
			histology = "";				// Histology 
			diagnosis_year = "";
			age = "";
			behavior = "";
			grade = "";
			sex = "";					// Sex
			
			clinical_T = "";
			clinical_N = "";
			clinical_M = "";
			clinical_stage = "";
			derived_clinical_stage = "";
			path_T = "";
			path_N = "";
			path_M = "";
			path_stage = "";
			derived_path_stage = "";
			tnm_edition_num = "";
			tnm_clin_descriptor = "";	// (980) Default TNM Clin Descriptor
			tnm_path_descriptor = "";	// (920) Default TNM Path Descriptor

			ssf1 =  "";
			ssf2 =  "";
			ssf3 =  "";
			ssf4 =  "";
			ssf5 =  "";
			ssf6 =  "";
			ssf7 =  "";
			ssf8 =  "";
			ssf9 =  "";
			ssf10 = "";
			ssf11 = "";
			ssf12 = "";
			ssf13 = "";
			ssf14 = "";
			ssf15 = "";
			ssf16 = "";
			ssf17 = "";
			ssf18 = "";
			ssf19 = "";
			ssf20 = "";
			ssf21 = "";
			ssf22 = "";
			ssf23 = "";
			ssf24 = "";
			ssf25 = "";
        }

        /// <summary>
        /// Clear the datacard.
        /// </summary>
		public void Clear() {		
			// Resets the same 45 fields the constructor sets, listed here alphabetically, so one
			// card can be reused between cases. A field added to the class must be reset here as
			// well as in the constructor.
			age = "";
			behavior = "";
			clinical_M = "";
			clinical_N = "";
			clinical_stage = "";
			clinical_T = "";
			derived_clinical_stage = "";
			derived_path_stage = "";
			diagnosis_year = "";
			grade = "";
			histology = "";
			path_M = "";
			path_N = "";
			path_stage = "";
			path_T = "";
			sex = "";
			site = "";
			ssf1 = "";
			ssf2 = "";
			ssf3 = "";
			ssf4 = "";
			ssf5 = "";
			ssf6 = "";
			ssf7 = "";
			ssf8 = "";
			ssf9 = "";
			ssf10 = "";
			ssf11 = "";
			ssf12 = "";
			ssf13 = "";
			ssf14 = "";
			ssf15 = "";
			ssf16 = "";
			ssf17 = "";
			ssf18 = "";
			ssf19 = "";
			ssf20 = "";
			ssf21 = "";
			ssf22 = "";
			ssf23 = "";
			ssf24 = "";
			ssf25 = "";
			tnm_clin_descriptor = "";
			tnm_edition_num = "";
			tnm_path_descriptor = "";
		} // Clear()
        
		/// <summary>
		/// Returns the field that matches element; for example, DataElement.SSF3 returns ssf3. The
		/// result is whatever was last stored, which can be null only if PutDatacardValue was given
		/// null.
		/// </summary>
		public String GetDatacardValue(DataElement element) {
			String result = "";

			switch (element) {
				case DataElement.CLINICAL_T:					result = clinical_T;		break;
				case DataElement.CLINICAL_N:					result = clinical_N;		break;
				case DataElement.CLINICAL_M:					result = clinical_M;		break;
				case DataElement.PATHOLOGIC_T:					result = path_T;			break;
				case DataElement.PATHOLOGIC_N:					result = path_N;			break;
				case DataElement.PATHOLOGIC_M:					result = path_M;			break;
				case DataElement.CLINICAL_STAGE_GRP:			result = clinical_stage;	break;
				case DataElement.PATHOLOGIC_STAGE_GRP:			result = path_stage;		break;
				case DataElement.SSF1:							result = ssf1;				break;
				case DataElement.SSF2:							result = ssf2;				break;
				case DataElement.SSF3:							result = ssf3;				break;
				case DataElement.SSF4:							result = ssf4;				break;
				case DataElement.SSF5:							result = ssf5;				break;
				case DataElement.SSF6:							result = ssf6;				break;
				case DataElement.SSF7:							result = ssf7;				break;
				case DataElement.SSF8:							result = ssf8;				break;
				case DataElement.SSF9:							result = ssf9;				break;
				case DataElement.SSF10:							result = ssf10;				break;
				case DataElement.SSF11:							result = ssf11;				break;
				case DataElement.SSF12:							result = ssf12;				break;
				case DataElement.SSF13:							result = ssf13;				break;
				case DataElement.SSF14:							result = ssf14;				break;
				case DataElement.SSF15:							result = ssf15;				break;
				case DataElement.SSF16:							result = ssf16;				break;
				case DataElement.SSF17:							result = ssf17;				break;
				case DataElement.SSF18:							result = ssf18;				break;
				case DataElement.SSF19:							result = ssf19;				break;
				case DataElement.SSF20:							result = ssf20;				break;
				case DataElement.SSF21:							result = ssf21;				break;
				case DataElement.SSF22:							result = ssf22;				break;
				case DataElement.SSF23:							result = ssf23;				break;
				case DataElement.SSF24:							result = ssf24;				break;
                case DataElement.SSF25:                         result = ssf25; break;
				case DataElement.PRIMARY_SITE:					result = site;				break;
				case DataElement.HIST_ICD_O_3:					result = histology;			break;
				case DataElement.YEAR_OF_DIAGNOSIS:				result = diagnosis_year;	break;
				case DataElement.BEHAV:							result = behavior;			break;
				case DataElement.GRADE:							result = grade;				break;
				case DataElement.AGE:							result = age;				break;
				case DataElement.SEX:							result = sex;				break;
				case DataElement.TNM_EDITION:					result = tnm_edition_num;	break;
				case DataElement.TNM_CLIN_DESCRIPTOR:			result = tnm_clin_descriptor; break;
				case DataElement.TNM_PATH_DESCRIPTOR:			result = tnm_path_descriptor; break;

				case DataElement.DERIVED_CLINICAL_STAGE_GRP:	result = derived_clinical_stage;	break;
				case DataElement.DERIVED_PATHOLOGIC_STAGE_GRP:	result = derived_path_stage;		break;
				// Elements outside the 45 handled above, such as DataElement.NONE, fall through
				// here and return the initial empty string rather than throwing.
				default:
                    break;
			}

			return(result);
		} // GetDatacardValue()

		/// <summary>
		/// Stores value in the field that matches element, mirroring GetDatacardValue case for
		/// case, so a value put under one element reads back under the same element. The value is
		/// stored as given, with no check of its content.
		/// </summary>
		public void PutDatacardValue(DataElement element, String value) {
			// There is no default case, so an element without a field, such as DataElement.NONE,
			// is discarded with no error.
			switch (element) {
				case DataElement.CLINICAL_T: clinical_T = value; break;
				case DataElement.CLINICAL_N: clinical_N = value; break;
				case DataElement.CLINICAL_M: clinical_M = value; break;
				case DataElement.PATHOLOGIC_T: path_T = value; break;
				case DataElement.PATHOLOGIC_N: path_N = value; break;
				case DataElement.PATHOLOGIC_M: path_M = value; break;
				case DataElement.CLINICAL_STAGE_GRP: clinical_stage = value; break;
				case DataElement.PATHOLOGIC_STAGE_GRP: path_stage = value; break;
				case DataElement.SSF1: ssf1 = value; break;
				case DataElement.SSF2: ssf2 = value; break;
				case DataElement.SSF3: ssf3 = value; break;
				case DataElement.SSF4: ssf4 = value; break;
				case DataElement.SSF5: ssf5 = value; break;
				case DataElement.SSF6: ssf6 = value; break;
				case DataElement.SSF7: ssf7 = value; break;
				case DataElement.SSF8: ssf8 = value; break;
				case DataElement.SSF9: ssf9 = value; break;
				case DataElement.SSF10: ssf10 = value; break;
				case DataElement.SSF11: ssf11 = value; break;
				case DataElement.SSF12: ssf12 = value; break;
				case DataElement.SSF13: ssf13 = value; break;
				case DataElement.SSF14: ssf14 = value; break;
				case DataElement.SSF15: ssf15 = value; break;
				case DataElement.SSF16: ssf16 = value; break;
				case DataElement.SSF17: ssf17 = value; break;
				case DataElement.SSF18: ssf18 = value; break;
				case DataElement.SSF19: ssf19 = value; break;
				case DataElement.SSF20: ssf20 = value; break;
				case DataElement.SSF21: ssf21 = value; break;
				case DataElement.SSF22: ssf22 = value; break;
				case DataElement.SSF23: ssf23 = value; break;
				case DataElement.SSF24: ssf24 = value; break;
                case DataElement.SSF25: ssf25 = value; break;
                case DataElement.PRIMARY_SITE: site = value; break;
				case DataElement.HIST_ICD_O_3: histology = value; break;
				case DataElement.YEAR_OF_DIAGNOSIS: diagnosis_year = value; break;
				case DataElement.BEHAV: behavior = value; break;
				case DataElement.GRADE: grade = value; break;
				case DataElement.AGE: age = value; break;
				case DataElement.SEX: sex = value; break;
				case DataElement.TNM_EDITION: tnm_edition_num = value; break;
				case DataElement.TNM_CLIN_DESCRIPTOR: tnm_clin_descriptor = value; break;
                case DataElement.TNM_PATH_DESCRIPTOR: tnm_path_descriptor = value; break;
                case DataElement.DERIVED_CLINICAL_STAGE_GRP: derived_clinical_stage = value; break;
				case DataElement.DERIVED_PATHOLOGIC_STAGE_GRP: derived_path_stage = value; break;
			}
		} // PutDatacardValue()
			
	} // Class Datacard

} // TNM_Staging
