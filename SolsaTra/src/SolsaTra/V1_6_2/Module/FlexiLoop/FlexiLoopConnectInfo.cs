/*
 * Plain holder for three pin titles: the safety pin, the data input pin and the data output pin.
 */
namespace SolsaTra.V1_6_2.Module.FlexiLoop
{
    public class FlexiLoopConnectInfo
    {
        public string SafetyPinTitle { get; set; }
        public string DataInputPinTitle { get; set; }
        public string DataOutputPinTitle { get; set; }
    }
}
