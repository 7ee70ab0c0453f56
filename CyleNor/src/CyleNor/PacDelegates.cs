/*
 * Holds a DTM's callbacks and fans state changes out to them: OnStateChange passes every
 * transition to the generic state delegate and derives communication and online events from
 * specific transitions, while OnLanguageIdChange forwards the language ID. Release clears the
 * module reference together with all delegates.
 */
using System;
using CWBaseDefinitions;
namespace CyleNor
{
	public class PacDelegates
	{
		internal PacDelegates(CWBaseDTM DTMModule)
		{
			_DTMModule = DTMModule;
		}

		public DelegateLanguageChanged DelegateLanguageChanged;
		public DelegateOnlineStateChanged DelegateOnlineStateChanged;
		public DelegateCommunicationStateChanged	DelegateCommunicationStateChanged;
		public DelegateStateChanged					DelegateStateChanged;

		private CWBaseDTM _DTMModule;
		internal void Release()
		{
			_DTMModule = null;
			DelegateLanguageChanged = null;
			DelegateStateChanged = null;
			DelegateOnlineStateChanged = null;
			DelegateCommunicationStateChanged = null;
		}

		internal void OnLanguageIdChange(int iLanguage)
		{
			// Unlike in OnStateChange, exceptions thrown by language handlers are not caught here
			// and reach the caller.
			if(DelegateLanguageChanged != null)
			{
				DelegateLanguageChanged(iLanguage);
			}
		}

		internal void OnStateChange(FDT_STATE oldState, FDT_STATE newState)
		{
			if(DelegateStateChanged != null)
			{
				// Each delegate group runs in its own try block, so a throwing handler is traced
				// and does not stop the later groups.
				try
				{
					DelegateStateChanged(oldState, newState);
				}
				catch(Exception ex)
				{
					_DTMModule.Tracer.Exception(TRACE_MODULE.GENERICBASE, "Exception within calls of StateChange delegates", ex);
				}
			}

			if(DelegateCommunicationStateChanged != null)
			{
				try
				{
					// Only the CONFIGURED to COMMUNICATIONSET transition reports true and its
					// reverse reports false; other transitions fire nothing.
					if(oldState == FDT_STATE.CONFIGURED && newState == FDT_STATE.COMMUNICATIONSET)
					{
						DelegateCommunicationStateChanged(true);
					}
					else if(oldState == FDT_STATE.COMMUNICATIONSET  && newState == FDT_STATE.CONFIGURED)
					{
						DelegateCommunicationStateChanged(false);
					}
				}
				catch(Exception ex)
				{
					_DTMModule.Tracer.Exception(TRACE_MODULE.GENERICBASE, "Exception within calls of OnlineStateChange delegates", ex);
				}
			}
			if(DelegateOnlineStateChanged != null)
			{
				try
				{
					// Entering ONLINE reports true and any transition out of ONLINE reports false.
					if(newState == FDT_STATE.ONLINE)
					{
						DelegateOnlineStateChanged(true);
					}
					else if(oldState == FDT_STATE.ONLINE)
					{
						DelegateOnlineStateChanged(false);
					}
				}
				catch(Exception ex)
				{
					_DTMModule.Tracer.Exception(TRACE_MODULE.GENERICBASE, "Exception within calls of ConnectionStateChange delegates", ex);
				}
			}
		}
	} // end class
} // end namespace
