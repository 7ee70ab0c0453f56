/*
 * Whether a recorded value is an input, an output or a diagnose value.
 */
namespace SolsaTra.V1_6_3.DataRecorder
{
    public enum RecorderValueType
    {
        Input,
        Output,
        Diagnose
    }
}
