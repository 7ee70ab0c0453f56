using System.Collections.Generic;
using SolsaTra.V1.Module.Module;

namespace SolsaTra.V1_5_0.Station.Configuration
{
    public class ModuleImportInfo
    {
        public ModuleImportInfo()
        {
            Elements = new List<ElementImportInfo>();
        }

        /// <summary>
        /// The target of the import.
        /// The imported elements will be moved to the IO list of this module.
        /// </summary>
        public IModule TargetModule { get; set; }

        public List<ElementImportInfo> Elements { get; private set; }

        public override string ToString()
        {
            return string.Format("Import {0} elements to module {1}", Elements.Count, TargetModule);
        }
    }
}
