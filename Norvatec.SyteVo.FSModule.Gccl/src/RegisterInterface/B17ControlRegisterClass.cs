/*
 * Defines a control register that holds an enumerated system state, a reserved field, and a
 * further integer in the second group, all created in the constructor and exposed by getter-only
 * properties. SystemStates and Reserved1 share group 0 at third arguments 0 and 8, each with first
 * argument 8. AdditionalDate has group 1 to itself, with first argument 16 and maximum 65535,
 * which is two to the sixteenth minus one.
 */
using Norvatec.SyteVo.FSRegisterInterface.RegisterInterface;


namespace Norvatec.SyteVo.RegisterInterface
{
    public class B17ControlRegisterClass : RegisterClass
    {
        private EnumParamClass _Control_SystemStates;
        private IntParamClass _Control_Reserved1;
        private IntParamClass _Control_AdditionalDate;

        public B17ControlRegisterClass(BlockClass aBlock, string aName, int aBitSize, int aRegisterIndex)
             : base(aBlock, aName, aBitSize, aRegisterIndex)
        {
            //Initialize the Params

            _Control_SystemStates = new EnumParamClass(this, "Control_SystemStates", 8, 0, 0, 0);

            // Ten choices are registered, 0 through 9, each with its value passed twice, so 9
            // selects SWReset. No choice is registered for values above 9.
            _Control_SystemStates.AddChoice("Illegal", 0, 0);

            _Control_SystemStates.AddChoice("TimeSync", 1, 1);

            _Control_SystemStates.AddChoice("SetConfig", 2, 2);

            _Control_SystemStates.AddChoice("LeaveConfig", 3, 3);

            _Control_SystemStates.AddChoice("Run", 4, 4);

            _Control_SystemStates.AddChoice("BusOffNotify", 5, 5);

            _Control_SystemStates.AddChoice("InvalidConfig", 6, 6);

            _Control_SystemStates.AddChoice("Stop", 7, 7);

            _Control_SystemStates.AddChoice("ModuleCount", 8, 8);

            _Control_SystemStates.AddChoice("SWReset", 9, 9);

            _Control_Reserved1 = new IntParamClass(this, "Control_Reserved1", 8, 0, 8, 0, 0, 255, "none", "1", "0");

            _Control_AdditionalDate = new IntParamClass(this, "Control_AdditionalDate", 16, 1, 0, 0, 0, 65535, "none", "1", "0"); ;
        }
        public EnumParamClass Control_SystemStates
        {
            get { return _Control_SystemStates; }
        }
        public IntParamClass Control_Reserved1
        {
            get { return _Control_Reserved1; }
        }
        public IntParamClass Control_AdditionalDate
        {
            get { return _Control_AdditionalDate; }
        }
    }
}
