/*
 * Declares a parameterless callback type that yields an EvaluationResult when invoked.
 */
namespace Norvatec.RK512CommServer.ScannerDeviceHandler.Evaluation
{
    internal delegate EvaluationResult EvaluateCallback();
}
