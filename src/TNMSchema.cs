/*
 * Represents one staging schema: its identity, the site and histology groupings it covers, its
 * notes, and the lookup tables that drive staging. Save and Load write and read it as XML through
 * DataContractSerializer. Load rebuilds IntermediateVarMap, which is not a data member, from the
 * columns of SSF and EXTRA tables. RequiredDataItems joins fixed TNM and stage items, two
 * descriptor entries and the results of the two private helpers into the ordered list of items a
 * case needs.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Collections.Generic;
using System.Xml;


namespace TNM_Staging {
    /// <summary>
    /// TNM Schema Class
    /// 
    ///		Class representing a TNM schema
    /// </summary>
    [DataContract]
    public class TNMSchema {  
        [DataMember]
        public String ID;
		[DataMember]
		public String Title;

		[DataMember]
		public String TNMChapter;

		[DataMember]
		public List<SiteHistGrouping> Definition;

		[DataMember]
		public List<String> Notes;

		[DataMember]
		public List<TNMTable> Tables;

		/// <summary>
		/// Not serialized, so after loading it is null until OnDeserialized replaces it, and only
		/// Load refills it.
		/// </summary>
		public Dictionary<DataElement, TNMTableRole> IntermediateVarMap = new Dictionary<DataElement, TNMTableRole>();

		/// <summary>
		/// Elements listed here are skipped by both RequiredSSFDataElements and
		/// RequiredNonSSFDataElements.
		/// </summary>
		[DataMember]
		public List<DataElement> requiredDataElementsForSchemaSelection; 
        //  All data elements which may be considered in schema selection - if the value of any are present in the record because of the
        // schema information, they should not be calced 

		public TNMSchema() {
            ID = "";
			Title = "";
			TNMChapter = "";
			Definition = new List<SiteHistGrouping>();
			Notes = new List<String>();
			Tables = new List<TNMTable>();
            IntermediateVarMap = new Dictionary<DataElement, TNMTableRole>();
            requiredDataElementsForSchemaSelection = new List<DataElement>();
		}

		/// <summary>
		/// Deep copy: groupings, tables and their rows and columns are rebuilt through their own
		/// copy constructors, so editing the copy leaves copySchema unchanged.
		/// </summary>
		public TNMSchema(TNMSchema copySchema) {
            ID = copySchema.ID;
			Title = copySchema.Title;
			TNMChapter = copySchema.TNMChapter;
			Definition = new List<SiteHistGrouping>();
			foreach (SiteHistGrouping def in copySchema.Definition)
				Definition.Add(new SiteHistGrouping(def));
			Notes = new List<String>();
			foreach (String note in copySchema.Notes)
				Notes.Add(note);
			Tables = new List<TNMTable>();
			foreach (TNMTable tab in copySchema.Tables)
				Tables.Add(new TNMTable(tab));
			IntermediateVarMap = new Dictionary<DataElement, TNMTableRole>();
			foreach (DataElement key in copySchema.IntermediateVarMap.Keys) {
				TNMTableRole tableRole = TNMTableRole.NONE;
				copySchema.IntermediateVarMap.TryGetValue(key, out tableRole);
				IntermediateVarMap.Add(key, tableRole);
			}
			requiredDataElementsForSchemaSelection = new List<DataElement>();
			foreach (DataElement el in copySchema.requiredDataElementsForSchemaSelection)
				requiredDataElementsForSchemaSelection.Add(el);
		}

		
		public override String ToString() {
			return(Title);		
		} // ToString()


		public String FileName() {
			// Replaces spaces, commas, colons, semicolons and slashes with underscores and appends
			// .txt, so Head, Neck: A becomes Head__Neck__A.txt. Titles that differ only in those
			// characters give the same name.
			String result = Title.Replace(' ', '_').Replace(',', '_').Replace(':', '_').Replace(';','_').Replace('/','_') + ".txt";
			return(result);
		}// FileName()


        /// <summary>
        /// Each table whose role lies between SSF1 and SSF25 in enum order is turned into its data
        /// element, except SSF25 and any schema-selection element. There is no duplicate check, so
        /// two tables with one role add the element twice.
        /// </summary>
        List<DataElement> RequiredSSFDataElements() {
            List<DataElement> items = new List<DataElement>();
            for (int count = 0; count < Tables.Count; count++) {
                if ((Tables[count].Role >= TNMTableRole.SSF1) && (Tables[count].Role <= TNMTableRole.SSF25)) {
                    DataElement element = GlobalData.TableRoleToDataElement(Tables[count].Role);
                    if ((element != DataElement.SSF25) && (!requiredDataElementsForSchemaSelection.Contains(element)))  // making sure we don't calculate or incorporate the values of elements that should only be input from the user
                        items.Add(element);
                }
            }
            return items;
        }


        /// <summary>
        /// Scans derived clinical stage, derived pathologic stage and EXTRA tables. A column's
        /// IndexVar is kept when it falls between SSF25 and SEX in DataElement declaration order,
        /// is not primary site or histology, is not a schema-selection element, and is not already
        /// listed. Reordering the enum changes which columns count.
        /// </summary>
        List<DataElement> RequiredNonSSFDataElements() {
            List<DataElement> items = new List<DataElement>();
            for (int count = 0; count < Tables.Count; count++) {
                TNMTable table = Tables[count];
                TNMTableRole tableRole = table.Role;
                if ((tableRole == TNMTableRole.DERIVED_CLINICAL_STAGE) ||
                    (tableRole == TNMTableRole.DERIVED_PATHOLOGIC_STAGE) ||
                    (tableRole == TNMTableRole.EXTRA)){
                    for (int col = 0; col < table.NumColumns(); col++) {
						TNMTableColumn columnData = table.Columns[col];
						if ((columnData.IndexVar >= DataElement.SSF25) &&
							(columnData.IndexVar <= DataElement.SEX) &&
							(columnData.IndexVar != DataElement.PRIMARY_SITE) &&   // exception -- these are in the User Input Items and not calculated
							(columnData.IndexVar != DataElement.HIST_ICD_O_3) &&
							(!requiredDataElementsForSchemaSelection.Contains(columnData.IndexVar)) && // this element is not one of the schema selection ones above which cannot be changed
							(!items.Contains(columnData.IndexVar))) {  // Make sure we don't compute more than once.
							items.Add(columnData.IndexVar);
						}

                    }

                }
            }
            return items;
        }

	
        /// <summary>
        /// Order is fixed: the eight T, N, M and stage items, the two descriptors, the SSF
        /// elements, then the other derived inputs. The first and third groups take the index of
        /// the first table with the matching role; with no match, tableNumber keeps the TableInfo
        /// default. A missing NAACCR map entry leaves the default value.
        /// </summary>
        public List<TableInfo> RequiredDataItems() {
            List<TableInfo> itemsToProcess = new List<TableInfo>();

            List<DataElement> requiredImmediateItems = new List<DataElement>(); // Immediate items required - TNM and stage
            requiredImmediateItems.Add(DataElement.CLINICAL_T);
            requiredImmediateItems.Add(DataElement.CLINICAL_N);
            requiredImmediateItems.Add(DataElement.CLINICAL_M);
            requiredImmediateItems.Add(DataElement.CLINICAL_STAGE_GRP);
            requiredImmediateItems.Add(DataElement.PATHOLOGIC_T);
            requiredImmediateItems.Add(DataElement.PATHOLOGIC_N);
            requiredImmediateItems.Add(DataElement.PATHOLOGIC_M);
            requiredImmediateItems.Add(DataElement.PATHOLOGIC_STAGE_GRP);            
            foreach (DataElement el in requiredImmediateItems) {
                TableInfo newItem = new TableInfo();
                newItem.dataElement = el;
                GlobalData.elementNAACCRMap.TryGetValue(el, out newItem.naaccrItemNumber);
                TNMTableRole role = GlobalData.DataElementToTableRole(el);
                for (int tab = 0; tab < Tables.Count; tab++)
                    if (Tables[tab].Role == role) {
                        newItem.tableNumber = tab;
                        break;
                    }
                itemsToProcess.Add(newItem);
            }

			// The descriptor entries are built directly from -1, the element and a fixed number,
			// with no table search and no map lookup.
			TableInfo descriptor = new TableInfo(-1, DataElement.TNM_CLIN_DESCRIPTOR, 980);  // Clin descriptor default
			itemsToProcess.Add(descriptor);
			descriptor = new TableInfo(-1, DataElement.TNM_PATH_DESCRIPTOR, 920);			// path descriptor default
			itemsToProcess.Add(descriptor);

            List<DataElement> requiredSSFs = RequiredSSFDataElements();
            foreach (DataElement el in requiredSSFs) {
                TableInfo newItem = new TableInfo();
                newItem.dataElement = el;
                GlobalData.elementNAACCRMap.TryGetValue(el, out newItem.naaccrItemNumber);
                TNMTableRole role = GlobalData.DataElementToTableRole(el);
                for (int tab = 0; tab < Tables.Count; tab++)
                    if (Tables[tab].Role == role) {
                        newItem.tableNumber = tab;
                        break;
                    }
                itemsToProcess.Add(newItem);
            }

            List<DataElement> requiredDataItems = RequiredNonSSFDataElements();
            foreach (DataElement el in requiredDataItems) {
                TableInfo newItem = new TableInfo();
                newItem.dataElement = el;
                GlobalData.elementNAACCRMap.TryGetValue(el, out newItem.naaccrItemNumber);
                itemsToProcess.Add(newItem);
            }
            return itemsToProcess;
        } 


        /// <summary>
        /// Returns the first table with the role, or null when none has it.
        /// </summary>
        public TNMTable GetTableByRole(TNMTableRole role) {
            foreach (TNMTable tab in Tables) { 
                if (tab.Role == role)
                    return tab;
            }
            return null;
        }


        /// <summary>
        /// Throws to the caller if the directory cannot be created or writing fails.
        /// </summary>
        public void Save(String fileName) {
            DataContractSerializer serializer = new DataContractSerializer(typeof(TNMSchema));

            String name = Path.GetDirectoryName(fileName);
            // GetDirectoryName gives an empty result for a bare file name, and then nothing is
            // created and the file goes to the current directory.
            if (!String.IsNullOrEmpty(name)) {
                if (!Directory.Exists(name))
                    Directory.CreateDirectory(name);
            }

            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;
            settings.NewLineHandling = NewLineHandling.Entitize;
            using (XmlWriter writer = XmlWriter.Create(fileName, settings)) {
                serializer.WriteObject(writer, this);
            }
        }


        /// <summary>
        /// Returns null both for a missing file and for any read or parse failure, so the caller
        /// cannot tell which happened.
        /// </summary>
        static public TNMSchema Load(String fileName) {
            if (!File.Exists(fileName))
                return null;

            DataContractSerializer deserializer = new DataContractSerializer(typeof(TNMSchema));

            try {
                using (System.IO.FileStream readerFileStream = new FileStream(fileName, FileMode.Open)) {
                    System.Xml.XmlDictionaryReader reader = System.Xml.XmlDictionaryReader.CreateTextReader(readerFileStream, new XmlDictionaryReaderQuotas());
                    // ReadObject runs OnDeserialized before returning, so IntermediateVarMap is
                    // already an empty dictionary when the loop below adds to it.
                    TNMSchema schema = (TNMSchema)deserializer.ReadObject(reader, true);
                    // build the var map from the loaded schema

                    foreach (TNMTable tab in schema.Tables) {
                        // Each column variable at or after TUMORSIZE is mapped to the role of the
                        // first qualifying table that names it, and later tables that name it are
                        // ignored.
                        if (((tab.Role >= TNMTableRole.SSF1) && (tab.Role <= TNMTableRole.SSF25)) || (tab.Role == TNMTableRole.EXTRA)) {  // fix for this shortcoming of the UI code
                            foreach (TNMTableColumn col in tab.Columns) {
                                if ((col.IndexVar >= DataElement.TUMORSIZE) && (!schema.IntermediateVarMap.ContainsKey(col.IndexVar))) {
                                    schema.IntermediateVarMap.Add(col.IndexVar, tab.Role);
                                }
                            }
                        }
                    }
                    return schema;
                }
            } catch (Exception) {
                return null;
            }
        }		


		// Reset variables that may be uninitialized if read from an old schema file
        [OnDeserialized]
        void OnDeserialized(StreamingContext ctx) {
            // The serializer skips constructors and field initialisers, so members absent from an
            // older file stay null. These checks restore the constructor's defaults for ID and the
            // two collections.
            if (ID == null)
                ID = "";

			if (IntermediateVarMap == null)
				IntermediateVarMap = new Dictionary<DataElement, TNMTableRole>();

			// make sure this part is intialized if a schema happens to
			// be saved in the old format
			if (requiredDataElementsForSchemaSelection == null) {
				requiredDataElementsForSchemaSelection = new List<DataElement>();
			}


		} // deserialization initialization
	}


} // TNM_Staging
