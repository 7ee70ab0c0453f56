/*
 * Enumerates four OPC value types: bool, integer, enumeration and floating point.
 */
#region using

#endregion

namespace SolsaTra.V1_5_0.Module.Opc
{
    public enum OpcDataType
    {
        Bool,
        Int,
        Enum,
        Float
    }
}
