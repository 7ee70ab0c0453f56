/*
 * Kinds of project change; Unknown is set explicitly to 0, so it is the default value.
 */
namespace SolsaTra.V1_6_1.Station.Configuration
{
    public enum ProjectChangeType
    {
        Unknown = 0,
        ScidRelevant,
        ScidChanged,
        UIData,
    }
}
