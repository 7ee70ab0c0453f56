/*
 * Describes a module operation register as an enumerated operation mode followed by a reserved
 * integer field, both built in the constructor. The enum is given first argument 4 and third
 * argument 0, and the reserved field starts at third argument 4 with first argument 12. Since 4
 * plus 12 gives 16, the reserved field's maximum is 4095, which is two to the twelfth minus one.
 */
using Norvatec.SyteVo.FSRegisterInterface.RegisterInterface;


namespace Norvatec.SyteVo.RegisterInterface
{
    public class B15ModuleOperationRegisterClass : RegisterClass
    {
        private EnumParamClass _Flags_OperationMode;
        private IntParamClass _Flags_Reserved1;    
   
        public B15ModuleOperationRegisterClass(BlockClass aBlock, string aName, int aBitSize, int aRegisterIndex)
             : base(aBlock, aName, aBitSize, aRegisterIndex)
        {
            //Initialize the Params
        
            _Flags_OperationMode = new EnumParamClass(this , "Flags_OperationMode" , 4, 0, 0, 0);
        
                // Every choice is added with its value passed twice, so 5 reads as Executing
                // either way. Values 0 to 7 are the only ones named.
                _Flags_OperationMode.AddChoice("illegal",0 , 0);
            
                _Flags_OperationMode.AddChoice("PowerUp",1 , 1);
            
                _Flags_OperationMode.AddChoice("ConfigRequired",2 , 2);
            
                _Flags_OperationMode.AddChoice("Configuring",3 , 3);
            
                _Flags_OperationMode.AddChoice("Idle",4 , 4);
            
                _Flags_OperationMode.AddChoice("Executing",5 , 5);
            
                _Flags_OperationMode.AddChoice("WaitForBusOff",6 , 6);
            
                _Flags_OperationMode.AddChoice("CriticalFault",7 , 7);
            
            _Flags_Reserved1 = new IntParamClass(this , "Flags_Reserved1" , 12, 0, 4, 0, 0, 4095  , "none", "1", "0");
        }
        public EnumParamClass Flags_OperationMode
        {
            get {return _Flags_OperationMode;}
        }
        public IntParamClass Flags_Reserved1
        {
            get {return _Flags_Reserved1;}
        }
    }
}
