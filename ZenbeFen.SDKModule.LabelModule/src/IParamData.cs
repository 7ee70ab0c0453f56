/*
 * Declares what an observation reads about one parameter: whether its label, tooltip or
 * enumeration is conditional, plus its texts, help topic and enum items.
 */
namespace ZenbeFen.SDKModule.LabelModule
{
	//
	// Helper interface declarations
	//
	public interface IParamData
	{
		bool IsLabelConditional();
		bool IsToolTipConditional();
		bool IsEnumerationConditional();
		string GetIdentifier();
		string GetLabel(string strDDString);
		string GetToolTip(string strDDString);
		string GetHelpTopic();
		string GetEnumItem(long lID, string strDDString);
		long[] GetEnumItemIndices();
	}
}
