/*
 * Describes one group of site codes, histology codes and discriminator strings plus a
 * not-applicable flag, serialized as a data contract. A copy constructor duplicates the lists, and
 * a deserialization hook repairs the discriminator list.
 */
using System.Runtime.Serialization;
using System.Collections.Generic;

namespace TNM_Staging {
	[DataContract]
	public class SiteHistGrouping {

		[DataMember]
		public List<string> siteCodes;
		[DataMember]
		public List<string> histologyCodes;
		[DataMember]
		public List<string> discriminators;
		[DataMember]
		public bool notApplicable;

		public SiteHistGrouping() {

			siteCodes = new List<string>();
			histologyCodes = new List<string>();
			discriminators = new List<string>();
			notApplicable = false;

		}

		/// <summary>
		/// Builds new lists and copies the entries one by one, so later adds or removes on either
		/// group don't affect the other. copyGroup and its three lists must be non-null.
		/// </summary>
		public SiteHistGrouping(SiteHistGrouping copyGroup) {

			siteCodes = new List<string>();
			foreach (string siteCode in copyGroup.siteCodes) {
				siteCodes.Add(siteCode);
			}

			histologyCodes = new List<string>();
			foreach (string histologyCode in copyGroup.histologyCodes) {
				histologyCodes.Add(histologyCode);
			}

			discriminators = new List<string>();
			foreach (string discriminator in copyGroup.discriminators) {
				discriminators.Add(discriminator);
			}

			notApplicable = copyGroup.notApplicable;

		}

		#region Serialization methods

		[OnDeserialized]
		private void OnDeserialized(StreamingContext ctx) {

			//Assure compatibility with previous serialized versions of this class
			//by inserting a non-null discriminator list if opening an outdated datafile
			if (discriminators == null) { discriminators = new List<string>(); }

		}

        #endregion

    }
}
