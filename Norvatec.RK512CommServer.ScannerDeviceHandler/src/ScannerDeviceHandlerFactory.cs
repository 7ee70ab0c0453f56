/*
 * Supplies four scanner device handlers to the scan framework, in this order: S3T, S3H, S3H Mini
 * and S3T cold store.
 */
using System.Collections.Generic;
using Norvatec.CommDtm.RK512CommServer.Interfaces.DeviceScan;
using Norvatec.RK512CommServer.ScannerDeviceHandler.S3HDevice;
using Norvatec.RK512CommServer.ScannerDeviceHandler.S3TDevice;

namespace Norvatec.RK512CommServer.ScannerDeviceHandler
{
    /// <summary>
    /// Device handler factory for scanning configurations of S3T and S3H.
    /// </summary>
    public sealed class ScannerDeviceHandlerFactory : IDeviceHandlerFactory
    {
        #region IDeviceHandlerFactory members

        /// <summary>
        /// Yields handlers lazily, so each enumeration builds a new set of instances.
        /// </summary>
        public IEnumerable<IDeviceHandler> CreateHandlers()
        {
            yield return new S3TDeviceHandler();
            yield return new S3HDeviceHandler();
            yield return new S3HMiniDeviceHandler();
            yield return new S3TColdStoreDeviceHandler();
        }

        #endregion
    }
}
