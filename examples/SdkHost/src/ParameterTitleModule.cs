using System.IO;
using CWGenericSDKModule;
using SDKTYPELIBLib;

namespace SdkHost
{
	/// <summary>
	/// An SDK title module: connects to the label module asynchronously, observes the label and
	/// enum list (CWLabelModuleObserver components) and the tooltip (attached to the label module
	/// itself) of each parameter, and writes what arrives.
	/// </summary>
	public class ParameterTitleModule : CWBaseSDKControl, IXPLabelModuleObserverCallback, ISDKLabelModuleCB
	{
		readonly TextWriter _output;
		readonly string[] _parameters;
		int _hModule;

		public ParameterTitleModule(TextWriter output, params string[] parameters) : base(true)
		{
			_output = output;
			_parameters = parameters;
		}

		protected override void OnInitialized()
		{
			_hModule = SDKLabelModule.Attach(this, ModuleID);
			for (int i = 0; i < _parameters.Length; i++)
			{
				ComponentManager.AddComponent(_parameters[i], new CWLabelModuleObserver(enumSDKAccessType.iSDK_ACC_BOTH, "GLOBAL",
					_parameters[i], this, i, enumLabelModuleObserverType.Label, enumLabelModuleObserverType.EnumItemList));
				int hObservation;
				// no language given: the label module follows its current language
				SDKLabelModule.StartTooltipObservation(_hModule, enumSDKAccessType.iSDK_ACC_BOTH, _parameters[i], null, "GLOBAL", i, out hObservation);
			}
		}

		protected override void OnRelease()
		{
			SDKLabelModule.Detach(_hModule);
		}

		public void OnUpdate(int iVariable, enumLabelModuleObserverType enObserver, object newValue)
		{
			_output.WriteLine("[{0}] {1} {2}: {3}", CurrentLanguageID, _parameters[iVariable], enObserver, newValue);
		}

		public void Update(int hHandle, string bstrCurrentLabel)
		{
			_output.WriteLine("[{0}] {1} Tooltip: {2}", CurrentLanguageID, _parameters[hHandle], bstrCurrentLabel);
		}

		public void ReleaseLabelModule() { }
	}
}
