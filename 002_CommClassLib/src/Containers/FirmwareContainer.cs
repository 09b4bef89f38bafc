/*
 * Loads firmware records from hex files or from an XML container, and saves them as XML with an
 * MD5 check value. Hex loading builds one FWRecord per file through HexContainer and
 * FirmwareSerializer. SaveXml writes a Version element, one FWRecord element per record and then
 * an MD5 element. That element holds the Base64 MD5 of the document as it stood before the element
 * was added. LoadXml removes the MD5 element, recomputes the hash and compares, then splits the
 * records into containers of two each. SaveXmlLegacy writes just the record list, with no version
 * or check value.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.XPath;
using System.Text;
using System.Collections.Generic;

using CommClassLib.Bootload;
using CommClassLib.Hex;
using CommClassLib.Device;
using System.Security.Cryptography;

namespace CommClassLib.Containers
{
    public class FirmwareContainer
    {        
        /// <summary>
        /// Версия контейнера
        /// </summary>
        public string Version { get; set; }

        /// <summary>
        /// Records keep the order of their sources: the order of the paths given, or of the
        /// elements in the file.
        /// </summary>
        public List<FWRecord> Records;

        /// <summary>
        /// Конструктор
        /// </summary>
        public FirmwareContainer()
        {
            // New containers carry version "2.0". LoadXml overwrites it with the file's value.
            Version = "2.0";
            Records = new List<FWRecord>();            
        }

        /// <summary>
        /// Путь, где хранится контейнер
        /// </summary>
        public string FilePath { get; protected set; }

        public event EventHandler Loaded;

        /// <summary>
        /// LoadXml raises this for each container it builds.
        /// </summary>
        protected void OnLoaded()
        {
            if (Loaded != null)
                Loaded(this, null);
        }

        #region Hex

        /// <summary>
        /// Empty path strings are skipped. The first file that fails adds a null record and then
        /// throws, and the out container keeps the records loaded before that failure.
        /// </summary>
        public static FirmwareContainer LoadHex(out FirmwareContainer container, IEnumerable<string> pathes)
        {
            container = new FirmwareContainer();
            foreach (string path in pathes)
            {
                if (path == "")
                    continue;                
                try
                {
                    FWRecord rec = LoadHexRec(path);
                    container.Records.Add(rec); 
                }
                catch
                {
                    container.Records.Add(null);
                    throw new Exception("Файл повреждён, или имеет неизвестный формат" + "\nПуть: " + path);
                }
            }
            return container;
        }
        /// <summary>
        /// A file that fails is silently skipped. The result is true once at least one file loads.
        /// </summary>
        public static bool TryLoadHex(out FirmwareContainer container, IEnumerable<string> pathes)
        {
            bool isLoaded = false;
            container = new FirmwareContainer();
            foreach (string path in pathes)
            {
                if (path == "")
                    continue;              
                try
                {
                    FWRecord rec = LoadHexRec(path);
                    container.Records.Add(rec);
                    isLoaded = true;
                }
                catch { }
            }
            // When nothing loaded, including an empty list or only empty paths, container is null.
            if (!isLoaded) container = null;
            return isLoaded;
        }
        public static FWRecord LoadHexRec(string path)
        {
            FWRecord rec = new FWRecord();
            HexContainer hexC = HexContainer.Load(path);
            FirmwareSerializer ser = new FirmwareSerializer(rec);
            ser.Deserialize(hexC);
            return rec;
        }
        #endregion hex

        #region XML
        public static FirmwareContainer[] LoadXml(string path)
        {
            //Validating the MD5 data...
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(path);
            XmlElement xRoot = doc.DocumentElement;
            // Files without an MD5 element skip the check entirely.
            var node = xRoot.SelectSingleNode("MD5");

            if (node != null)
            {
                string OriginalHash = node.InnerText;
                xRoot.RemoveChild(node);

                // The MD5 element is removed first, so the hash covers the same content that
                // SaveXml hashed before appending it. Any mismatch throws.
                string Hash = GetHash(doc.InnerXml);
                if (!OriginalHash.Equals(Hash))
                    throw new Exception();
            }
            
            // Stays empty when the file has no Version element.
            string version = "";
            List<FWRecord> records = new List<FWRecord>();
            for (int i = 0; i < xRoot.ChildNodes.Count; i++)
            {
                XmlNode child = xRoot.ChildNodes[i];
                switch (child.Name)
                {
                    // Elements other than FWRecord and Version, such as the MD5 element, are
                    // ignored here.
                    case "FWRecord":
                        FWRecord rec = LoadXml_ConvertNode<FWRecord>(child);
                        records.Add(rec);
                        break;
                    case "Version":
                        version = child.InnerText;
                        break;
                }
            }

            List<FirmwareContainer> v = new List<FirmwareContainer>();
            // Records are paired in file order. Five records give three containers, holding
            // records 0 and 1, 2 and 3, and 4 alone. Each container shares the same version and
            // path.
            for (int i = 0; i < records.Count; i += 2)
            {
                FirmwareContainer cntr = new FirmwareContainer();
                cntr.Records.Add(records[i]);
                if (i + 1 < records.Count)
                    cntr.Records.Add(records[i + 1]);
                cntr.Version = version;
                cntr.FilePath = path;

                v.Add(cntr);

                cntr.OnLoaded();
            }

            return v.ToArray();
        }

        private static T LoadXml_ConvertNode<T>(XmlNode node) where T : class
        {
            MemoryStream stm = new MemoryStream();
            StreamWriter stw = new StreamWriter(stm);
            // The node is written out as a standalone document. XmlSerializer for T expects the
            // root to be named after T, which SaveXml ensures.
            stw.Write(node.OuterXml);
            stw.Flush();
            
            stm.Position = 0;
            
            XmlSerializer ser = new XmlSerializer(typeof(T));
            T result = ser.Deserialize(stm) as T;
            return result;
        }

        public void SaveXml(string path)
        {            
            XmlDocument doc = new XmlDocument();
            
            XmlElement xContainer = doc.CreateElement("FirmwareContainer");
            doc.AppendChild(xContainer);            
                        
            XmlDeclaration xmldecl = doc.CreateXmlDeclaration("1.0", "UTF-8", null);
            doc.InsertBefore(xmldecl, xContainer);

            #region version
            XmlNode version = doc.CreateNode(XmlNodeType.Element, "Version", "");
            // Only the inner content of the serialized string is kept, so the element reads back
            // as plain text through InnerText.
            version.InnerXml = SaveXml_Serialize(Version);
            xContainer.AppendChild(version);
            #endregion version

            #region records
            for (int i = 0; i < Records.Count; i++)
            {
                FWRecord record = Records[i];

                // The element is named after the record's runtime type, so that LoadXml's switch
                // and XmlSerializer recognise it as FWRecord.
                XmlNode node = doc.CreateNode(XmlNodeType.Element, record.GetType().Name, "");                
                node.InnerXml = SaveXml_Serialize(record);
                xContainer.AppendChild(node);
            }
            #endregion records
            
            // The hash covers the declaration, the version and all records, but not the MD5
            // element appended next.
            string Hash = GetHash(doc.InnerXml);
            XmlNode md5 = doc.CreateNode(XmlNodeType.Element, "MD5", "");
            md5.InnerXml = SaveXml_Serialize(Hash);
            xContainer.AppendChild(md5);

            doc.Save(path);            
            FilePath = path;
        }

        public void SaveXmlLegacy(string path)
        {
            // Writes an ArrayOfFWRecord root with FWRecord children. LoadXml can read this form,
            // with no MD5 check and an empty version.
            XmlSerializer serializer = new XmlSerializer(typeof(List<FWRecord>));
            FileStream fs = System.IO.File.Create(path);
            serializer.Serialize(fs, Records);
            fs.Close();            
            FilePath = path;
        }

        /// <summary>
        /// Serializes any value as object with its runtime type known, producing an anyType wrapper
        /// element. Only that wrapper's inner XML is returned, without the wrapper's namespace
        /// declarations.
        /// </summary>
        public string SaveXml_Serialize(object value)
        {
            var doc = new XmlDocument();
            var nav = doc.CreateNavigator();
            var nameSpace = new XmlSerializerNamespaces();
            nameSpace.Add("", "");
            using (var writer = nav.AppendChild())
            {
                var xmlSerializer = new XmlSerializer(typeof(object), new[] { value.GetType() });
                writer.WriteWhitespace(string.Empty);
                xmlSerializer.Serialize(writer, value, nameSpace);
                writer.Close();
            }
            // The wrapper element itself is dropped, and the caller places the content under its
            // own element.
            var result = doc.ChildNodes[0].InnerXml; // remove the xmlns:xsd...

            return result;
        }
        #endregion xml

        /// <summary>
        /// MD5 of the UTF-8 bytes gives 16 bytes, which Base64 turns into a 24-character string
        /// ending in "==".
        /// </summary>
        public static string GetHash(string input)
        {
            var md5 = MD5.Create();
            byte[] hashBytes = md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes(input));

            string hash = Convert.ToBase64String(hashBytes);
            return hash;
        }
    }

    /// <summary>
    /// Public fields, so XmlSerializer writes each one as a child element in declaration order.
    /// </summary>
    public class FWRecord
    {
        public t_header_struct Header;

        public byte AppArea;

        public uint[] Key;

        public List<FirmwareBlock> Firmware;
    }
}
