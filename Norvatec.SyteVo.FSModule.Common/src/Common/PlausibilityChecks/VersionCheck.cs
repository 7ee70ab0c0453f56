using System;
using System.Reflection;
using SolsaTra.V1.Module.Versions;
using SolsaTra.V1.PlausibilityCheck;

namespace Norvatec.SyteVo.FSModule.Common.PlausibilityChecks
{
    /// <summary>Whether a module configuration stored by some tool version can be loaded.</summary>
    public static class VersionCheck
    {
        /// <summary>
        /// A configuration loads if it was stored with the same major version of the assembly and not with
        /// a newer one: other major versions keep their configuration in another form.
        /// </summary>
        public static bool IsCompatibleToolVersion(Assembly assembly, Version storedVersion)
        {
            Version current = new ToolVersion(assembly).ToVersion();
            return storedVersion.Major == current.Major && storedVersion <= current;
        }
    }

    /// <summary>A module configuration was not loaded: it was stored with an incompatible tool version.</summary>
    public class NewerVersionLoadedPlausibility : PlausibilityResult
    {
        public NewerVersionLoadedPlausibility(Version storedVersion)
        {
            StoredVersion = storedVersion;
            State = PlausibilityState.Invalid;
        }

        public Version StoredVersion { get; }
    }
}
