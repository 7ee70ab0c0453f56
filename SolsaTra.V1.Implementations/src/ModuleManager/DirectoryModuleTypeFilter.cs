/*
 * Filters module types by where their assembly lies. The string overload compares the directory of
 * the code base with Directory, either exactly or, when SearchRecursive is set, as a prefix. The
 * overload taking a module type object accepts every type.
 */
using System;
using System.Collections.Generic;
using System.IO;
using FSModuleManager;

namespace SolsaTra.V1.Implementations.ModuleManager
{
    /// <summary>Accepts the module types whose assembly lies in <see cref="Directory"/> (or below it, if recursive).</summary>
    public class DirectoryModuleTypeFilter : IModuleTypeFilter
    {
        public string Directory { get; set; }

        public bool SearchRecursive { get; set; }

        public bool SatisfiesFilter(IFdtModuleType moduleType)
        {
            return true;
        }

        public bool SatisfiesFilter(string requiredBusCategory, string codeBase, IList<string> compatibleSolsaTraVersions, bool isHead)
        {
            // Both sides end in exactly one separator, so "C:\Mods" and "C:\Mods\" match alike,
            // and the prefix test can't accept a sibling such as "C:\Mods2\".
            string directory = Path.GetFullPath(Directory).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string codeBaseDirectory = Path.GetDirectoryName(Path.GetFullPath(codeBase)) + Path.DirectorySeparatorChar;
            return SearchRecursive
                ? codeBaseDirectory.StartsWith(directory, StringComparison.OrdinalIgnoreCase)
                : string.Equals(codeBaseDirectory, directory, StringComparison.OrdinalIgnoreCase);
        }
    }
}
