/*
 * Passes a caught exception to a CWTracer under a trace module and does nothing when no tracer is
 * given. The shorter overload calls the longer one with a null caption.
 */
using System;

using CWBaseDefinitions;
using CyleNor;

namespace FSModuleDtm
{
    internal static class ExceptionHandler
    {
        public static void Handle(CWTracer tracer, TRACE_MODULE module, System.Exception err)
        {
            Handle(tracer, module, err, null);
        }

        public static void Handle(CWTracer tracer, TRACE_MODULE module, System.Exception err, string caption)
        {
            if (tracer != null)
            {
                tracer.Exception(module, err);
            }
        }
    }
}
