/*
 * Declares lookup of one parameter's data by language, scope and parameter name.
 */
namespace ZenbeFen.SDKModule.LabelModule
{
	public interface IParamDataProvider
	{
		#region Retrieval

		IParamData GetParameterData(string bstrLanguageId, string bstrScope, string bstrParameter);

		#endregion
	}
}
