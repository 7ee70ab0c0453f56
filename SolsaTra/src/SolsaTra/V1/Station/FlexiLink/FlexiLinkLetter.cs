/*
 * Identifies FlexiLink stations A to D as the values 1 to 4; Unknown is 0.
 */
using SolsaTra.V1.Obfuscation;

namespace SolsaTra.V1.Station.FlexiLink
{
    [DontObfuscate(Reason = "For debugging purposes the enum should not be obfuscated.")]
    public enum FlexiLinkLetter
    {
        Unknown = 0,
        StationA,
        StationB,
        StationC,
        StationD
    }
}
