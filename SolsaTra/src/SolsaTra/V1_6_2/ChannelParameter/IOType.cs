/*
 * Channel I/O classification; Undecided comes first, so it is the default value.
 */
namespace SolsaTra.V1_6_2.ChannelParameter
{
    public enum IOType
    {
        Undecided,
        Standard,
        Safety
    }
}
