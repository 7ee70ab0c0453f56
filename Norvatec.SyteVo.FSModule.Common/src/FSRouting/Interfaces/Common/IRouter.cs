namespace Norvatec.SyteVo.FSRouting.Interfaces.Common
{
    /// <summary>The routings of one direction of a gateway.</summary>
    public interface IRouter
    {
        /// <summary>Replaces the routings with the default routings of the current configuration.</summary>
        void LoadDefaultRoutings();

        void RemoveRouting(FBByteLocation fbByte);
    }
}
