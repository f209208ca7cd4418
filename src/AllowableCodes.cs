/*
 * Holds fixed lists of allowed codes for clinical and pathologic T, N and M categories and for
 * stage groups. Each list is kept as two arrays: one with the form shown to a person and one with
 * a shorter stored form. The two arrays of a pair match by position, so index i of a display array
 * and index i of its storage array name the same code. Every pair shown here has equal length.
 */
using System;

namespace TNM_Staging {
    /// <summary>
    /// Nothing here checks that paired arrays stay aligned. Any edit must add, remove or reorder
    /// the same index in both the display and the storage array of a pair.
    /// </summary>
    static class AllowableCodes {
        // TNM
        public static String[] display_clin_t = {
            "cT0",
            "pTa",
            "pTis",
            "pTispu",
            "pTispd",
            "cT1mi",
            "cT1",
            "cT1a",
            "cT1a1",
            "cT1a2",
            "cT1b",
            "cT1b1",
            "cT1b2",
            "cT1c",
            "cT1d",
            "cT2",
            "cT2a",
            "cT2a1",
            "cT2a2",
            "cT2b",
            "cT2c",
            "cT2d",
            "cT3",
            "cT3a",
            "cT3b",
            "cT3c",
            "cT3d",
            "cT4",
            "cT4a",
            "cT4b",
            "cT4c",
            "cT4d",
            "cT4e",
            "cTX",
            "[Not applicable]"
        }; // allowable clinical T
        /// <summary>
        /// Stored forms for clinical T, 35 entries aligned with display_clin_t. The stored form
        /// keeps the c or p prefix, drops the letter T and uppercases the rest: index 7 maps cT1a
        /// to c1A, and index 5 maps cT1mi to c1MI. Entries 1 to 4 keep a p prefix even in this
        /// clinical list, and the last entry pairs [Not applicable] with 88.
        /// </summary>
        public static String[] storage_clin_t = {
            "c0",
            "pA",
            "pIS",
            "pISU",
            "pISD",
            "c1MI",
            "c1",
            "c1A",
            "c1A1",
            "c1A2",
            "c1B",
            "c1B1",
            "c1B2",
            "c1C",
            "c1D",
            "c2",
            "c2A",
            "c2A1",
            "c2A2",
            "c2B",
            "c2C",
            "c2D",
            "c3",
            "c3A",
            "c3B",
            "c3C",
            "c3D",
            "c4",
            "c4A",
            "c4B",
            "c4C",
            "c4D",
            "c4E", 
            "cX", 
            "88"
        };

        // PATHOLOGIC T
        public static String[] display_path_t = {
            "pT0",
            "pTa",
            "pTis",
            "pTispu",
            "pTispd",
            "pT1mi",
            "pT1",
            "pT1a",
            "pT1a1",
            "pT1a2",
            "pT1b",
            "pT1b1",
            "pT1b2",
            "pT1c",
            "pT1d",
            "pT2",
            "pT2a",
            "pT2a1",
            "pT2a2",
            "pT2b",
            "pT2c",
            "pT2d",
            "pT3",
            "pT3a",
            "pT3b",
            "pT3c",
            "pT3d",
            "pT4",
            "pT4a",
            "pT4b",
            "pT4c",
            "pT4d",
            "pT4e",
            "pTX",
            "[Not applicable]"
        }; // allowable pathological T
        /// <summary>
        /// Stored forms for pathologic T, aligned one to one with display_path_t by the same rule;
        /// for example, pT2a1 at index 17 maps to p2A1. pTa, pTis, pTispu and pTispd have the same
        /// stored forms here as in the clinical T list.
        /// </summary>
        public static String[] storage_path_t = {
            "p0",
            "pA",
            "pIS",
            "pISU",
            "pISD",
            "p1MI",
            "p1",
            "p1A",
            "p1A1",
            "p1A2",
            "p1B",
            "p1B1",
            "p1B2",
            "p1C",
            "p1D",
            "p2",
            "p2A",
            "p2A1",
            "p2A2",
            "p2B",
            "p2C",
            "p2D",
            "p3",
            "p3A",
            "p3B",
            "p3C",
            "p3D",
            "p4",
            "p4A",
            "p4B",
            "p4C",
            "p4D",
            "p4E", 
            "pX", 
            "88"
        };

        // CLINICAL N
        public static String[] display_clin_n = {
            "cN0",
            "cN0a",
            "cN0b",
            "cN1",
            "cN1a",
            "cN1b",
            "cN1c",
            "cN2",
            "cN2a",
            "cN2b",
            "cN2c",
            "cN3",
            "cN3a",
            "cN3b",
            "cN3c",
            "cN4",
            "cNX",
            "[Not applicable]"
        }; // allowable clinical N
        /// <summary>
        /// Stored forms for clinical N, 18 entries aligned with display_clin_n. cN0a at index 1
        /// becomes c0A, cNX becomes cX, and the final [Not applicable] entry is stored as 88.
        /// </summary>
        public static String[] storage_clin_n = {
            "c0",
            "c0A",
            "c0B",
            "c1",
            "c1A",
            "c1B",
            "c1C",
            "c2",
            "c2A",
            "c2B",
            "c2C",
            "c3",
            "c3A",
            "c3B",
            "c3C",
            "c4", 
            "cX", 
            "88"
        };

        // PATHOLOGICAL N
        public static String[] display_path_n = {
            "cN0",
            "pN0",
            "pN0(i-)",
            "pN0(i+)",
            "pN0(mol-)",
            "pN0(mol+)",
            "pN1mi",
            "pN0a",
            "pN0b",
            "pN1",
            "pN1a",
            "pN1b",
            "pN1c",
            "pN2",
            "pN2a",
            "pN2b",
            "pN2c",
            "pN3",
            "pN3a",
            "pN3b",
            "pN3c",
            "pN4",
            "pNX",
            "[Not applicable]"
        }; // allowable pathological N
        /// <summary>
        /// Stored forms for pathologic N, 24 entries aligned with display_path_n. The list opens
        /// with a clinical cN0 stored as c0. Parenthesised suffixes are compacted: pN0(i+) at index
        /// 3 becomes p0I+, and pN0(mol-) at index 4 becomes p0M-. Both lists keep pN1mi at index 6,
        /// ahead of pN0a and pN0b, so position, not sort order, is what pairs them.
        /// </summary>
        public static String[] storage_path_n = {
            "c0",
            "p0",
            "p0I-",
            "p0I+",
            "p0M-",
            "p0M+",
            "p1MI",
            "p0A",
            "p0B",
            "p1",
            "p1A",
            "p1B",
            "p1C",
            "p2",
            "p2A",
            "p2B",
            "p2C",
            "p3",
            "p3A",
            "p3B",
            "p3C",
            "p4", 
            "pX", 
            "88"
        };

        // CLINICAL M
        public static String[] display_clin_m = {
            "cM0",
            "cM0(i+)",
            "cM1",
            "cM1a",
            "cM1b",
            "cM1c",
            "cM1d",
            "cM1e",
            "pM1",
            "pM1a",
            "pM1b",
            "pM1c",
            "pM1d",
            "pM1e",
            "[Not applicable]"
        }; // allowable clinical M
        /// <summary>
        /// Stored forms for clinical M, 15 entries aligned with display_clin_m. Clinical values
        /// come first (cM0(i+) is stored as c0I+), followed by the pM1 values; for example, pM1c at
        /// index 11 is stored as p1C.
        /// </summary>
        public static String[] storage_clin_m = {
            "c0",
            "c0I+",
            "c1",
            "c1A",
            "c1B",
            "c1C",
            "c1D",
            "c1E",
            "p1",
            "p1A",
            "p1B",
            "p1C",
            "p1D",
            "p1E",
            "88"
        };

        // PATHOLOGICAL M
        public static String[] display_path_m = {
            "cM0",
            "cM0(i+)",
            "pM1",
            "pM1a",
            "pM1b",
            "pM1c",
            "pM1d",
            "pM1e",
            "cM1",
            "cM1a",
            "cM1b",
            "cM1c",
            "cM1d",
            "cM1e",
            "[Not applicable]"
        }; // allowable pathological M
        /// <summary>
        /// Stored forms for pathologic M: the same 15 codes as the clinical M list, but with the
        /// pM1 group at indexes 2 to 7 and the cM1 group at 8 to 13. An index from one M list
        /// therefore does not fit the other.
        /// </summary>
        public static String[] storage_path_m = {
            "c0",
            "c0I+",
            "p1",
            "p1A",
            "p1B",
            "p1C",
            "p1D",
            "p1E",
            "c1",
            "c1A",
            "c1B",
            "c1C",
            "c1D",
            "c1E",
            "88"
        };


        // STAGE
        public static String[] display_stage = {
	        "0",
	        "0A",
            "0is",
	        "I",
	        "IA",
	        "IA1",
	        "IA2",
	        "IB",
	        "IB1",
	        "IB2",
	        "IC",
            "IS",
	        "II",
	        "IIA",
	        "IIA1",
	        "IIA2",
	        "IIB",
	        "IIC",
	        "III",
	        "IIIA",
	        "IIIB",
	        "IIIC",
	        "IIIC1",
	        "IIIC2",
	        "IV",
	        "IVA",
	        "IVA1",
	        "IVA2",
	        "IVB",
	        "IVC",
            "OCCULT", "[Not applicable]", "UNK", "ERROR"
        }; // allowable stage group
        /// <summary>
        /// Stored stage groups, 34 entries aligned with display_stage. Roman numerals become digits
        /// and letters are uppercased, so IIIC1 at index 22 becomes 3C1 and 0is becomes 0IS. The
        /// four trailing entries pair OCCULT with OC, [Not applicable] with 88, UNK with 99, and
        /// ERROR with itself.
        /// </summary>
        public static String[] storage_stage = {
	        "0",
	        "0A",
            "0IS",
	        "1",
	        "1A",
	        "1A1",
	        "1A2",
	        "1B",
	        "1B1",
	        "1B2",
	        "1C",
            "1S",
	        "2",
	        "2A",
	        "2A1",
	        "2A2",
	        "2B",
	        "2C",
	        "3",
	        "3A",
	        "3B",
	        "3C",
	        "3C1",
	        "3C2",
	        "4",
	        "4A",
	        "4A1",
	        "4A2",
	        "4B",
	        "4C",
            "OC",
            "88", "99", "ERROR" 
        }; // allowable stage numbers


	}
}
