// Stand-in for the CWLicenseServer COM licence server (clsServer / clsServerClass).
// It always refuses: no client is attached and no action is allowed.
namespace CWLicenseServer
{
    public interface clsServer
    {
        int Version { get; }
        bool AttachClient(ref int threadId, ref string devdesc, ref object nullRet, ref object countStr, ref object proofSystemData);
        void DetachClient();
        bool IsActionAllowed(ref string nullRet, ref string function);
    }

    public class clsServerClass : clsServer
    {
        public int Version { get { return 0; } }

        public bool AttachClient(ref int threadId, ref string devdesc, ref object nullRet, ref object countStr, ref object proofSystemData)
        {
            return false;
        }

        public void DetachClient()
        {
        }

        public bool IsActionAllowed(ref string nullRet, ref string function)
        {
            return false;
        }
    }
}
