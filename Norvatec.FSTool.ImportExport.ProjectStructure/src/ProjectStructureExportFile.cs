/*
 * Saves a whole project tree to one XML file and loads it back. Serialize uses XmlSerializer to
 * write an instance and its XProject, and Deserialize parses such a file into a new instance. The
 * project's devices and channels appear as nested child elements.
 */
using System.IO;
using System.Xml.Serialization;

namespace Norvatec.FSTool.ImportExport.ProjectStructure
{
    public class ProjectStructureExportFile
    {
        private XProject _project;

        public XProject Project
        {
            get { return _project; }
            set { _project = value; }
        }

        public static void Serialize(ProjectStructureExportFile instance, string fileName)
        {
            var serializer = new XmlSerializer(typeof(ProjectStructureExportFile));
            // A StreamWriter opened on a path creates the file, or overwrites an existing one
            // rather than appending to it.
            using (TextWriter writer = new StreamWriter(fileName))
            {
                serializer.Serialize(writer, instance);
                writer.Close();
            }
        }

        public static ProjectStructureExportFile Deserialize(string fileName)
        {
            ProjectStructureExportFile instance;
            var serializer = new XmlSerializer(typeof(ProjectStructureExportFile));
            using (TextReader reader = new StreamReader(fileName))
            {
                instance = (ProjectStructureExportFile)serializer.Deserialize(reader);
                reader.Close();
            }

            return instance;
        }
    }
}
