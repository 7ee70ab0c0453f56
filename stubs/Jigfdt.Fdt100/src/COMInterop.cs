// Stand-in for the persistence part of the FDT 1.x interop assembly (Jigfdt.COMInterop):
// plain managed declarations of IPersist, IPersistStreamInit, IPersistPropertyBag,
// IPropertyBag and IErrorLog with the members this tree implements or calls.
using System;
using System.Runtime.InteropServices;

namespace Jigfdt.COMInterop
{
    public interface UCOMIPersist
    {
        void GetClassID(out Guid pClassID);
    }

    public interface UCOMIPersistStreamInit
    {
        void GetClassID(out Guid pClassID);
        int IsDirty();
        void Load(UCOMIStream pstm);
        void Save(UCOMIStream pstm, bool fClearDirty);
        void GetSizeMax(out long pcbSize);
        void InitNew();
    }

    public interface UCOMIPersistPropertyBag
    {
        void GetClassID(out Guid pClassID);
        void InitNew();
        void Load(UCOMIPropertyBag pPropBag, UCOMIErrorLog pErrorLog);
        void Save(UCOMIPropertyBag pPropBag, bool fClearDirty, bool fSaveAllProperties);
    }

    public interface UCOMIPropertyBag
    {
        void Read(string pszPropName, out object pVar, UCOMIErrorLog pErrorLog);
        void Write(string pszPropName, ref object pVar);
    }

    public interface UCOMIErrorLog
    {
    }
}
