/*
 * Declares the managed view of a COM type library for a log-on manager: imported interfaces for
 * the manager itself, the devices and dialogs registered with it, internal password storage, and a
 * password handler, plus four delegates for dialog events. Each interface is ComImport with a
 * fixed GUID, so a cast or QueryInterface on a native object succeeds only if that object exposes
 * the same IID. Passwords cross the boundary as ANSI strings paired with explicit lengths. The
 * interfaces suffixed 2 repeat device-class operations with the class as a BSTR string instead of
 * a System.Guid.
 */
namespace Interop.LogOnManager
{
    using System;
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// ComImport means the runtime never supplies a body; every call goes to the native object.
    /// TypeLibType 4160 combines the FDispatchable and FDual flags. Because no InterfaceType
    /// attribute is given, the interface is dual, so vtable slots follow declaration order and
    /// DispIds serve only late-bound calls; reordering or inserting members breaks early-bound
    /// calls.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(((System.Int16)(4160)))]
    [System.Runtime.InteropServices.GuidAttribute("DD69DA81-25FA-43E1-A713-0013E6C389A6")]
    public interface IDlgContainer
    {
        
        /// <summary>
        /// MarshalAs Error tags the int result as an HRESULT in an exported type library.
        /// PreserveSig is not set, so a failing native HRESULT still surfaces as a managed
        /// exception rather than as this return value.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(201)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Error)]
        int CloseRequest([System.Runtime.InteropServices.InAttribute()] TDlgResult aDlgButton);
        
        /// <summary>
        /// The caption is passed as a BSTR, and the managed string stays owned by the caller.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(202)]
        void SetCaption([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string aCaption);
    }
    
    /// <summary>
    /// Gives managed code a COM contract that it can either call on native devices or implement
    /// itself. The manager's AddLogOnDevice, RemoveLogOnDevice and AutoLogOnDevice take this type.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(((System.Int16)(4160)))]
    [System.Runtime.InteropServices.GuidAttribute("D7EAE424-4C79-41C2-B80B-1DC0C4229A3B")]
    public interface ILogOnDevice
    {
        
        /// <summary>
        /// LPStr converts the managed string to an ANSI buffer, so non-ANSI characters may not
        /// survive. aPwdLen is passed separately and is not derived from aPwd, so callers must keep
        /// the two consistent.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(201)]
        bool TryLogOn([System.Runtime.InteropServices.InAttribute()] int aUserLevel, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.LPStr)] string aPwd, [System.Runtime.InteropServices.InAttribute()] int aPwdLen);
        
        [System.Runtime.InteropServices.DispIdAttribute(202)]
        bool WriteToken([System.Runtime.InteropServices.InAttribute()] bool aReserve);
        
        [System.Runtime.InteropServices.DispIdAttribute(203)]
        bool IsTokenMaster();
        
        /// <summary>
        /// System.Guid marshals as the native 16-byte GUID struct. The runtime takes it from the
        /// hidden retval slot, because the native method returns an HRESULT.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(204)]
        System.Guid GetClassId();
        
        [System.Runtime.InteropServices.DispIdAttribute(205)]
        int GetBranchId();
        
        [System.Runtime.InteropServices.DispIdAttribute(206)]
        TUsrLevel CurrentUsrLevel();
        
        /// <summary>
        /// The returned BSTR is converted into a managed string, and the marshaler frees the native
        /// copy.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(208)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string GetName();
        
        /// <summary>
        /// DispId 221 breaks the numbering of its neighbours, but the vtable slot comes from this
        /// declaration's position between GetName and GetDeviceUsrLevelAndPwd, not from the DispId.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(221)]
        bool Online();
        
        /// <summary>
        /// All three results are out parameters, and the bool return reports whether they were
        /// filled. oPwd is read as an ANSI string, so oPwdLen is the only length reported alongside
        /// it.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(210)]
        bool GetDeviceUsrLevelAndPwd(out TUsrLevel oUsrLevel, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.LPStr)] out string oPwd, out int oPwdLen);
        
        [System.Runtime.InteropServices.DispIdAttribute(211)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string GetFullQualifiedTreePath();
        
        [System.Runtime.InteropServices.DispIdAttribute(212)]
        void ShowError([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string aMessage);
    }
    
    /// <summary>
    /// Dialog objects of this type are handed to ILogOnManagerInternal.AddLogOnDialog.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(((System.Int16)(4160)))]
    [System.Runtime.InteropServices.GuidAttribute("8B3CFABB-AB5D-4417-9CDB-D336A7880FC6")]
    public interface ILogOnDialog
    {
        
        /// <summary>
        /// PrepareRelease and Released occupy the first two slots, so declaration order must match
        /// the native interface.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(201)]
        void PrepareRelease();
        
        [System.Runtime.InteropServices.DispIdAttribute(202)]
        bool Released();
    }
    
    /// <summary>
    /// Declaration order starts at DispId 214 and only later returns to 205–213. Vtable slots
    /// follow this written order, so new members must be appended and existing ones never sorted by
    /// DispId.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(((System.Int16)(4160)))]
    [System.Runtime.InteropServices.GuidAttribute("BECCF9B7-814B-453A-9E19-661886EDE69D")]
    public interface ILogOnManager
    {
        
        [System.Runtime.InteropServices.DispIdAttribute(214)]
        void RevokeAll();
        
        /// <summary>
        /// RevokeDevice, RevokeLevel and RevokeDeviceAndLevel pick which stored entries to drop by
        /// Guid class, by level, or by both. ILogOnManager2 provides string-keyed variants of these
        /// calls.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(215)]
        void RevokeDevice([System.Runtime.InteropServices.InAttribute()] System.Guid aDeviceClass);
        
        [System.Runtime.InteropServices.DispIdAttribute(216)]
        void RevokeLevel([System.Runtime.InteropServices.InAttribute()] TUsrLevel aUserLevel);
        
        /// <summary>
        /// The count is keyed by the same class and level pair used by the internal AddPwd and the
        /// indexed GetPwd.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(217)]
        int GetPasswordCount([System.Runtime.InteropServices.InAttribute()] System.Guid aDeviceClass, [System.Runtime.InteropServices.InAttribute()] TUsrLevel aUserLevel);
        
        [System.Runtime.InteropServices.DispIdAttribute(205)]
        void PrepareRelease();
        
        /// <summary>
        /// Identical in shape to ILogOnDevice.TryLogOn, except that the first argument is a branch
        /// id rather than a raw level int. The entered password again crosses as ANSI with a
        /// caller-supplied length.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(206)]
        bool TryLogOn([System.Runtime.InteropServices.InAttribute()] int aBranchId, [System.Runtime.InteropServices.InAttribute()] TUsrLevel aUserLevel, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.LPStr)] string aEnteredPwd, [System.Runtime.InteropServices.InAttribute()] int aEnteredPwdLen);
        
        /// <summary>
        /// The three flags are passed by value as VARIANT_BOOL, the default for bool in COM
        /// interfaces.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(218)]
        void Init([System.Runtime.InteropServices.InAttribute()] bool aIgnoreDeviceClass, [System.Runtime.InteropServices.InAttribute()] bool aIgnoreUserLevel, [System.Runtime.InteropServices.InAttribute()] bool aControlToken);
        
        [System.Runtime.InteropServices.DispIdAttribute(219)]
        void RevokeDeviceAndLevel([System.Runtime.InteropServices.InAttribute()] System.Guid aDeviceClass, [System.Runtime.InteropServices.InAttribute()] TUsrLevel aUserLevel);
        
        /// <summary>
        /// MarshalAs Interface passes a COM interface pointer for the device. When a managed object
        /// implements ILogOnDevice, the runtime wraps it in a COM-callable wrapper so native code
        /// can call it.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(220)]
        bool AutoLogOnDevice([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)] ILogOnDevice aLogOnDevice, [System.Runtime.InteropServices.InAttribute()] bool aHandleToken);
        
        /// <summary>
        /// The result is a GUID and not an interface, so callers get an identifier rather than a
        /// dialog object.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(210)]
        System.Guid GetLogOnDlg();
        
        [System.Runtime.InteropServices.DispIdAttribute(211)]
        void AddLogOnDevice([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)] ILogOnDevice aLogOnDevice);
        
        [System.Runtime.InteropServices.DispIdAttribute(212)]
        void RemoveLogOnDevice([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)] ILogOnDevice aLogOnDevice);
        
        [System.Runtime.InteropServices.DispIdAttribute(213)]
        bool LogOnEnabled();
    }
    
    /// <summary>
    /// TypeLibType 4176 adds FHidden to the FDispatchable and FDual flags used elsewhere.
    /// ComConversionLoss marks that type information was lost on import. RemoveLogOnDialog is the
    /// one member here that takes a raw IntPtr.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.ComConversionLossAttribute()]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(((System.Int16)(4176)))]
    [System.Runtime.InteropServices.GuidAttribute("150F5E82-A498-406A-87F0-D429EB98645A")]
    public interface ILogOnManagerInternal
    {
        
        [System.Runtime.InteropServices.DispIdAttribute(208)]
        void AddPwd([System.Runtime.InteropServices.InAttribute()] System.Guid aDeviceClass, [System.Runtime.InteropServices.InAttribute()] TUsrLevel aUserLevel, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.LPStr)] string aPwd, [System.Runtime.InteropServices.InAttribute()] int aPwdLen);
        
        [System.Runtime.InteropServices.DispIdAttribute(202)]
        bool BranchOnline([System.Runtime.InteropServices.InAttribute()] int aBranchId);
        
        /// <summary>
        /// GetDeviceClass, GetUserLevel and GetPwd are indexed by aIndex. The valid range is set by
        /// the native side, and GetPasswordCount on ILogOnManager is the count this file exposes.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(203)]
        System.Guid GetDeviceClass([System.Runtime.InteropServices.InAttribute()] int aIndex);
        
        [System.Runtime.InteropServices.DispIdAttribute(204)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string GetPwd([System.Runtime.InteropServices.InAttribute()] int aIndex, [System.Runtime.InteropServices.InAttribute()] System.Guid aDeviceClass, [System.Runtime.InteropServices.InAttribute()] TUsrLevel aUserLevel);
        
        [System.Runtime.InteropServices.DispIdAttribute(205)]
        TUsrLevel GetUserLevel([System.Runtime.InteropServices.InAttribute()] int aIndex);
        
        [System.Runtime.InteropServices.DispIdAttribute(206)]
        void AddLogOnDialog([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)] ILogOnDialog aDialog);
        
        /// <summary>
        /// Unlike AddLogOnDialog, this takes an untyped IntPtr, so the caller must supply the
        /// native pointer itself. No ILogOnDialog wrapper is marshaled here.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(207)]
        void RemoveLogOnDialog([System.Runtime.InteropServices.InAttribute()] IntPtr aDialog);
    }
    
    /// <summary>
    /// Shares TypeLibType 4176 with ILogOnManagerInternal and mirrors its AddPwd, GetDeviceClass
    /// and GetPwd with the device class as a BSTR string.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(((System.Int16)(4176)))]
    [System.Runtime.InteropServices.GuidAttribute("30B63563-EDCC-4998-8CB8-D74AFBDDF3B0")]
    public interface ILogOnManagerInternal2
    {
        
        /// <summary>
        /// aDeviceClass is a BSTR, and aPwd is ANSI with an explicit length. For example, passing
        /// "abc" with length 3 keeps the length equal to the string's length.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(201)]
        void AddPwd2([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string aDeviceClass, [System.Runtime.InteropServices.InAttribute()] TUsrLevel aUserLevel, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.LPStr)] string aPwd, [System.Runtime.InteropServices.InAttribute()] int aPwdLen);
        
        [System.Runtime.InteropServices.DispIdAttribute(202)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string GetDeviceClass2([System.Runtime.InteropServices.InAttribute()] int aIndex);
        
        [System.Runtime.InteropServices.DispIdAttribute(203)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string GetPwd2([System.Runtime.InteropServices.InAttribute()] int aIndex, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string aDeviceClass, [System.Runtime.InteropServices.InAttribute()] TUsrLevel aUserLevel);
        
        /// <summary>
        /// Takes the same arguments as AddPwd2 and revokes the matching class, level and password
        /// entry.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(204)]
        void RevokeDeviceLevelAndPwd([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string aDeviceClass, [System.Runtime.InteropServices.InAttribute()] TUsrLevel aUserLevel, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.LPStr)] string aPwd, [System.Runtime.InteropServices.InAttribute()] int aPwdLen);
    }
    
    /// <summary>
    /// ComVisible(false) hides these delegates from COM. They are managed handler signatures whose
    /// names match IAF_LogOnEvents events.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public delegate void IAF_LogOnEvents_OnDeactivateEventHandler();
    
    [System.Runtime.InteropServices.ComVisible(false)]
    public delegate void IAF_LogOnEvents_OnDestroyEventHandler();
    
    /// <summary>
    /// Key is In/Out by ref, so a handler can read the pressed key and overwrite it before control
    /// returns.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public delegate void IAF_LogOnEvents_OnKeyPressEventHandler([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OutAttribute()] ref short Key);
    
    [System.Runtime.InteropServices.ComVisible(false)]
    public delegate void IAF_LogOnEvents_OnPaintEventHandler();
    
    /// <summary>
    /// Extends the manager contract with string device classes and a window handle. It is a
    /// separate IID, so it must be obtained by casting the same object.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(((System.Int16)(4160)))]
    [System.Runtime.InteropServices.GuidAttribute("BBD7D9AB-5B43-41D7-A422-1201C0A71493")]
    public interface ILogOnManager2
    {
        
        [System.Runtime.InteropServices.DispIdAttribute(201)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string GetDLLPath();
        
        [System.Runtime.InteropServices.DispIdAttribute(202)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string GetVersion();
        
        [System.Runtime.InteropServices.DispIdAttribute(203)]
        void RevokeDevice2([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string aDeviceClass);
        
        [System.Runtime.InteropServices.DispIdAttribute(204)]
        int GetPasswordCount2([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string aDeviceClass, [System.Runtime.InteropServices.InAttribute()] TUsrLevel aUserLevel);
        
        [System.Runtime.InteropServices.DispIdAttribute(205)]
        void RevokeDeviceAndLevel2([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string aDeviceClass, [System.Runtime.InteropServices.InAttribute()] TUsrLevel aUserLevel);
        
        /// <summary>
        /// aWndHandle is a 32-bit unsigned value; the other arguments are the same as in TryLogOn.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(206)]
        bool TryLogOn2([System.Runtime.InteropServices.InAttribute()] uint aWndHandle, [System.Runtime.InteropServices.InAttribute()] int aBranchId, [System.Runtime.InteropServices.InAttribute()] TUsrLevel aUserLevel, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.LPStr)] string aEnteredPwd, [System.Runtime.InteropServices.InAttribute()] int aEnteredPwdLen);
        
        /// <summary>
        /// The branch id and user level are the same pair TryLogOn takes, but no password is
        /// passed.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(207)]
        bool BranchMeetsUserLevel([System.Runtime.InteropServices.InAttribute()] int aBranchId, [System.Runtime.InteropServices.InAttribute()] TUsrLevel aUserLevel);
    }
    
    /// <summary>
    /// Adds a string form of the device class and a window-handle variant of the level and password
    /// query to ILogOnDevice.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(((System.Int16)(4160)))]
    [System.Runtime.InteropServices.GuidAttribute("08A4E7F4-E706-4ED4-B1D5-09512E255887")]
    public interface ILogOnDevice2
    {
        
        [System.Runtime.InteropServices.DispIdAttribute(201)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string GetStringClassId();
        
        /// <summary>
        /// ioUsrLevel is In/Out: the caller supplies a level and receives the device's level back.
        /// The password comes back as ANSI with its length in oPwdLen.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(202)]
        bool GetDeviceUsrLevelAndPwd2([System.Runtime.InteropServices.InAttribute()] uint aWndHandle, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OutAttribute()] ref TUsrLevel ioUsrLevel, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.LPStr)] out string oPwd, out int oPwdLen);
    }
    
    /// <summary>
    /// Every member takes a TUsrLevel first and returns a bool. Results that come back as out
    /// strings are valid only when that bool is true.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(((System.Int16)(4160)))]
    [System.Runtime.InteropServices.GuidAttribute("7F791307-C299-4684-B65D-FF4BAE248B8E")]
    public interface IPwdDLLHandler
    {
        
        [System.Runtime.InteropServices.DispIdAttribute(201)]
        bool ValidDLLApparent([System.Runtime.InteropServices.InAttribute()] TUsrLevel aUserLevel);
        
        [System.Runtime.InteropServices.DispIdAttribute(202)]
        bool GetUserName([System.Runtime.InteropServices.InAttribute()] TUsrLevel aUserLevel, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] out string oUserName);
        
        /// <summary>
        /// The entered password goes in as ANSI with aPwdLen. A second password and its length come
        /// back through oDevPwd and oDevPwdLen.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(203)]
        bool CheckDLLPassword([System.Runtime.InteropServices.InAttribute()] TUsrLevel aUserLevel, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.LPStr)] string aPwd, [System.Runtime.InteropServices.InAttribute()] int aPwdLen, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.LPStr)] out string oDevPwd, out int oDevPwdLen);
        
        /// <summary>
        /// Unlike CheckDLLPassword, no length accompanies aPwd here. The two out strings are
        /// marshaled as ANSI.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(204)]
        bool GetLevel3PwdsFromDLL([System.Runtime.InteropServices.InAttribute()] TUsrLevel aUserLevel, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.LPStr)] string aPwd, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.LPStr)] out string oPwdLevel3a, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.LPStr)] out string oPwdLevel3b);
        
        /// <summary>
        /// Returns one out password, marshaled as ANSI with no accompanying length.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(205)]
        bool GetLevel4PwdFromDLL([System.Runtime.InteropServices.InAttribute()] TUsrLevel aUserLevel, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.LPStr)] string aPwd, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.LPStr)] out string oPwdLevel4);
    }
}
