using System;
using SolsaTra.V1.PI;

namespace Norvatec.SyteVo.FSRouting.Interfaces.Common
{
    /// <summary>The routings of one direction of a gateway.</summary>
    public interface IRouter
    {
        /// <summary>After the device routing was brought up to date.</summary>
        event EventHandler RoutingsChanged;

        /// <summary>The process-image byte routed with the field block byte; null if none.</summary>
        ByteLocation? GetRouting(FBByteLocation fbByte);

        /// <summary>Replaces the routings with the default routings of the current configuration.</summary>
        void LoadDefaultRoutings();

        void RemoveRouting(FBByteLocation fbByte);
    }
}
