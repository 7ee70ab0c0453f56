/*
 * Asks the DTM at an address for a named parameter and gets its value as a string.
 */
namespace SolsaTra.V1.Station.Fdt.FdtParameters
{
    public interface IDtmFdtParameters
    {
        string RequestParameter(DtmAddress dtmAddress, string parameterName);
    }
}
