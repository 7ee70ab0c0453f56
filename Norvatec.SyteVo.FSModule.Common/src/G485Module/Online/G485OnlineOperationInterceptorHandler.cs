namespace Norvatec.SyteVo.FSModule.G485Module.Online
{
    /// <summary>Takes part in the station's online operations (a later work item).</summary>
    public class G485OnlineOperationInterceptorHandler
    {
    }
}
