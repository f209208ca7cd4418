/*
 * Serializable record pairing a list of histology codes with a dictionary from string keys to
 * string lists.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace TNM_Staging
{
    [DataContract]
    public class HistSiteSchemaMap
    {
        [DataMember]
        public List<string> histologyCodes;

        [DataMember]
        public Dictionary<string, List<string>> siteSchemaMap;
    }
}
