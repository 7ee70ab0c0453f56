using System.Linq;

namespace SolsaTra
{
    /// <summary>
    /// This class contains all available interface versions of the SolsaTra.
    /// If a module supports a specific interface it should return the alias in the class, not a specific version.
    /// 
    /// Try to keep the list of versions in ascending order.
    /// If possible, use 'historized interfaces' from the SolsaTra.V<interface version> namespaces.
    /// Don't forget to increment the version numbers in *.version for the FS.Core project, and every module project you changed.
    /// </summary>
    public static class SolsaTraVersions
    {
        public static readonly string V1 = "1";
        public static readonly string V1_3_2 = "1.3.2";
        public static readonly string V1_4_0 = "1.4.0";
        public static readonly string V1_4_1 = "1.4.1"; // interface newly introduced - no backward compatible to 1.4.0
        public static readonly string V1_5_0 = "1.5.0";
        public static readonly string V1_6_0 = "1.6.0";
        public static readonly string V1_6_1 = "1.6.1";
        public static readonly string V1_6_2 = "1.6.2";
        public static readonly string V1_6_3 = "1.6.3";
    }
}
