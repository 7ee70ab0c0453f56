using System;
using CyleNor;


namespace FSHeadDtm
{
	#region Classes

	#region Exception handling

	/// <summary>
	/// Class ExceptionHandler: default exception handling
	/// </summary>
  internal static class ExceptionHandler
  {

    /// <summary>Standard method to handle exceptions</summary>
    public static void Handle(CWTracer tracer, TRACE_MODULE module, Exception err)
    {
      // Forwards with no caption, so both overloads trace the same way.
      Handle(tracer, module, err, null);
    }

    /// <summary>Standard method to handle exceptions with given caption</summary>
    public static void Handle(CWTracer tracer, TRACE_MODULE module, Exception err, string caption)
    {
      // A missing tracer makes exception handling a no-op, and the caption is never used.
      if (tracer != null)
      {
        tracer.Exception(module, err);
      }
    }
  }
	#endregion


	#endregion
}
