/*
 * Supplies the module manager with candidate assemblies: every DLL in Directory, and in its
 * subfolders when SearchRecursive is set.
 */
using System.Collections.Generic;
using System.IO;
using FSModuleManager;

namespace SolsaTra.V1.Implementations.ModuleManager
{
    /// <summary>Registers the module types of all assemblies in <see cref="Directory"/> (and below it, if recursive).</summary>
    public class DirectoryRegistrationStrategy : IRegistrationStrategy
    {
        public string Directory { get; set; }

        public bool SearchRecursive { get; set; }

        public void FindModuleAssemblies(IList<string> result)
        {
            // Appends to the caller's list without clearing it, and adds every *.dll found whether
            // or not it holds module types.
            foreach (string file in System.IO.Directory.GetFiles(Directory, "*.dll",
                         SearchRecursive ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly))
            {
                result.Add(file);
            }
        }

        /// <summary>
        /// Vetoes nothing here; subclasses override this to drop types.
        /// </summary>
        public virtual bool CancelRegistration(IFdtModuleType moduleType)
        {
            return false;
        }
    }
}
