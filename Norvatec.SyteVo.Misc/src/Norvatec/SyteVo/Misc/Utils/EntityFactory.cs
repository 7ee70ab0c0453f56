using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Norvatec.SyteVo.Misc.Utils
{
    /// <summary>
    /// Reads and writes one kind of XML file. A file is checked against the schemas named in
    /// <see cref="SchemaInfos"/> (embedded resources) before it is turned into an object.
    /// </summary>
    public abstract class EntityFactory<T> where T : class
    {
        private XmlSchemaSet _schemas;

        protected SchemaInfo[] SchemaInfos { get; set; }

        /// <summary>Reads the file; a file that breaks the schemas throws XmlSchemaValidationException.</summary>
        public T Load(string fileName)
        {
            string xml = File.ReadAllText(fileName);
            Validate(xml);
            return Deserialize(xml);
        }

        /// <summary>Reads the document from a stream (an embedded resource), checked as <see cref="Load(string)"/> does.</summary>
        public T Load(Stream stream)
        {
            string xml = new StreamReader(stream).ReadToEnd();
            Validate(xml);
            return Deserialize(xml);
        }

        /// <summary>Writes the object; the text that Serialize gives declares UTF-16, so it is written so.</summary>
        public void Save(T data, string fileName)
        {
            File.WriteAllText(fileName, Serialize(data), Encoding.Unicode);
        }

        protected virtual string Serialize(T data)
        {
            XmlSerializer serializer = XmlSerializerCreator.Create<T>();
            using (StringWriter writer = new StringWriter(CultureInfo.InvariantCulture))
            {
                serializer.Serialize(writer, data);
                return writer.ToString();
            }
        }

        protected virtual T Deserialize(string xml)
        {
            using (StringReader reader = new StringReader(xml))
            {
                return (T)XmlSerializerCreator.Create<T>().Deserialize(reader);
            }
        }

        private void Validate(string xml)
        {
            XmlReaderSettings settings = new XmlReaderSettings();
            settings.ValidationType = ValidationType.Schema;
            settings.Schemas = Schemas;
            // Warnings too: an element that no schema declares (e.g. a root in another namespace)
            // is only a warning, and such a file is not one of ours.
            settings.ValidationFlags |= XmlSchemaValidationFlags.ReportValidationWarnings;
            settings.ValidationEventHandler += (sender, e) => { throw e.Exception; };
            using (XmlReader reader = XmlReader.Create(new StringReader(xml), settings))
            {
                while (reader.Read())
                {
                }
            }
        }

        private XmlSchemaSet Schemas
        {
            get
            {
                if (_schemas == null)
                {
                    XmlSchemaSet schemas = new XmlSchemaSet();
                    foreach (SchemaInfo info in SchemaInfos)
                    {
                        using (Stream stream = info.Assembly.GetManifestResourceStream(info.ResourceName))
                        {
                            if (stream == null)
                            {
                                throw new FileNotFoundException("Schema resource not found", info.ResourceName);
                            }
                            schemas.Add(info.TargetNamespace, XmlReader.Create(stream));
                        }
                    }
                    schemas.Compile();
                    _schemas = schemas;
                }
                return _schemas;
            }
        }
    }
}
