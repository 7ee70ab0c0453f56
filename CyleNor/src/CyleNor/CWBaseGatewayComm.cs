/*
 * Abstract base that only forwards the async-mode flag to CWBaseCommFDTCommEvents.
 */
namespace CyleNor
{
  public abstract class CWBaseGatewayComm : CWBaseCommFDTCommEvents
  {
    #region Constructor/Destructor
    public CWBaseGatewayComm(bool bAsyncMode)
      : base(bAsyncMode)
    {
    }
    #endregion
  }
}
