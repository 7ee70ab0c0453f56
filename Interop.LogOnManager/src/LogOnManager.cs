/*
 * Declares the managed face of a COM log-on component. LogOnManagerClass has no managed method
 * bodies, so the runtime forwards each call to the COM object created from the class's CLSID. The
 * enums supply the integer codes that cross that boundary. A caller creates the class with new and
 * then calls it directly or through any of the interfaces it lists. No call order is enforced in
 * managed code.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
namespace Interop.LogOnManager
{
	/// <summary>
	/// With ComImport and this Guid, new LogOnManagerClass() creates the COM object registered
	/// under that CLSID, and FCanCreate marks it as creatable. ClassInterfaceType.None means no
	/// extra class interface is generated, so each method maps onto the matching member of one of
	/// the interfaces listed below.
	/// </summary>
	[ComImport, Guid("19338996-943A-4F6A-B750-62A5FF9436FF"), TypeLibType(TypeLibTypeFlags.FCanCreate), ClassInterface(ClassInterfaceType.None)]
	public class LogOnManagerClass : ILogOnManager, LogOnManager, IPwdDLLHandler, ILogOnManagerInternal, ILogOnManager2, ILogOnManagerInternal2
	{
	    /// <summary>
	    /// Every member follows this pattern. InternalCall plus extern with no body makes the
	    /// runtime forward the call to the COM object, and a failing HRESULT from the object
	    /// surfaces as an exception rather than as a return value.
	    /// </summary>
	    [MethodImpl(MethodImplOptions.InternalCall)]
	    [DispId(214)]
		 public virtual extern void RevokeAll();
	    
	    [MethodImpl(MethodImplOptions.InternalCall)]
	    [DispId(215)]
		 public virtual extern void RevokeDevice([In] Guid aDeviceClass);
	    
	    [MethodImpl(MethodImplOptions.InternalCall)]
	    [DispId(216)]
		 public virtual extern void RevokeLevel([In] TUsrLevel aUserLevel);
	    
	    [MethodImpl(MethodImplOptions.InternalCall)]
	    [DispId(217)]
		 public virtual extern int GetPasswordCount([In] Guid aDeviceClass, [In] TUsrLevel aUserLevel);
	    
	    [MethodImpl(MethodImplOptions.InternalCall)]
	    [DispId(205)]
		 public virtual extern void PrepareRelease();
	    
	    /// <summary>
	    /// The password is marshaled as an ANSI, null-terminated char* (LPStr), and its length
	    /// travels separately in aEnteredPwdLen. Managed code does not check the two against each
	    /// other.
	    /// </summary>
	    [MethodImpl(MethodImplOptions.InternalCall)]
	    [DispId(206)]
		 public virtual extern bool TryLogOn([In] int aBranchId, [In] TUsrLevel aUserLevel, [MarshalAs(UnmanagedType.LPStr), In] string aEnteredPwd, [In] int aEnteredPwdLen);
	    
	    [MethodImpl(MethodImplOptions.InternalCall)]
	    [DispId(218)]
		 public virtual extern void Init([In] bool aIgnoreDeviceClass, [In] bool aIgnoreUserLevel, [In] bool aControlToken);
	    
	    [MethodImpl(MethodImplOptions.InternalCall)]
	    [DispId(219)]
		 public virtual extern void RevokeDeviceAndLevel([In] Guid aDeviceClass, [In] TUsrLevel aUserLevel);
	    
	    [MethodImpl(MethodImplOptions.InternalCall)]
	    [DispId(220)]
		 public virtual extern bool AutoLogOnDevice([MarshalAs(UnmanagedType.Interface), In] ILogOnDevice aLogOnDevice, [In] bool aHandleToken);
	    
	    [MethodImpl(MethodImplOptions.InternalCall)]
	    [DispId(210)]
		 public virtual extern Guid GetLogOnDlg();
	    
	    [MethodImpl(MethodImplOptions.InternalCall)]
	    [DispId(211)]
		 public virtual extern void AddLogOnDevice([MarshalAs(UnmanagedType.Interface), In] ILogOnDevice aLogOnDevice);
	    
	    [MethodImpl(MethodImplOptions.InternalCall)]
	    [DispId(212)]
		 public virtual extern void RemoveLogOnDevice([MarshalAs(UnmanagedType.Interface), In] ILogOnDevice aLogOnDevice);
	    
	    [MethodImpl(MethodImplOptions.InternalCall)]
	    [DispId(213)]
		 public virtual extern bool LogOnEnabled();
	    
	    [MethodImpl(MethodImplOptions.InternalCall)]
		 public virtual extern bool ValidDLLApparent([In] TUsrLevel aUserLevel);
	    
	    /// <summary>
	    /// For a BStr out parameter, the callee allocates the BSTR, and the marshaler copies it
	    /// into a managed string and frees it, so the caller has nothing to release.
	    /// </summary>
	    [MethodImpl(MethodImplOptions.InternalCall)]
		 public virtual extern bool GetUserName([In] TUsrLevel aUserLevel, [MarshalAs(UnmanagedType.BStr)] out string oUserName);
	    
	    /// <summary>
	    /// Each out LPStr string is copied into a managed string, and the marshaler then frees the
	    /// native buffer with CoTaskMemFree. The callee must therefore allocate it with the COM
	    /// task allocator.
	    /// </summary>
	    [MethodImpl(MethodImplOptions.InternalCall)]
		 public virtual extern bool CheckDLLPassword([In] TUsrLevel aUserLevel, [MarshalAs(UnmanagedType.LPStr), In] string aPwd, [In] int aPwdLen, [MarshalAs(UnmanagedType.LPStr)] out string oDevPwd, out int oDevPwdLen);
	    
	    [MethodImpl(MethodImplOptions.InternalCall)]
		 public virtual extern bool GetLevel3PwdsFromDLL([In] TUsrLevel aUserLevel, [MarshalAs(UnmanagedType.LPStr), In] string aPwd, [MarshalAs(UnmanagedType.LPStr)] out string oPwdLevel3a, [MarshalAs(UnmanagedType.LPStr)] out string oPwdLevel3b);
	    
	    [MethodImpl(MethodImplOptions.InternalCall)]
		 public virtual extern bool GetLevel4PwdFromDLL([In] TUsrLevel aUserLevel, [MarshalAs(UnmanagedType.LPStr), In] string aPwd, [MarshalAs(UnmanagedType.LPStr)] out string oPwdLevel4);
	    
	    [MethodImpl(MethodImplOptions.InternalCall)]
		 public virtual extern void AddPwd([In] Guid aDeviceClass, [In] TUsrLevel aUserLevel, [MarshalAs(UnmanagedType.LPStr), In] string aPwd, [In] int aPwdLen);
	    
	    [MethodImpl(MethodImplOptions.InternalCall)]
		 public virtual extern bool BranchOnline([In] int aBranchId);
	    
	    /// <summary>
	    /// This getter, like GetPwd, GetUserLevel and their 2 variants, is addressed by index.
	    /// Managed code checks no count or bounds, so range handling rests with the COM object.
	    /// </summary>
	    [MethodImpl(MethodImplOptions.InternalCall)]
		 public virtual extern Guid GetDeviceClass([In] int aIndex);
	    
	    [return: MarshalAs(UnmanagedType.BStr)]
	    [MethodImpl(MethodImplOptions.InternalCall)]
		 public virtual extern string GetPwd([In] int aIndex, [In] Guid aDeviceClass, [In] TUsrLevel aUserLevel);
	    
	    [MethodImpl(MethodImplOptions.InternalCall)]
		 public virtual extern TUsrLevel GetUserLevel([In] int aIndex);
	    
	    [MethodImpl(MethodImplOptions.InternalCall)]
		 public virtual extern void AddLogOnDialog([MarshalAs(UnmanagedType.Interface), In] ILogOnDialog aDialog);
	    
	    /// <summary>
	    /// Takes a raw pointer rather than the ILogOnDialog that AddLogOnDialog accepts. The value
	    /// is passed through as is, so the marshaler does no interface conversion or reference
	    /// counting for it.
	    /// </summary>
	    [MethodImpl(MethodImplOptions.InternalCall)]
		 public virtual extern void RemoveLogOnDialog([In] IntPtr aDialog);
	    
	    [return: MarshalAs(UnmanagedType.BStr)]
	    [MethodImpl(MethodImplOptions.InternalCall)]
		 public virtual extern string GetDLLPath();
	    
	    [return: MarshalAs(UnmanagedType.BStr)]
	    [MethodImpl(MethodImplOptions.InternalCall)]
		 public virtual extern string GetVersion();
	    
	    /// <summary>
	    /// Except for TryLogOn2, the members ending in 2 mirror earlier ones but pass or return the
	    /// device class as a BSTR string instead of a Guid.
	    /// </summary>
	    [MethodImpl(MethodImplOptions.InternalCall)]
		 public virtual extern void RevokeDevice2([MarshalAs(UnmanagedType.BStr), In] string aDeviceClass);
	    
	    [MethodImpl(MethodImplOptions.InternalCall)]
		 public virtual extern int GetPasswordCount2([MarshalAs(UnmanagedType.BStr), In] string aDeviceClass, [In] TUsrLevel aUserLevel);
	    
	    [MethodImpl(MethodImplOptions.InternalCall)]
		 public virtual extern void RevokeDeviceAndLevel2([MarshalAs(UnmanagedType.BStr), In] string aDeviceClass, [In] TUsrLevel aUserLevel);
	    
	    /// <summary>
	    /// Takes the same arguments as TryLogOn, with a window handle added in front as a 32-bit
	    /// unsigned integer.
	    /// </summary>
	    [MethodImpl(MethodImplOptions.InternalCall)]
		 public virtual extern bool TryLogOn2([In] uint aWndHandle, [In] int aBranchId, [In] TUsrLevel aUserLevel, [MarshalAs(UnmanagedType.LPStr), In] string aEnteredPwd, [In] int aEnteredPwdLen);
	    
	    [MethodImpl(MethodImplOptions.InternalCall)]
		 public virtual extern bool BranchMeetsUserLevel([In] int aBranchId, [In] TUsrLevel aUserLevel);
	    
	    [MethodImpl(MethodImplOptions.InternalCall)]
		 public virtual extern void AddPwd2([MarshalAs(UnmanagedType.BStr), In] string aDeviceClass, [In] TUsrLevel aUserLevel, [MarshalAs(UnmanagedType.LPStr), In] string aPwd, [In] int aPwdLen);
	    
	    [return: MarshalAs(UnmanagedType.BStr)]
	    [MethodImpl(MethodImplOptions.InternalCall)]
		 public virtual extern string GetDeviceClass2([In] int aIndex);
	    
	    [return: MarshalAs(UnmanagedType.BStr)]
	    [MethodImpl(MethodImplOptions.InternalCall)]
		 public virtual extern string GetPwd2([In] int aIndex, [MarshalAs(UnmanagedType.BStr), In] string aDeviceClass, [In] TUsrLevel aUserLevel);
	    
	    [MethodImpl(MethodImplOptions.InternalCall)]
		 public virtual extern void RevokeDeviceLevelAndPwd([MarshalAs(UnmanagedType.BStr), In] string aDeviceClass, [In] TUsrLevel aUserLevel, [MarshalAs(UnmanagedType.LPStr), In] string aPwd, [In] int aPwdLen);
	}

	/// <summary>
	/// Enum values cross the COM boundary as plain integers, so each explicit value must stay as it
	/// is. Renaming a member does no harm, but renumbering changes what the component receives.
	/// </summary>
	[Guid("3E8F0EC9-D2A4-46EC-8A8D-9CD1337A8E79")]
	public enum TDlgResult
	{
		dlgresLogOn = 0,
		dlgresLogOff = 1,
		dlgresCancel = 2,
	}
	
	/// <summary>
	/// Values run from 0 to 6, and many of the class's methods take this type, while GetUserLevel
	/// returns it. Members with a and b suffixes still get separate values: Level3a is 4 and
	/// Level3b is 5, so numeric comparisons treat them as distinct.
	/// </summary>
	[Guid("645BEC7E-2AE7-461D-AE2F-E84ACAFA6CBB")]
	public enum TUsrLevel
	{
		Level0_Operator = 0,
		Level1a_Maintenance = 1,
		Level1b_NorvatecBox = 2,
		Level2_Authorized = 3,
		Level3a_NorvatecService = 4,
		Level3b_CustomerService = 5,
		Level4_Production = 6,
	}
	
	/// <summary>
	/// afbNone is 0, which is also the value of an uninitialized field of this type.
	/// </summary>
	[Guid("091632E4-0AC6-4671-89F7-6864A5692291")]
	public enum TxActiveFormBorderStyle
	{
		afbNone = 0,
		afbSingle = 1,
		afbSunken = 2,
		afbRaised = 3,
	}
	
	/// <summary>
	/// mbLeft is 0, so a default TxMouseButton means the left button.
	/// </summary>
	[Guid("000D43BD-DB64-4E6A-8DA9-1BC8F487CC9E")]
	public enum TxMouseButton
	{
		mbLeft = 0,
		mbRight = 1,
		mbMiddle = 2,
	}
	
	/// <summary>
	/// poNone is 0 and is the default value, so an unset TxPrintScale means no scaling option is
	/// chosen.
	/// </summary>
	[Guid("14D69B54-3A50-4F6D-BFD2-2B93F2E01518")]
	public enum TxPrintScale
	{
		poNone = 0,
		poProportional = 1,
		poPrintToFit = 2,
	}
}
