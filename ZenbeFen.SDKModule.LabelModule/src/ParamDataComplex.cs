using System;
using System.Collections;
using System.Diagnostics;

namespace ZenbeFen.SDKModule.LabelModule  
{
	/// <summary>
	/// Parameter data whose labels, tooltips and enum texts may differ per DDString condition; each
	/// table is keyed by DDString, with "" as the unconditional entry.
	/// </summary>
	public class ParamDataComplex : ParamDataBase 
	{
    const string _cstrEmptyString = ""; //String used when no correct DDString is available.

    private Hashtable _htLabels; //All labels in StdAttr.Label structure, cond.parsed (lang.change!!).
    private Hashtable _htTooltips; //All tooltips in structure, cond.parsed (lang. change!!!!).
    private bool _bIsEnumerationConditional = false;

		public ParamDataComplex(string strParamID) : base(strParamID)
		{
      _htLabels = new Hashtable();
      _htTooltips = new Hashtable();
		}

    /// <summary>
    /// Helper constructor, build ParamDataComplex from ParamDataSimple
    /// </summary>
    /// <param name="pSimpleParam">Fully built ParamDataSimple</param>
    public ParamDataComplex(ParamDataSimple pSimpleParam) : this(pSimpleParam.ParamID)
    {
      if(pSimpleParam.Label != null)
      { //Label exist, add as unconditional.
        // The simple parameter's single label is stored under "", the key lookups use as the
        // unconditional fallback.
        _htLabels.Add("", pSimpleParam.Label);       
      }
      if(pSimpleParam.Tooltip != null)
      { //Tooltip exist, add as unconditional.
        _htTooltips.Add("", pSimpleParam.Tooltip); 
      }
      if(pSimpleParam.EnumList != null && pSimpleParam.EnumList.Count > 0)
      { //Enumerations exist.
        foreach (long j in pSimpleParam.EnumList)
        {
          // Indices in EnumList without a matching EnumItems entry are skipped.
          if(pSimpleParam.EnumItems.Contains(j))
          {
            EnumData pEnum = pSimpleParam.EnumItems[j] as EnumData;
            // Goes through AddEnumItem so EnumList and EnumItems stay in step and the conditional
            // flag is set if needed.
            AddEnumItem(j, pEnum.Label, pEnum.DDString, pEnum.Legend); 
          }
        }
      }
    }
        
    public override void OnRelease() 
    {
      _htLabels.Clear();
      _htLabels = null;
      _htTooltips.Clear();
      _htTooltips = null;
    }

    public override void AddLabel(string strLabel, string strDDString)
    {
      // Hashtable.Add throws on a duplicate key, so a repeated DDString is only asserted in debug
      // builds and otherwise dropped.
      if(!_htLabels.Contains(strDDString))
      { //Label not set.
        _htLabels.Add(strDDString, strLabel);
      }
      else
      { //Label already with specific condition, should not be possible!!
        Debug.Assert(false,"Label with given DDString already in ParamDataComplex");
      }
    }

    public override void AddTooltip(string strToolTip, string strDDString)
    {
      if(!_htTooltips.Contains(strDDString))
      { //ToolTip not set.
        _htTooltips.Add(strDDString, strToolTip);
      }
      else
      {
        Debug.Assert(false,"ToolTip with given DDString already in ParamDataComplex");
      }
    }

    public override void AddEnumItem(long   lID, string   strEnumLabel, string   strDDString,  string   strLegend)
    {
      Hashtable pItemList;
      if(EnumItems.Contains(lID))
      { //Item already in hash, adding new DDString to it, creates conditions.
        pItemList = EnumItems[lID] as Hashtable;
        // A second DDString for the same index makes the whole enumeration conditional; the flag
        // is never reset.
        _bIsEnumerationConditional = true;
      }
      else
      { 
        pItemList = new Hashtable();
        // EnumList keeps insertion order for the index list, while EnumItems maps each index to a
        // table of EnumData keyed by DDString.
        EnumList.Add(lID);
        EnumItems.Add(lID, pItemList);
      }

      // A repeated DDString for the same index would make the Add below throw in release builds.
      Debug.Assert(! pItemList.Contains(strDDString));

      pItemList.Add(strDDString, new EnumData(lID, strEnumLabel, strDDString, strLegend));
    }

    public override bool IsLabelConditional()
    {
      // More than one entry means at least two conditions exist; a single entry, even one not
      // keyed "", counts as unconditional.
      return _htLabels.Count > 1;
    }

     public override bool IsToolTipConditional()
     {
       return _htTooltips.Count > 1;
     }

    public override bool IsEnumerationConditional()
    {
      return _bIsEnumerationConditional;
    }

        /// <summary>
        /// Get unconditional or specific label for DDString.
        /// </summary>
        /// <param name="strDDString">Specific DDString</param>
        /// <returns>Localized string.</returns>
    public override String GetLabel( string strDDString ) 
    {
      string strLabel = null;

      // Returns null when neither the exact DDString nor a matching "" key exists; a missing
      // DDString falls back to "".
      if(_htLabels.Contains(strDDString))
      { //Returns unconditional or specific label.
        strLabel = _htLabels[strDDString] as string;
      }
      else if(_htLabels.Contains(_cstrEmptyString))
      { //Unconditional label available.
        strLabel = _htLabels[_cstrEmptyString] as string;
      }
      return strLabel;
    }
    
    /// <summary>
    /// Get unconditional or specific tooltip for DDString.
    /// </summary>
    /// <param name="strDDString">Specific DDString</param>
    /// <returns>Localized string.</returns>
    public override String GetToolTip( string strDDString ) 
    {   
      string strToolTip = null;

      if(_htTooltips.Contains(strDDString))
      { //Returns unconditional or specific tooltip.
        strToolTip = _htTooltips[strDDString] as string;
      }
      else if(_htTooltips.Contains(_cstrEmptyString))
      { //Unconditional tooltip available.
        strToolTip = _htTooltips[_cstrEmptyString] as string;
      }
      return strToolTip;
    }

    public override String GetEnumItem(long lID, string strDDString) 
    {
      // Unlike GetLabel, an unknown index or condition yields an empty string, never null.
      string strEnumItem = _cstrEmptyString;
      if(EnumItems != null && EnumItems.Contains(lID))
      {
        Hashtable pItemList = EnumItems[lID] as Hashtable;
        if(pItemList.Contains(strDDString))
        { //Correct string found.
          strEnumItem = (pItemList[strDDString] as EnumData).Label;
        }
        else if(pItemList.Contains(""))
        { //Unconditional 'best guess' label available.
          strEnumItem = (pItemList[""] as EnumData).Label;
        }
      }
      return strEnumItem;
    }
	}
}
