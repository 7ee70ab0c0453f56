/*
 * Sends exceptions to a supplied tracer under the given module, and writes plain messages to the
 * module's informational log.
 */
using System;
using CyleNor;
using CWBaseDefinitions;

namespace FSModuleDtm
{
	internal static class ExceptionHandler
	{
		#region Handle
		public static void Handle(CWTracer tracer, TRACE_MODULE module, Exception err)
		{
			// Passes a null caption so both overloads share one logging path.
			Handle(tracer, module, err, null);
		}

		public static void Handle(CWTracer tracer, TRACE_MODULE module, Exception err, string caption)
		{
			// We log the message and the stack trace
			if (tracer != null)
			{
				// Without a tracer, nothing is recorded.
				tracer.Exception(module, err);
			}
		}
		#endregion

		#region Log out a message
		public static void Log(string message)
		{
			SolsaTra.V1.Implementations.Misc.Log.ModuleDtm.Info(message);
		}
		#endregion
	}
}
