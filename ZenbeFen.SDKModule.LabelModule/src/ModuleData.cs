/*
 * Pairs the callback that a label module reports updates through with its integer module handle;
 * the callback can be replaced, the handle is fixed at construction.
 */
using System;
using SDKTYPELIBLib;
namespace ZenbeFen.SDKModule.LabelModule
{
	public class ModuleData
	{
        private ISDKLabelModuleCB _Callback = null;
        private System.Int32 _hModule = 0;

        public ISDKLabelModuleCB    Callback        {   get { return _Callback; }   set { _Callback = value; }}
        public System.Int32         ModuleHandle    {   get { return _hModule;} }

        public ModuleData(ISDKLabelModuleCB pLabelModuleCB, Int32 hModule)
		{
            _Callback = pLabelModuleCB;
            _hModule = hModule;
		}
	}
}
