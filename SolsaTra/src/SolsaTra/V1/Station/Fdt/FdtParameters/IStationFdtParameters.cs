/*
 * Reads a named parameter at a DTM address as a string and receives the new string value when that
 * parameter changes.
 */
namespace SolsaTra.V1.Station.Fdt.FdtParameters
{
    public interface IStationFdtParameters
    {
        string GetParameter(DtmAddress dtmAddress, string parameterName);
        void OnParameterChanged(DtmAddress dtmAddress, string parameterName, string parameterValue);
    }
}
