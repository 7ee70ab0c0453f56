/*
 * Sends caught exceptions to a CWTracer under a given trace module, and writes plain messages to
 * the HeadDtm log at info level.
 */
using System;
using CWBaseDefinitions;
using CyleNor;
using SolsaTra.V1.Implementations.Misc;

namespace FSHeadDtm
{
    /// <summary>
    /// Small helper for error handling
    /// </summary>
    internal static class ExceptionHandler
    {
        public static void Handle(CWTracer tracer, TRACE_MODULE module, Exception err)
        {
           Handle(tracer, module, err, null);
        }

        /// <summary>
        /// The caption is not read here, and with a null tracer the exception is not recorded
        /// anywhere.
        /// </summary>
        public static void Handle(CWTracer tracer, TRACE_MODULE module, Exception err, string caption)
        {
            if (tracer != null)
            {
                tracer.Exception(module, err);
            }
        }

        public static void Log(string message)
        {
            SolsaTra.V1.Implementations.Misc.Log.HeadDtm.Info(message);
        }
    }
}
