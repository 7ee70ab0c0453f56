/*
 * Holds one enumeration item as a read-only record of index, label, DDString and legend;
 * ParamDataComplex files these by DDString under each index, and GetEnumItem returns the matching
 * Label.
 */
namespace ZenbeFen.SDKModule.LabelModule  
{
	public class EnumData
	{
    private long   _lID;
    public long   ID {get {return _lID;}}
    
    private string _strLabel;
    public string Label {get {return _strLabel;}}
        
    private string _strDDString;
    public string DDString {get {return _strDDString;}}
    
    private string _strLegend;
    public string Legend {get {return _strLegend;}}
    
    public EnumData(long lID, string strLabel, string strDDString, string strLegend)
		{
      _lID = lID;
      _strLabel = strLabel;
      _strDDString = strDDString;
      _strLegend = strLegend;
		}
	}
}
