// Stand-in for the CWBASEINTERFACESLib COM type library of the external GUI container
// (CWGUICONTAINER.GUIContainer7, not part of this tree): plain interface declarations
// only, with the members the DTM base framework implements or calls.
namespace CWBASEINTERFACESLib
{
    public interface ICWGUIConnProvider
    {
        ICWGUIConnector GetGuiConnector();
    }

    public interface ICWGUIConnector
    {
        bool OnInit(string invokeId, string functionCall);
        string GetInnerControlGUID(string invokeId, string functionCall);
        void OnInnerControlCreated(string invokeId, object ctlInner);
        bool OnPrepareToRelease(string invokeId);
        void OnError(string invokeId, string message);
    }

    public interface ICWGUIConnector2
    {
        void SetGuiInformer(string invokeId, ICWGUIInformer pInformer);
    }

    public interface ICWGUIInformer
    {
        void OnStateChanged(int fdtState);
        void SetCustomLock(byte red, byte green, byte blue, string imagePath, bool transparent);
        void SetStatusPart(int part, int iconId, string text);
        void SetLock(bool locked);
    }
}
