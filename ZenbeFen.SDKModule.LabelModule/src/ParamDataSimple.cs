using System;
using System.Diagnostics;

namespace ZenbeFen.SDKModule.LabelModule 
{
	/// <summary>
	/// Parameter data element for simple parameters, parameters that don't have 
  /// any different label/tooltips for different values.
	/// </summary>
	public class ParamDataSimple : ParamDataBase 
	{
    /// <summary>
    /// Parameter unconditional label.
    /// </summary>
    private string _strLabel;
    /// <summary>
    /// Holds the first label added; null until AddLabel is called.
    /// </summary>
    public string Label {get {return _strLabel;}}
    /// <summary>
    /// Parameter unconditional tooltip.
    /// </summary>
    private string _strToolTip;
    public string Tooltip {get {return _strToolTip;}}

    /// <summary>
    /// Instance a new simple structure.
    /// </summary>
    /// <param name="strParamID">Parameter ID</param>
		public ParamDataSimple(string strParamID) : base(strParamID)
		{
		}

    /// <summary>
    /// Set label. (Only one allowed for simple types).
    /// </summary>
    public override void AddLabel(string strLabel, string strDDString)
    {
      // Only the first label is kept; later calls, whatever their DDString, are ignored apart from
      // a debug assert.
      if(_strLabel == null)
        _strLabel = strLabel; //Set only if not already set.
      else
        Debug.Assert(false, "Label already set in ParamDataSimple");

    }

    /// <summary>
    /// Set tooltip. (Only one allowed for simple type).
    /// </summary>
    public override void AddTooltip(string strToolTip, string strDDString)
    {
      if(_strToolTip == null)
        _strToolTip = strToolTip; //Set only if not already set.
      else
        Debug.Assert(false, "ToolTip already set in ParamDataSimple");
    }

    public override void AddEnumItem(long lID, string strEnumLabel, string strDDString,  string strLegend)
    {
      if(! EnumItems.Contains(lID))
      { //Add only new enumerated items. ("Best" item will be first).
        EnumList.Add(lID);
        EnumItems.Add(lID, new EnumData(lID, strEnumLabel, strDDString, strLegend));
      }
    }

    /// <summary>
    /// A simple parameter never holds per-condition texts, so all three checks return false.
    /// </summary>
    public override bool IsLabelConditional() { return false; }

    public override bool IsToolTipConditional() { return false; }

    public override bool IsEnumerationConditional() { return false; }

    /// <summary>
    /// Get label in initially matching language.
    /// </summary>
    public override  string GetLabel( string strDDString ) { return _strLabel; }

    /// <summary>
    /// Get tooltip in initially matching language.
    /// </summary>
    public override  string GetToolTip( string strDDString ) { return _strToolTip; }
	}
}
