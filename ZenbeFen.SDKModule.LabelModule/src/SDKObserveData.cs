/*
 * Pairs an SDK observer with its integer handle so both travel together; Release clears the
 * observer reference and sets the handle to -1, so both getters return the cleared values
 * afterwards.
 */
using SDKTYPELIBLib;

namespace ZenbeFen.SDKModule.LabelModule  
{
	public class SDKObserveData
	{
    //Handle to an observer.
    SDKTYPELIBLib.ISDKObserver _Observer;
    public SDKTYPELIBLib.ISDKObserver Observer {get {return _Observer;}}
    //Observer handle
    int _iObserverHandle;
    public int ObserverHandle {get {return _iObserverHandle;}}

    public SDKObserveData(SDKTYPELIBLib.ISDKObserver pObserver, int hObserve)
    {
      _Observer = pObserver;
      _iObserverHandle = hObserve;
    }

    public void Release()
    {
      _Observer = null ;
      _iObserverHandle = -1;
    }
	}
}
