/*
 * Holds the known string values of a location's Kind; CpuMarker is the only one defined here.
 */
namespace SolsaTra.V1.Implementations.PI
{
    /// <summary>Values of <see cref="SolsaTra.V1.PI.IPILocation.Kind"/>.</summary>
    public static class PILocationKind
    {
        public const string CpuMarker = "CpuMarker";
    }
}
