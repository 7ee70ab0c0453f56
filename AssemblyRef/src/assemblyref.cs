/*
 * Holds string constants naming the grid assembly, its resources and related design-time
 * assemblies, so other code can find resources and load those assemblies by name.
 */
using System;

/// <summary>
///	Constants to be used for the Binder or when requesting
/// another control.
/// </summary>
internal class AssemblyRef
{
    public const string BaseResourceName = "Infragistics.Win.UltraWinGrid.strings";

	/// <summary>
	/// A full assembly display name, so a load by this string is pinned to one version, culture and
	/// public key token.
	/// </summary>
	public const string Design 
      = "Infragistics2.Win.v8.3.Design, Version=8.3.20083.2039, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb";

    private const string AssemblyPrefix = "Infragistics2";
 
	/// <summary>
	/// Declared readonly, so the reference is fixed, but the array's elements can still be changed.
	/// </summary>
	internal static readonly System.String[] AllowedAssemblyPrefixes = {
		"Infragistics",
        "Infragistics2"
	};

    /// <summary>
    /// Same value as AssemblyName below.
    /// </summary>
    internal const System.String BinderAssemblyName = "Infragistics2.Win.UltraWinGrid.v8.3";

	public const string FormulaBuilderDesign 
      = "Infragistics2.Win.UltraWinCalcManager.v8.3.FormulaBuilder, Version=8.3.20083.2039, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb";

    internal const	System.String AssemblyName = "Infragistics2.Win.UltraWinGrid.v8.3";
    internal const	System.String AssemblyProduct = "Infragistics2.Win.UltraWinGrid";
    internal const	System.String AssemblyDescriptionBase = "Infragistics UltraGrid control class library";
	internal const	System.String Configuration = "Release";
	internal const	System.String ProductTitleSuffix = "";
}
