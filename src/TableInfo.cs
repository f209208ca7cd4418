using System.Resources;

namespace TNM_Staging {
	/// <summary>
	/// Derived TNM Table denormalization required for each TNM table or table role.
	/// </summary>
	public class TableInfo {

		/// <summary>
		/// Instantiate an object with default initial values.
		/// </summary>
		public TableInfo() {
			// -1 as the table number and 0 as the item number mark an object whose values have not
			// been supplied.
			tableNumber = -1;
			dataElement = DataElement.NONE;
			naaccrItemNumber = 0;
		}

		/// <summary>
		/// Instantiate and object with the provided data element procedure values
		/// </summary>
		/// <param name="num">TNM table number (or zero if none is assigned to this element/role)</param>
		/// <param name="element">The AJCC data element or role for which this information holds true</param>
		/// <param name="itemNum">The NAACCR data element value for the data element or role</param>
		public TableInfo(int num, DataElement element, int itemNum) {
			// Stores the values as given, with no range checks.
			tableNumber = num;
			dataElement = element;
			naaccrItemNumber = itemNum;
		}

        #region fields

		/// <summary>
		/// Public mutable fields with no validation, so any caller may overwrite them.
		/// </summary>
		public int tableNumber;
		public DataElement dataElement;
		public int naaccrItemNumber;

        #endregion

    }
}
