/*
 * Marks an online operation interception as starting, in progress or ended; During is 2, after
 * Ended.
 */
namespace SolsaTra.V1.Station.Online
{
    public enum OnlineOperationInterceptionKind
    {
        Starting,
        Ended,
        During,
    };
}
