/*
 * Exposes three parameterless online actions: disconnect, download and scan.
 */
namespace SolsaTra.V1_5_0.Dtm
{
    public interface IFdtOnlineOperations
    {
        void PerformDisconnect();
        void PerformDownload();
        void PerformScan();
    }
}
