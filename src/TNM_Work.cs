/*
 * Keeps a work file as XML that lists schema file names, with each schema saved as its own file in
 * a Schemas folder next to it. Save rebuilds the name list from the loaded schemas, writes every
 * schema, and then writes the top-level file. Load reads that file back and reloads each named
 * schema from the same folder. Only schemaFileNames is a data member, so fileName and schemaList
 * are filled in again on load.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml;
using System.IO;

namespace TNM_Staging
{
    [DataContract]
    class TNM_Work
    {
        public string fileName;

        [DataMember]
        public List<string> schemaFileNames;
        public List<TNMSchema> schemaList;

        public TNM_Work()
        {
            fileName = "";
            schemaFileNames = new List<string>();
            schemaList = new List<TNMSchema>();
        }

        public void Save()
        {
            // Cleared first so the saved names mirror schemaList exactly, in the same order.
            schemaFileNames.Clear();
            foreach (TNMSchema schema in schemaList)
            {
                schemaFileNames.Add(schema.FileName());
            }

            // First save all of the schemas.
            string schemaDirectory = System.IO.Path.GetDirectoryName(fileName);
            // For example, a fileName of C:\w\a.xml puts each schema at C:\w\Schemas\ followed by
            // its FileName().
            schemaDirectory = System.IO.Path.Combine(schemaDirectory, "Schemas");
            foreach (TNMSchema schema in schemaList)
            {
                string schemaFile = Path.Combine(schemaDirectory, schema.FileName());
                schema.Save(schemaFile);
            }

            // Next save the top level object.
            DataContractSerializer ser = new DataContractSerializer(typeof(TNM_Work));
            string directoryPath = System.IO.Path.GetDirectoryName(fileName);
            if (!System.IO.Directory.Exists(directoryPath))
            {
                System.IO.Directory.CreateDirectory(directoryPath);
            }

            XmlWriterSettings xmlWriterSettings = new XmlWriterSettings()
            {
                Indent = true
            };
            using (XmlWriter writer = XmlWriter.Create(fileName, xmlWriterSettings))
            {
                ser.WriteObject(writer, this);
            }
        }

        public static TNM_Work Load(string fileName)
        {
            // A missing file returns null instead of throwing, the same result as a failed read.
            if (!File.Exists(fileName))
                return null;

            // Deserialize 
            DataContractSerializer ser = new DataContractSerializer(typeof(TNM_Work));
            try
            {
                using (FileStream fileStream = new FileStream(fileName, FileMode.Open))
                {
                    XmlDictionaryReader reader = XmlDictionaryReader.CreateTextReader(fileStream, new XmlDictionaryReaderQuotas());
                    // Passing true makes the reader check that the root element matches the
                    // TNM_Work contract.
                    TNM_Work retVal  = (TNM_Work) ser.ReadObject(reader, true);

                    // The serializer does not run the constructor, so fields absent from the XML
                    // come back null. schemaList is never written, so it is always null here, and
                    // this guard lets the loop below add to it.
                    if (retVal.schemaFileNames == null)
                        retVal.schemaFileNames = new List<string>();
                    if (retVal.schemaList == null)
                        retVal.schemaList = new List<TNMSchema>();

                    // fileName is not serialized, so it is taken from the path that was read.
                    retVal.fileName = fileName;

                    string schemaDirectory = System.IO.Path.GetDirectoryName(fileName);
                    schemaDirectory = System.IO.Path.Combine(schemaDirectory, "Schemas");
                    foreach (string schemaFileName in retVal.schemaFileNames)
                    {
                        TNMSchema schema = TNMSchema.Load(System.IO.Path.Combine(schemaDirectory, schemaFileName));
                        retVal.schemaList.Add(schema);
                    }

                    return retVal;
                }
            }
            catch (Exception)
            {
                // Any failure, including a failed schema load, discards the whole work and returns
                // null.
                return null;
            }
        }
    }
}
