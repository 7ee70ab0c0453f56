/*
 * Declares unmanaged entry points (C runtime, Win32 interlocked, COM variant, Visual C++ exception
 * support, and many calls on XfoIfObject and other native pointers) and adds managed helpers that
 * reach into native objects at fixed byte offsets, holding pointers as 4-byte ints and so assuming
 * 32-bit addresses. One group lets a native parser drive a System.Xml.XmlTextReader: ql allocates
 * a GCHandle kept as an int, no sets the reader into it, qn reads it back, qm frees it, and
 * XmlNetParser methods use a handle at offset 8 for queries and for stepping with qi. Other
 * helpers bump COM reference counts, copy VARIANTs, walk an error-pointer vector and choose a
 * cached or rebuilt string in mq.
 */
using System;
using System.Runtime.CompilerServices;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security;
using Microsoft.VisualC;
using System.Xml;

internal partial class Module
{
    /// <summary>
    /// Each extern marked Unmanaged binds to a native function with no managed body. PreserveSig
    /// keeps the signature exactly as declared, so integer status results reach the caller
    /// untranslated. SuppressUnmanagedCodeSecurity drops the permission stack walk on each call.
    /// Every pointer argument must point at native memory laid out the way the callee expects,
    /// because no check happens on this side.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern void qo(exception* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern void qp(std.f* p0);

    /// <summary>
    /// me and mo return the sbyte pointer this produces directly to their callers, without copying
    /// it.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern sbyte* qq(std.f* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern void delete(void* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern void qr(void* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern void qs(icu_3_0.UnicodeString* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern void* qt(uint p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern uint strlen(sbyte* p0);

    /// <summary>
    /// qu is declared several times in this class with different parameter lists. The compiler
    /// picks the overload from the argument types, so any new overload must differ in parameter
    /// types from the existing ones.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SpecialName()]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern std.f* qu(std.f* p0, std.f* p1);

    /// <summary>
    /// qv is likewise overloaded several times here, taking a UnicodeString plus a second string, a
    /// wide pointer, narrow pointers or counts. Calls resolve by argument types at compile time.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SpecialName()]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern icu_3_0.UnicodeString* qv(icu_3_0.UnicodeString* p0, icu_3_0.UnicodeString* p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SpecialName()]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern icu_3_0.UnicodeString* qv(icu_3_0.UnicodeString* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SpecialName()]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern std.f* qu(std.f* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SpecialName()]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern icu_3_0.UnicodeString* qv(icu_3_0.UnicodeString* p0, ushort* p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern icu_3_0.UnicodeString* qw(icu_3_0.UnicodeString* p0, icu_3_0.UnicodeString* p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SpecialName()]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern std.f* qu(std.f* p0, sbyte* p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SpecialName()]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern icu_3_0.UnicodeString* qv(icu_3_0.UnicodeString* p0, sbyte* p1, sbyte* p2);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern void __CxxUnregisterExceptionObject(void* p0, int p1);

    /// <summary>
    /// The Visual C++ runtime throw routine raises the object at p0 as a C++ exception whose type
    /// is described by the throw information at p1. It does not return to its caller normally.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern void _CxxThrowException(void* p0, _s__ThrowInfo* p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern int __CxxRegisterExceptionObject(void* p0, void* p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern std.f* qx(std.f* p0, sbyte* p1, uint p2);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern int qy(icu_3_0.UnicodeString* p0, int p1, int p2, sbyte* p3, uint p4, sbyte* p5);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern int qz(icu_3_0.UnicodeString* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern int qy(icu_3_0.UnicodeString* p0, int p1, int p2, sbyte* p3, sbyte* p4);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern int __CxxQueryExceptionSize();

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern int __CxxDetectRethrow(void* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern int __CxxExceptionFilter(void* p0, void* p1, int p2, void* p3);

    /// <summary>
    /// C runtime strcmp returns zero only when both zero-terminated strings hold the same bytes. mq
    /// uses only that zero test and ignores the sign of any other result.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern int strcmp(sbyte* p0, sbyte* p1);

    /// <summary>
    /// ra returns an sbyte. mq treats any nonzero value as the signal to call mp rather than use
    /// its cached buffer.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern sbyte ra(icu_3_0.UnicodeString* p0, icu_3_0.UnicodeString* p1);

    /// <summary>
    /// _com_issue_error raises a _com_error carrying the given HRESULT. mv and mz call it only for
    /// negative values, so control does not come back to them in those cases.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static extern void _com_issue_error(int p0);

    /// <summary>
    /// Win32 InterlockedIncrement adds one to the 32-bit value atomically and returns the new
    /// value. mw, mx and my apply it to the counter 8 bytes into a _bstr_t data block.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern int InterlockedIncrement(int* p0);

    /// <summary>
    /// VariantCopy clears its destination before copying, so the destination must already be a
    /// valid VARIANT. It returns an HRESULT that is negative on failure.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern int VariantCopy(tagVARIANT* p0, tagVARIANT* p1);

    /// <summary>
    /// VariantInit marks the VARIANT as empty and frees nothing it may have held. That is why it is
    /// only correct on memory that holds no live value yet.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern void VariantInit(tagVARIANT* p0);

    /// <summary>
    /// LocalFree returns null when the memory was released and returns the original handle when it
    /// fails.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern void* LocalFree(void* p0);

    /// <summary>
    /// rb takes no arguments and returns an XfoIfObject pointer. A large share of the declarations
    /// that follow take such a pointer as their first argument.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern XfoInterface.XfoIfObject* rb();

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern void rc(XfoInterface.XfoIfObject* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern void rd(XfoInterface.XfoIfObject* p0, icu_3_0.UnicodeString* p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern void re(XfoInterface.XfoIfObject* p0, icu_3_0.UnicodeString* p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern void rf(XfoInterface.XfoIfObject* p0, icu_3_0.UnicodeString* p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern void rg(XfoInterface.XfoIfObject* p0, icu_3_0.UnicodeString* p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern int rh(XfoInterface.XfoIfObject* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern void ri(XfoInterface.XfoIfObject* p0, icu_3_0.UnicodeString* p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern void rj(XfoInterface.XfoIfObject* p0, icu_3_0.UnicodeString* p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern void rk(XfoInterface.XfoIfObject* p0, icu_3_0.UnicodeString* p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern void rl(XfoInterface.XfoIfObject* p0, icu_3_0.UnicodeString* p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern void rm(XfoInterface.XfoIfObject* p0, icu_3_0.UnicodeString* p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern void rn(XfoInterface.XfoIfObject* p0, icu_3_0.UnicodeString* p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern void ro(XfoInterface.XfoIfObject* p0, icu_3_0.UnicodeString* p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern int rp(XfoInterface.XfoIfObject* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern int rq(XfoInterface.XfoIfObject* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern int rr(XfoInterface.XfoIfObject* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern void rs(XfoInterface.XfoIfObject* p0, int p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern int rt(XfoInterface.XfoIfObject* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern void ru(XfoInterface.XfoIfObject* p0, int p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern int rv(XfoInterface.XfoIfObject* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern void rw(XfoInterface.XfoIfObject* p0, int p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern void rx(XfoInterface.XfoIfObject* p0, icu_3_0.UnicodeString* p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern void ry(XfoInterface.XfoIfObject* p0, icu_3_0.UnicodeString* p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern void rz(XfoInterface.XfoIfObject* p0, bool p1);

    /// <summary>
    /// The native function returns a one-byte boolean. MarshalAs U1 reads exactly that byte, and
    /// any nonzero value becomes true. Each bool-returning method in this class carries the same
    /// attribute.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe extern bool sa(XfoInterface.XfoIfObject* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern void sb(XfoInterface.XfoIfObject* p0, bool p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe extern bool sc(XfoInterface.XfoIfObject* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern void sd(XfoInterface.XfoIfObject* p0, bool p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe extern bool se(XfoInterface.XfoIfObject* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern void sf(XfoInterface.XfoIfObject* p0, bool p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe extern bool sg(XfoInterface.XfoIfObject* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern void sh(XfoInterface.XfoIfObject* p0, int p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern int si(XfoInterface.XfoIfObject* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern void sj(XfoInterface.XfoIfObject* p0, bool p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe extern bool sk(XfoInterface.XfoIfObject* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern void sl(XfoInterface.XfoIfObject* p0, bool p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe extern bool sm(XfoInterface.XfoIfObject* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern void sn(XfoInterface.XfoIfObject* p0, bool p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe extern bool so(XfoInterface.XfoIfObject* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern void sp(XfoInterface.XfoIfObject* p0, int p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern int sq(XfoInterface.XfoIfObject* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern void sr(XfoInterface.XfoIfObject* p0, bool p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe extern bool ss(XfoInterface.XfoIfObject* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern void st(XfoInterface.XfoIfObject* p0, icu_3_0.UnicodeString* p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern void su(XfoInterface.XfoIfObject* p0, bool p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe extern bool sv(XfoInterface.XfoIfObject* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern void sw(XfoInterface.XfoIfObject* p0, int p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern int sx(XfoInterface.XfoIfObject* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern void sy(XfoInterface.XfoIfObject* p0, int p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern int sz(XfoInterface.XfoIfObject* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern void ta(XfoInterface.XfoIfObject* p0, int p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern int tb(XfoInterface.XfoIfObject* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern void tc(XfoInterface.XfoIfObject* p0, bool p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe extern bool td(XfoInterface.XfoIfObject* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern void te(XfoInterface.XfoIfObject* p0, bool p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe extern bool tf(XfoInterface.XfoIfObject* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern void tg(XfoInterface.XfoIfObject* p0, int p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern int th(XfoInterface.XfoIfObject* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern void ti(XfoInterface.XfoIfObject* p0, int p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern int tj(XfoInterface.XfoIfObject* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern int tk(XfoInterface.XfoIfObject* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern void tl(XfoInterface.XfoIfObject* p0, int p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern int tm(XfoInterface.XfoIfObject* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern void tn(XfoInterface.XfoIfObject* p0, int p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe extern bool to(XfoInterface.XfoIfObject* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern void tp(XfoInterface.XfoIfObject* p0, bool p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern int tq(XfoInterface.XfoIfObject* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern int tr(XfoInterface.XfoIfObject* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern int ts(XfoInterface.XfoIfObject* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern int tt(XfoInterface.XfoIfObject* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern void tu(XfoInterface.XfoIfObject* p0, int p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe extern bool tv(XfoInterface.XfoIfObject* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern void tw(XfoInterface.XfoIfObject* p0, bool p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe extern bool tx(XfoInterface.XfoIfObject* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern void ty(XfoInterface.XfoIfObject* p0, bool p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern int tz(XfoInterface.XfoIfObject* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern void ua(XfoInterface.XfoIfObject* p0, int p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern void ub(XfoInterface.XfoIfObject* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern void uc(XfoInterface.XfoIfObject* p0, icu_3_0.UnicodeString* p1, icu_3_0.UnicodeString* p2);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern void ud(XfoInterface.XfoIfObject* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern void ue(XfoInterface.XfoIfObject* p0, icu_3_0.UnicodeString* p1, icu_3_0.UnicodeString* p2);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern void uf(XfoInterface.XfoIfObject* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern void ug(XfoInterface.XfoIfObject* p0, icu_3_0.UnicodeString* p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern int uh(ushort p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern void ui(std.cp* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern std.cp* uj(std.db* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern void uk(std.cn* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern std.cn* ul(std.da* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern void um(std.cp* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern void un(std.cn* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SpecialName()]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern exception* uo(exception* p0, exception* p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern void up(std._Lockit* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern void uq(std.locale.facet* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern void ur(std.locale.facet* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SpecialName()]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern bad_cast* us(bad_cast* p0, sbyte* p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern uint ut(std.locale.facet** p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern std.locale.facet* uu(std.locale* p0, uint p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern uint uv(std.locale.id* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SpecialName()]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern std._Lockit* uw(std._Lockit* p0, int p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern uint ux(std.locale.facet** p0);

    /// <summary>
    /// uy has three overloads taking a second std.f, a narrow string pointer or a single sbyte.
    /// Argument types choose among them.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern std.f* uy(std.f* p0, std.f* p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SpecialName()]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern std.f* qu(std.f* p0, uint p1, sbyte p2);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern std.f* uy(std.f* p0, sbyte* p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern std.f* uy(std.f* p0, sbyte p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern void uz(std.u* p0);

    /// <summary>
    /// va and vb are each overloaded for a second std.u, a ushort pointer or a single ushort or a
    /// count-plus-ushort pair. Resolution is by argument types.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern std.u* va(std.u* p0, std.u* p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SpecialName()]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern std.u* vb(std.u* p0, std.u* p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SpecialName()]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern std.u* vb(std.u* p0, ushort* p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SpecialName()]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern std.u* vb(std.u* p0, uint p1, ushort p2);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern std.u* va(std.u* p0, ushort* p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern std.u* va(std.u* p0, ushort p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern icu_3_0.UnicodeString* vc(XfoInterface.XfoIfObject* p0, icu_3_0.UnicodeString* p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern icu_3_0.UnicodeString* vd(XfoInterface.XfoIfObject* p0, icu_3_0.UnicodeString* p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern icu_3_0.UnicodeString* ve(XfoInterface.XfoIfObject* p0, icu_3_0.UnicodeString* p1, int p2);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern icu_3_0.UnicodeString* vf(XfoInterface.XfoIfObject* p0, icu_3_0.UnicodeString* p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern icu_3_0.UnicodeString* vg(XfoInterface.XfoIfObject* p0, icu_3_0.UnicodeString* p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern icu_3_0.UnicodeString* vh(XfoInterface.XfoIfObject* p0, icu_3_0.UnicodeString* p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern icu_3_0.UnicodeString* vi(XfoInterface.XfoIfObject* p0, icu_3_0.UnicodeString* p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern icu_3_0.UnicodeString* vj(XfoInterface.XfoIfObject* p0, icu_3_0.UnicodeString* p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern icu_3_0.UnicodeString* vk(XfoInterface.XfoIfObject* p0, icu_3_0.UnicodeString* p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern icu_3_0.UnicodeString* vl(XfoInterface.XfoIfObject* p0, icu_3_0.UnicodeString* p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern icu_3_0.UnicodeString* vm(XfoInterface.XfoIfObject* p0, icu_3_0.UnicodeString* p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern icu_3_0.UnicodeString* vn(XfoInterface.XfoIfObject* p0, icu_3_0.UnicodeString* p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern XfoCommon.XFName* vo(XfoCommon.XFName* p0, int p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern icu_3_0.UnicodeString* vp(XfoCommon.XFName* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern void vq(XfoEngine.XSLTSettings.XSLTParamPairIterator* p0, int p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern icu_3_0.UnicodeString* vr(XfoEngine.XSLTSettings.XSLTParamPairIterator* p0, icu_3_0.UnicodeString* p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern icu_3_0.UnicodeString* vs(XfoEngine.XSLTSettings.XSLTParamPairIterator* p0, icu_3_0.UnicodeString* p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe extern bool vt(XfoEngine.XSLTSettings.XSLTParamPairIterator* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SpecialName()]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern XfoEngine.XSLTSettings.XSLTParamPairIterator* vu(XfoEngine.XSLTSettings.XSLTParamPairIterator* p0, XfoEngine.XSLTSettings* p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern XfoEngine.Formatter* vv(XfoInterface.XfoIfObject* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern XfoEngine.XFSettings* vw(XfoEngine.Formatter* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern XfoEngine.XSLTSettings* vx(XfoEngine.XFSettings* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern void vy(XfoInterface.XfoIfObject* p0, bool p1, icu_3_0.UnicodeString* p2, XfoCommon.XFXmlParser* p3);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern int vz(XfoCommon.XFRCObject* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern icu_3_0.UnicodeString* wa(XfoCommon.XFError* p0, icu_3_0.UnicodeString* p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern ushort wb(XfoCommon.XFError* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern int wc(XfoCommon.XFRCObject* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern void wd(XfoCommon.XFUri* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern icu_3_0.UnicodeString* we(XfoCommon.XFUri* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern icu_3_0.UnicodeString* wf(XfoCommon.XFUri* p0, icu_3_0.UnicodeString* p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe extern bool wg(XfoCommon.XFUri* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern void wh(XfoCommon.XFUri* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern XfoCommon.XFUri* wi(XfoCommon.XFUri* p0, icu_3_0.UnicodeString* p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SpecialName()]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern XfoCommon.XFUri* wj(XfoCommon.XFUri* p0, icu_3_0.UnicodeString* p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern void wk(icu_3_0.UnicodeString* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern sbyte wl(icu_3_0.UnicodeString* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern icu_3_0.UnicodeString* wm(icu_3_0.UnicodeString* p0, icu_3_0.UnicodeString* p1, bool p2);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern icu_3_0.UnicodeString* wn();

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern std.m* wo(std.m* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern std.m* wp(std.db* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe extern bool wq(std.ios_base* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern void wr(std.m* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    [return: MarshalAs(UnmanagedType.U1)]
    public static extern bool ws();

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe extern bool wt(std.p* p0, bool p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe extern bool wu(std.q* p0, bool p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern std.o* wv(std.o* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern std.o* ww(std.da* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern void wx(std.o* p0);

    /// <summary>
    /// wy has a second overload without the int parameter further down. Both take an ios_base
    /// pointer.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern int wy(std.ios_base* p0, int p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern void wz(std.da* p0, int p1, bool p2);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern int xa(std.cn* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern std.f* xb(std.f* p0, uint p1, sbyte p2);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern sbyte xc(int* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe extern bool xd(std.j* p0, short p1, sbyte p2);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe extern bool xe(int* p0, int* p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern int xf(std.cn* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern uint xg(std.f* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern int wy(std.ios_base* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern std.f* xh(std.f* p0, uint p1, uint p2);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern void xi(std.locale* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern std.locale* xj(std.ios_base* p0, std.locale* p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern uint xk(std.f* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern int xl(std.cn* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern int xm(sbyte* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern sbyte* xn(std.f* p0, uint p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern sbyte xo(std.da* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern int xp(std.cn* p0, sbyte p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern int xq(std.ios_base* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern void xr(std.db* p0, int p1, bool p2);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern ushort xs(std.cp* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern std.u* xt(std.u* p0, uint p1, ushort p2);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern ushort xu(ushort* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe extern bool xv(std.k* p0, short p1, ushort p2);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe extern bool xw(ushort* p0, ushort* p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern ushort xx(std.cp* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern uint xy(std.u* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern std.u* xz(std.u* p0, uint p1, uint p2);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern uint ya(std.u* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern ushort yb(std.cp* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern ushort yc(ushort* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern ushort* yd(std.u* p0, uint p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern ushort ye(std.db* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern ushort yf(std.cp* p0, ushort p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern sbyte yg(std.da* p0, sbyte p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern ushort yh(std.db* p0, sbyte p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern void yi(XfoTrans.XfoTransFo* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern void yj(XfoCommon.XFDocument* p0, icu_3_0.UnicodeString* p1, XfoCommon.XFNode* p2);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern void yk(XfoCommon.XFDocument* p0, icu_3_0.UnicodeString* p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern XfoEngine.FOTree* yl(XfoEngine.Formatter* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern void ym(XfoCommon.XFDocument* p0, bool p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern void yn(XfoInterface.XfoIfObject* p0, icu_3_0.UnicodeString* p1, icu_3_0.UnicodeString* p2);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern void yo(XfoTrans.XfoTransFo* p0, icu_3_0.UnicodeString* p1, icu_3_0.UnicodeString* p2, icu_3_0.UnicodeString* p3);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern icu_3_0.UnicodeString* yp(XfoTrans.XfoTransFo* p0, icu_3_0.UnicodeString* p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern void yq(XfoInterface.XfoIfObject* p0, XfoTrans.XfoTransFo* p1, icu_3_0.UnicodeString* p2);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe extern bool yr(icu_3_0.UnicodeString* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe extern bool ys(XfoInterface.XfoIfObject* p0, icu_3_0.UnicodeString* p1, XfoCommon.XFTempFile* p2);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern void yt(XfoInterface.XfoIfObject* p0, bool p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe extern bool yu(XfoTrans.XfoTransFo* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern void yv(XfoInterface.XfoIfObject* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern XfoTrans.XfoTransFo* yw();

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern void yx(icu_3_0.UnicodeString* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SpecialName()]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern icu_3_0.UnicodeString* qv(icu_3_0.UnicodeString* p0, ushort* p1, int p2, int p3);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SpecialName()]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern XfoCommon.XFName* yy(XfoCommon.XFName* p0, icu_3_0.UnicodeString* p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern void yz(XfoCommon.XFError* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern void za(XfoCommon.XFError* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SpecialName()]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern XfoCommon.XFError* zb(XfoCommon.XFError* p0, ushort p1, icu_3_0.UnicodeString* p2, icu_3_0.UnicodeString* p3);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SpecialName()]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern icu_3_0.UnicodeString* qv(icu_3_0.UnicodeString* p0, sbyte p1, ushort* p2, int p3);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SpecialName()]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern XfoCommon.XFXmlParser* zc(XfoCommon.XFXmlParser* p0);

    /// <summary>
    /// pg consults zd only when the id it receives is not the constant that pf returns. In that
    /// case it passes self cast to XFXmlParser.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe extern bool zd(XfoCommon.XFXmlParser* p0, uint p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    public static unsafe extern void ze(XfoCommon.XFXmlParser* p0);

    /// <summary>
    /// Path.GetTempFileName creates a zero-byte file with a unique name in the user's temp folder
    /// and returns its full path. Each call therefore leaves a file on disk. It throws IOException
    /// when no unique name is available or the file cannot be created.
    /// </summary>
    public static string getTempFileName()
    {
        return System.IO.Path.GetTempFileName();
    }

    /// <summary>
    /// Returns 1, which is nonzero and signals success, for every dwReason, so loading always
    /// proceeds. The module handle and the reserved pointer are never read, and no per-process or
    /// per-thread setup happens.
    /// </summary>
    public static unsafe int DllMain(HINSTANCE__* hModule, uint dwReason, void* lpvReserved)
    {
        return 1;
    }

    /// <summary>
    /// Passes qq the std.f found 12 bytes into the logic_error and returns qq's result unchanged.
    /// The offset is fixed, so this depends on the native logic_error keeping that layout.
    /// </summary>
    public static unsafe sbyte* me(std.logic_error* self)
    {
        return qq((std.f*)((nint)self + 12));
    }

    /// <summary>
    /// Calls mq with a null codepage. mq then decides between the cached buffer and mp using only
    /// whether a codepage is already cached, and qq turns the chosen std.f into the returned
    /// pointer.
    /// </summary>
    public static unsafe sbyte* mo(XfoCommon.XFCStr* self)
    {
        return qq(mq(self, (sbyte*)0));
    }

    /// <summary>
    /// Returns either the std.f cached 32 bytes into self or whatever mp produces. The layout it
    /// relies on has a UnicodeString at offset 0, another at 64, a 32-bit int at 60 holding a
    /// zero-terminated codepage string pointer or zero, and the cached std.f at 32. The cache is
    /// used only when ra reports zero and the requested and cached codepages agree.
    /// </summary>
    public static unsafe std.f* mq(XfoCommon.XFCStr* self, sbyte* codepage)
    {
        // First gate: ra compares the string kept 64 bytes in with the one at the start of self.
        // Any nonzero result goes straight to mp, whatever the codepages are.
        if (ra((icu_3_0.UnicodeString*)((nint)self + 64), (icu_3_0.UnicodeString*)self) != 0)
        {
            return mp(self, codepage);
        }

        int presentCount;
        // The cached codepage pointer is stored as a 32-bit int. Zero means none is cached.
        uint cachedCodepage = (uint)(*(int*)((nint)self + 60));
        int hasCached;
        if (cachedCodepage == (uint)0)
        {
            hasCached = 0;
        }
        else
        {
            hasCached = 1;
        }

        int hasRequested;
        if ((nint)codepage == 0)
        {
            hasRequested = 0;
        }
        else
        {
            hasRequested = 1;
        }

        // presentCount counts how many of the cached and requested codepages are non-null, so it
        // is 0, 1 or 2.
        presentCount = hasCached + hasRequested;
        // Exactly one present means either a cache but no request or a request but no cache. That
        // case always falls through to mp, because there is nothing to compare the single codepage
        // with.
        if (presentCount != 1)
        {
            // With none present the cached buffer is returned as is. With both present, strcmp
            // decides: equal text returns the cache and different text falls through to mp.
            // Traces: null and null give 0, so the cache is returned; two pointers to equal text
            // make strcmp 0, so the cache is returned. strcmp runs only when presentCount is 2, so
            // it never receives a null pointer.
            if (presentCount != 2 || strcmp((sbyte*)cachedCodepage, codepage) == 0)
            {
                return (std.f*)((nint)self + 32);
            }
        }

        // Reached when exactly one codepage is present, or when both are present but their text
        // differs.
        return mp(self, codepage);
    }

    /// <summary>
    /// Reinterprets the XFUtfStr pointer as an XFCStr and forwards it to mm. An XFUtfStr must
    /// therefore begin with the XFCStr layout that mm works on.
    /// </summary>
    public static unsafe void mu(XfoCommon.XFUtfStr* self)
    {
        mm((XfoCommon.XFCStr*)self);
    }

    /// <summary>
    /// Any HRESULT with the top bit set is negative as an int, for example 0x80000000, and is
    /// raised through _com_issue_error. Zero and positive success codes return silently.
    /// </summary>
    public static void mv(int hr)
    {
        if (hr < 0)
        {
            _com_issue_error(hr);
        }
    }

    /// <summary>
    /// Copies the data pointer from source into self so both objects share one block, then
    /// increments that block's counter 8 bytes in. A null pointer is copied as null and no counter
    /// changes. Returns self so assignments can be chained.
    /// </summary>
    [SpecialName()]
    public static unsafe _bstr_t* mw(_bstr_t* self, _bstr_t* source)
    {
        int data = *(int*)source;
        *(int*)self = data;
        if (data != 0)
        {
            InterlockedIncrement((int*)(data + 8));
        }

        return self;
    }

    /// <summary>
    /// Adds a reference to self's existing data block without copying anything, for example a count
    /// of 1 becomes 2. Null data leaves everything unchanged.
    /// </summary>
    public static unsafe void mx(_bstr_t* self)
    {
        uint data = (uint)(*(int*)self);
        if (data != (uint)0)
        {
            InterlockedIncrement((int*)(data + 8));
        }
    }

    /// <summary>
    /// Increments the counter 8 bytes into the block and returns the value read back afterwards, so
    /// a count of 2 becomes 3 and 3 is returned. The result of InterlockedIncrement itself is
    /// discarded; the counter is read again.
    /// </summary>
    public static unsafe uint my(_bstr_t.Data_t* self)
    {
        _bstr_t.Data_t* refCount = (_bstr_t.Data_t*)((nint)self + 8);
        InterlockedIncrement((int*)refCount);
        return (uint)(*(int*)refCount);
    }

    /// <summary>
    /// VariantInit must run first because VariantCopy clears its destination, and clearing the
    /// uninitialised memory behind self would act on garbage. On a negative HRESULT the error is
    /// raised through _com_issue_error and self is not returned.
    /// </summary>
    [SpecialName()]
    public static unsafe _variant_t* mz(_variant_t* self, _variant_t* varSrc)
    {
        VariantInit((tagVARIANT*)self);
        int hr = VariantCopy((tagVARIANT*)self, (tagVARIANT*)varSrc);
        if (hr < 0)
        {
            _com_issue_error(hr);
        }

        return self;
    }

    /// <summary>
    /// Returns self unmodified and never reads other, so assigning through this leaves the target's
    /// bytes exactly as they were.
    /// </summary>
    [SpecialName()]
    public static unsafe std.c* nd(std.c* self, std.c* other)
    {
        return self;
    }

    /// <summary>
    /// Same shape as nd: other is ignored and self comes back untouched.
    /// </summary>
    [SpecialName()]
    public static unsafe std.e* ne(std.e* self, std.e* other)
    {
        return self;
    }

    /// <summary>
    /// True when the byte 4 bytes into the sentry is nonzero. nj, nm and ny read the same offset
    /// for their own sentry types.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool nh(std.m.sentry* self)
    {
        return *(sbyte*)((nint)self + 4) != 0;
    }

    /// <summary>
    /// Same flag read as nh, for the p sentry.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool nj(std.p.sentry* self)
    {
        return *(sbyte*)((nint)self + 4) != 0;
    }

    /// <summary>
    /// Same flag read as nh, for the q sentry.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool nm(std.q.sentry* self)
    {
        return *(sbyte*)((nint)self + 4) != 0;
    }

    /// <summary>
    /// Reads the GCHandle stored as a 32-bit int in self's first four bytes and points its target
    /// at reader. The handle must already exist, as ql creates it; a zero value makes the
    /// conversion throw InvalidOperationException. Any earlier target is replaced and becomes
    /// collectable if nothing else references it. Returns self for chained assignment.
    /// </summary>
    [SpecialName()]
    public static unsafe de* no(de* self, System.Xml.XmlTextReader reader)
    {
        nint handlePtr = default;
        handlePtr = new System.IntPtr(*(int*)self);
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)handlePtr;
        handle.Target = reader;
        return self;
    }

    /// <summary>
    /// Counts the elements between the first pointer at offset 4 and the end pointer at offset 8.
    /// Each element is a 4-byte pointer. Example: first 0x1000 and end 0x100C give 12 &gt;&gt; 2 =
    /// 3. A null first pointer is treated as empty and yields 0 without reading the end pointer.
    /// </summary>
    public static unsafe uint np(std.eq* self)
    {
        uint first = (uint)(*(int*)((nint)self + 4));
        int count;
        if (first == (uint)0)
        {
            count = 0;
        }
        else
        {
            // Subtraction binds tighter than >>, so this computes (end - first) >> 2, turning a
            // byte difference into an element count.
            count = (*(int*)((nint)self + 8) - (int)first >> 2);
        }

        return (uint)count;
    }

    /// <summary>
    /// Writes the first-element pointer from offset 4 into result and returns result, so the
    /// iterator starts at element 0. With a null first pointer it holds null, which is the same
    /// position np reports as a count of 0.
    /// </summary>
    public static unsafe std.eq.iterator* nv(std.eq* self, std.eq.iterator* result)
    {
        *(int*)result = *(int*)((nint)self + 4);
        return result;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool ny(std.o.sentry* self)
    {
        return *(sbyte*)((nint)self + 4) != 0;
    }

    /// <summary>
    /// The iterator is simply an element address. Dereferencing returns it as a pointer to the
    /// XfoIfErrorInformation* slot, which is meaningful only while it lies between the first and
    /// end pointers that np uses.
    /// </summary>
    public static unsafe XfoInterface.XfoIfErrorInformation** nz(std.eq.iterator* self)
    {
        return (XfoInterface.XfoIfErrorInformation**)(*(int*)self);
    }

    /// <summary>
    /// Same shape as nd: self is returned unchanged and other is never read.
    /// </summary>
    [SpecialName()]
    public static unsafe std.ds* ob(std.ds* self, std.ds* other)
    {
        return self;
    }

    /// <summary>
    /// Same shape as nd, for its own type.
    /// </summary>
    [SpecialName()]
    public static unsafe std.du* oc(std.du* self, std.du* other)
    {
        return self;
    }

    /// <summary>
    /// Same shape as nd, for its own type.
    /// </summary>
    [SpecialName()]
    public static unsafe std.ei* od(std.ei* self, std.ei* other)
    {
        return self;
    }

    /// <summary>
    /// Builds an iterator from a raw slot pointer by storing the address as a 32-bit int.
    /// </summary>
    [SpecialName()]
    public static unsafe std.eq.iterator* og(std.eq.iterator* self, XfoInterface.XfoIfErrorInformation** _Ptr)
    {
        *(int*)self = (int)_Ptr;
        return self;
    }

    /// <summary>
    /// Moves by _Off elements, since _Off &lt;&lt; 2 is _Off times 4 bytes. For example, _Off 3
    /// adds 12 and _Off -1 subtracts 4. The caller must keep the result within the range np counts.
    /// Returns self so moves can be chained.
    /// </summary>
    public static unsafe std.eq.iterator* oh(std.eq.iterator* self, int _Off)
    {
        *(int*)self = *(int*)self + (_Off << 2);
        return self;
    }

    /// <summary>
    /// Const counterpart of nz: returns the stored address unchanged.
    /// </summary>
    public static unsafe XfoInterface.XfoIfErrorInformation** oi(std.eq.const_iterator* self)
    {
        return (XfoInterface.XfoIfErrorInformation**)(*(int*)self);
    }

    /// <summary>
    /// Same shape as nd, for its own type.
    /// </summary>
    [SpecialName()]
    public static unsafe std.ev* ol(std.ev* self, std.ev* other)
    {
        return self;
    }

    /// <summary>
    /// Const counterpart of og: stores the slot address as a 32-bit int and returns self.
    /// </summary>
    [SpecialName()]
    public static unsafe std.eq.const_iterator* om(std.eq.const_iterator* self, XfoInterface.XfoIfErrorInformation** _Ptr)
    {
        *(int*)self = (int)_Ptr;
        return self;
    }

    /// <summary>
    /// Treats the XFBogusString as a UnicodeString and passes it to qs, so an XFBogusString must
    /// start with a UnicodeString layout.
    /// </summary>
    public static unsafe void pc(XfoCommon.XFBogusString* self)
    {
        qs((icu_3_0.UnicodeString*)self);
    }

    /// <summary>
    /// XmlNetParser keeps its reader behind a GCHandle stored as a 32-bit int 8 bytes in. This
    /// method and the similar accessors below recover the handle, cast its target to XmlTextReader
    /// and read one property. A zero handle value throws InvalidOperationException, and a null
    /// target throws NullReferenceException when the property is read.
    /// </summary>
    public static unsafe int pd(XfoDotNetCtl.XmlNetParser* self)
    {
        nint handlePtr = default;
        handlePtr = new System.IntPtr(*(int*)((nint)self + 8));
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)handlePtr;
        return ((System.Xml.XmlTextReader)handle.Target).LineNumber;
    }

    /// <summary>
    /// Column of the current node as XmlTextReader reports it. Uses the same handle lookup as pd
    /// and has the same failure cases.
    /// </summary>
    public static unsafe int pe(XfoDotNetCtl.XmlNetParser* self)
    {
        nint handlePtr = default;
        handlePtr = new System.IntPtr(*(int*)((nint)self + 8));
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)handlePtr;
        return ((System.Xml.XmlTextReader)handle.Target).LinePosition;
    }

    /// <summary>
    /// Returns a fixed id for this parser type. pg accepts exactly this constant, so the two must
    /// be changed together.
    /// </summary>
    public static unsafe uint pf(XfoDotNetCtl.XmlNetParser* self)
    {
        return 177713669U;
    }

    /// <summary>
    /// True when tid equals the constant from pf, or when zd returns true for it. The &amp;&amp;
    /// short-circuits, so zd runs only for other ids.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool pg(XfoDotNetCtl.XmlNetParser* self, uint tid)
    {
        int matches;
        if (tid != (uint)177713669 && !zd((XfoCommon.XFXmlParser*)self, tid))
        {
            matches = 0;
        }
        else
        {
            matches = 1;
        }

        // matches is 0 or 1, so the sbyte cast followed by != 0 yields the plain bool.
        return (sbyte)matches != 0;
    }

    /// <summary>
    /// Only feature code 3 has an effect. It sets the reader's XmlResolver to null, after which the
    /// reader resolves no external resources such as external DTDs or entities. state is never
    /// read, so true and false behave the same, and all other codes do nothing.
    /// </summary>
    public static unsafe void pl(XfoDotNetCtl.XmlNetParser* self, int name, [MarshalAs(UnmanagedType.U1)] bool state)
    {
        if (name == 3)
        {
            nint handlePtr = default;
            handlePtr = new System.IntPtr(*(int*)((nint)self + 8));
            System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)handlePtr;
            ((System.Xml.XmlTextReader)handle.Target).XmlResolver = (System.Xml.XmlResolver)null;
        }
    }

    /// <summary>
    /// Reports true for every feature code, including the ones pl ignores.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool pm(XfoDotNetCtl.XmlNetParser* self, int name)
    {
        return true;
    }

    /// <summary>
    /// The body is empty, so the stream, encoding and base URI are not read. The nodes qi reports
    /// come from the XmlTextReader behind the handle at offset 8.
    /// </summary>
    public static unsafe void pn(XfoDotNetCtl.XmlNetParser* self, std.q* inputStream, icu_3_0.UnicodeString* inputEncoding, icu_3_0.UnicodeString* baseUri)
    {
    }

    /// <summary>
    /// Likewise empty for the URI overload: nothing is opened or read.
    /// </summary>
    public static unsafe void pn(XfoDotNetCtl.XmlNetParser* self, icu_3_0.UnicodeString* inputUri, icu_3_0.UnicodeString* inputEncoding, icu_3_0.UnicodeString* baseUri)
    {
    }

    /// <summary>
    /// The body is empty; the entity name and replacement text are not stored.
    /// </summary>
    public static unsafe void pp(XfoDotNetCtl.XmlNetParser* self, XfoCommon.XFName entityName, icu_3_0.UnicodeString* replacementText)
    {
    }

    /// <summary>
    /// Returns 0 for any depth argument.
    /// </summary>
    public static unsafe int pq(XfoDotNetCtl.XmlNetParser* self, int depth)
    {
        return 0;
    }

    /// <summary>
    /// Depth of the current node as the reader counts it, with the root element at 0.
    /// </summary>
    public static unsafe int pu(XfoDotNetCtl.XmlNetParser* self)
    {
        nint handlePtr = default;
        handlePtr = new System.IntPtr(*(int*)((nint)self + 8));
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)handlePtr;
        return ((System.Xml.XmlTextReader)handle.Target).Depth;
    }

    /// <summary>
    /// True only for insignificant Whitespace nodes. SignificantWhitespace gives false here,
    /// although qi reports both kinds as code 4.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool pw(XfoDotNetCtl.XmlNetParser* self)
    {
        nint handlePtr = default;
        handlePtr = new System.IntPtr(*(int*)((nint)self + 8));
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)handlePtr;
        return ((System.Xml.XmlTextReader)handle.Target).NodeType == System.Xml.XmlNodeType.Whitespace;
    }

    /// <summary>
    /// True for an element written in self-closing form. The reader emits no EndElement node for
    /// such elements, which is why qi synthesizes one.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool qa(XfoDotNetCtl.XmlNetParser* self)
    {
        nint handlePtr = default;
        handlePtr = new System.IntPtr(*(int*)((nint)self + 8));
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)handlePtr;
        return ((System.Xml.XmlTextReader)handle.Target).IsEmptyElement;
    }

    /// <summary>
    /// Number of attributes on the current node, as the reader counts them.
    /// </summary>
    public static unsafe int qb(XfoDotNetCtl.XmlNetParser* self)
    {
        nint handlePtr = default;
        handlePtr = new System.IntPtr(*(int*)((nint)self + 8));
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)handlePtr;
        return ((System.Xml.XmlTextReader)handle.Target).AttributeCount;
    }

    /// <summary>
    /// Returns the event code that qi last stored at offset 12, without advancing the reader.
    /// </summary>
    public static unsafe int qg(XfoDotNetCtl.XmlNetParser* self)
    {
        return *(int*)((nint)self + 12);
    }

    /// <summary>
    /// Advances to the next reported node and returns its code, which is also stored at offset 12
    /// for qg. The codes are 2 for Element, 3 for EndElement, 4 for text-like nodes, 8 for
    /// processing instructions, 9 for comments and 1 once Read returns false. Trace for a document
    /// whose root a holds text x: 2, 4, 3, then 1. For a self-closing root: 2, then 3 without
    /// reading, then 1.
    /// </summary>
    public static unsafe int qi(XfoDotNetCtl.XmlNetParser* self)
    {
        // The byte at 16 is set when the last element reported was empty. Because the reader gives
        // no EndElement for it, this call reports 3 without reading and clears the flag so the
        // next call reads again.
        if (*(sbyte*)((nint)self + 16) != 0)
        {
            *(sbyte*)((nint)self + 16) = 0;
            *(int*)((nint)self + 12) = 3;
            return 3;
        }

        nint handlePtr = new System.IntPtr(*(int*)((nint)self + 8));
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)handlePtr;
        System.Xml.XmlTextReader reader = (System.Xml.XmlTextReader)handle.Target;

        // Read returns false at the end of the document. An XmlException from malformed input
        // propagates to qi's caller, and offset 12 keeps its previous code in that case.
        while (reader.Read())
        {
            int eventType;
            switch (reader.NodeType)
            {
                case System.Xml.XmlNodeType.Element:
                    // The flag is set before 2 is returned so that the following call emits the
                    // matching 3.
                    if (reader.IsEmptyElement)
                    {
                        *(sbyte*)((nint)self + 16) = 1;
                    }

                    eventType = 2;
                    break;

                case System.Xml.XmlNodeType.EndElement:
                    eventType = 3;
                    break;

                // These four node types all become code 4, so a caller cannot tell CDATA or
                // whitespace from plain text by the code alone. pw can distinguish insignificant
                // whitespace.
                case System.Xml.XmlNodeType.Text:
                case System.Xml.XmlNodeType.CDATA:
                case System.Xml.XmlNodeType.Whitespace:
                case System.Xml.XmlNodeType.SignificantWhitespace:
                    eventType = 4;
                    break;

                case System.Xml.XmlNodeType.ProcessingInstruction:
                    eventType = 8;
                    break;

                case System.Xml.XmlNodeType.Comment:
                    eventType = 9;
                    break;

                // Node types with no case, such as XmlDeclaration and DocumentType, are skipped by
                // continuing the loop instead of returning.
                default:
                    continue;
            }

            *(int*)((nint)self + 12) = eventType;
            return eventType;
        }

        *(int*)((nint)self + 12) = 1;
        // Once Read has returned false, 1 is stored and returned. Later calls keep returning 1
        // because Read stays false at the end of input.
        return 1;
    }

    /// <summary>
    /// The body is empty; calling it changes nothing.
    /// </summary>
    public static unsafe void qj(XfoDotNetCtl.XmlNetParser* self)
    {
    }

    /// <summary>
    /// Allocates a Normal GCHandle with no target and stores its value as a 32-bit int in self's
    /// first four bytes. no then sets the reader, qn reads it and qm frees it. A Normal handle
    /// stays allocated until it is freed, so each handle made here needs a matching qm. ToInt32
    /// throws OverflowException if the handle value does not fit in 32 bits.
    /// </summary>
    [SpecialName()]
    public static unsafe de* ql(de* self)
    {
        System.Runtime.InteropServices.GCHandle handle;
        System.Runtime.InteropServices.GCHandle allocated = System.Runtime.InteropServices.GCHandle.Alloc((System.Object)null);
        handle = allocated;
        System.IntPtr handlePtr = (System.IntPtr)handle;
        *(int*)self = handlePtr.ToInt32();
        return self;
    }

    /// <summary>
    /// Frees the handle and zeroes the slot, which also releases the handle's reference to the
    /// reader. After this, qn and no throw InvalidOperationException on the zero slot, and a second
    /// qm throws the same way instead of freeing twice.
    /// </summary>
    public static unsafe void qm(de* self)
    {
        System.Runtime.InteropServices.GCHandle handle;
        nint handlePtr = default;
        handlePtr = new System.IntPtr(*(int*)self);
        handle = (System.Runtime.InteropServices.GCHandle)handlePtr;
        System.Runtime.InteropServices.GCHandle toFree = handle;
        toFree.Free();
        *(int*)self = 0;
    }

    /// <summary>
    /// Returns the current target as an XmlTextReader. It is null until no assigns one, and the
    /// cast throws InvalidCastException if the target is some other type.
    /// </summary>
    public static unsafe System.Xml.XmlTextReader qn(de* self)
    {
        nint handlePtr = default;
        handlePtr = new System.IntPtr(*(int*)self);
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)handlePtr;
        return (System.Xml.XmlTextReader)handle.Target;
    }
}
