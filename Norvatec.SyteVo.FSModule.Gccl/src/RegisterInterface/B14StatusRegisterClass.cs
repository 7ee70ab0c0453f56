/*
 * Models one status register as thirty-two one-flag integer parameters, all built once in the
 * constructor and handed out through getter-only properties. The block, name, bit size and
 * register index are passed unchanged to RegisterClass, and each IntParamClass then receives this
 * register as its first argument, which ties every parameter to the instance that made it. The
 * second and third numeric arguments step through two groups of sixteen: 0/0 up to 0/15, then 1/0
 * up to 1/15. Seven parameters carry named status meanings. The twenty-five NotUsedBit entries
 * fill the rest of both groups.
 */
using Norvatec.SyteVo.FSRegisterInterface.RegisterInterface; 


namespace Norvatec.SyteVo.RegisterInterface 
{
     /// <summary>
     /// Has no logic beyond construction. Callers reach each flag through its property and work
     /// with the returned IntParamClass, while the register-level values given to the constructor
     /// go straight to RegisterClass.
     /// </summary>
     public class B14StatusRegisterClass : RegisterClass
        {
            /// <summary>
            /// Each field is assigned once, in the constructor, and afterwards only its matching
            /// property reads it. After construction it therefore holds the same object for the
            /// life of the instance.
            /// </summary>
            private IntParamClass _Status_ModuleOperatingStat;
            private IntParamClass _Status_InternalStatus;
            private IntParamClass _Status_ExternalStatus;
            /// <summary>
            /// This is the only parameter in the register whose fourth numeric argument is 0. Every
            /// other entry passes 1 in that place.
            /// </summary>
            private IntParamClass _Status_ErrorHistoryEntryExist;
            private IntParamClass _Status_ModuleCfgValid;
            private IntParamClass _Status_ModuleInputStatus;
            private IntParamClass _Status_ModuleOutputStatus;
            /// <summary>
            /// The number in a NotUsedBit name does not match its constructor values. NotUsedBit3
            /// is created with 0 and 7, NotUsedBit11 with 0 and 15, and NotUsedBit12 with 1 and 0.
            /// Find an entry by the arguments it is built with, not by the digits in its name.
            /// </summary>
            private IntParamClass _Status_NotUsedBit3;
            private IntParamClass _Status_NotUsedBit4;
            private IntParamClass _Status_NotUsedBit5;
            private IntParamClass _Status_NotUsedBit6;
            private IntParamClass _Status_NotUsedBit7;
            private IntParamClass _Status_NotUsedBit8;
            private IntParamClass _Status_NotUsedBit9;
            private IntParamClass _Status_NotUsedBit10;
            private IntParamClass _Status_NotUsedBit11;
            private IntParamClass _Status_NotUsedBit12;
            private IntParamClass _Status_NotUsedBit13;
            private IntParamClass _Status_NotUsedBit14;
            private IntParamClass _Status_NotUsedBit15;
            private IntParamClass _Status_NotUsedBit16;
            private IntParamClass _Status_NotUsedBit17;
            private IntParamClass _Status_NotUsedBit18;
            private IntParamClass _Status_NotUsedBit19;
            private IntParamClass _Status_NotUsedBit20;
            private IntParamClass _Status_NotUsedBit21;
            private IntParamClass _Status_NotUsedBit22;
            private IntParamClass _Status_NotUsedBit23;
            private IntParamClass _Status_NotUsedBit24;
            private IntParamClass _Status_NotUsedBit25;
            private IntParamClass _Status_NotUsedBit26;
            private IntParamClass _Status_NotUsedBit27;    
       
            /// <summary>
            /// Runs the base constructor first and then creates the parameters in ascending order
            /// of their second and third numeric arguments. Every call passes 1 as the first
            /// number, 0 and 1 as the last two numbers, and the strings "none", "1" and "0". A flag
            /// added here should copy that shape and take a slot not yet used in group 0 or group
            /// 1.
            /// </summary>
            public B14StatusRegisterClass(BlockClass aBlock, string aName, int aBitSize, int aRegisterIndex)
                 : base(aBlock, aName, aBitSize, aRegisterIndex)
            {
                //Initialize the Params
            
                _Status_ModuleOperatingStat = new IntParamClass(this , "Status_ModuleOperatingStat" , 1, 0, 0, 1, 0, 1  , "none", "1", "0");
            
                // Each entry after the first raises the third argument by one. Slots 0 through 6
                // of group 0 therefore hold the seven named status flags in the order they are
                // declared.
                _Status_InternalStatus = new IntParamClass(this , "Status_InternalStatus" , 1, 0, 1, 1, 0, 1  , "none", "1", "0");
            
                _Status_ExternalStatus = new IntParamClass(this , "Status_ExternalStatus" , 1, 0, 2, 1, 0, 1  , "none", "1", "0");
            
                _Status_ErrorHistoryEntryExist = new IntParamClass(this , "Status_ErrorHistoryEntryExist" , 1, 0, 3, 0, 0, 1  , "none", "1", "0");
            
                _Status_ModuleCfgValid = new IntParamClass(this , "Status_ModuleCfgValid" , 1, 0, 4, 1, 0, 1  , "none", "1", "0");
            
                _Status_ModuleInputStatus = new IntParamClass(this , "Status_ModuleInputStatus" , 1, 0, 5, 1, 0, 1  , "none", "1", "0");
            
                _Status_ModuleOutputStatus = new IntParamClass(this , "Status_ModuleOutputStatus" , 1, 0, 6, 1, 0, 1  , "none", "1", "0");
            
                // Slots 7 to 15 of group 0 go to NotUsedBit3 through NotUsedBit11, nine entries in
                // all, which completes the sixteen slots of group 0.
                _Status_NotUsedBit3 = new IntParamClass(this , "Status_NotUsedBit3" , 1, 0, 7, 1, 0, 1  , "none", "1", "0");
            
                _Status_NotUsedBit4 = new IntParamClass(this , "Status_NotUsedBit4" , 1, 0, 8, 1, 0, 1  , "none", "1", "0");
            
                _Status_NotUsedBit5 = new IntParamClass(this , "Status_NotUsedBit5" , 1, 0, 9, 1, 0, 1  , "none", "1", "0");
            
                _Status_NotUsedBit6 = new IntParamClass(this , "Status_NotUsedBit6" , 1, 0, 10, 1, 0, 1  , "none", "1", "0");
            
                _Status_NotUsedBit7 = new IntParamClass(this , "Status_NotUsedBit7" , 1, 0, 11, 1, 0, 1  , "none", "1", "0");
            
                _Status_NotUsedBit8 = new IntParamClass(this , "Status_NotUsedBit8" , 1, 0, 12, 1, 0, 1  , "none", "1", "0");
            
                _Status_NotUsedBit9 = new IntParamClass(this , "Status_NotUsedBit9" , 1, 0, 13, 1, 0, 1  , "none", "1", "0");
            
                _Status_NotUsedBit10 = new IntParamClass(this , "Status_NotUsedBit10" , 1, 0, 14, 1, 0, 1  , "none", "1", "0");
            
                _Status_NotUsedBit11 = new IntParamClass(this , "Status_NotUsedBit11" , 1, 0, 15, 1, 0, 1  , "none", "1", "0");
            
                // Here the second argument switches from 0 to 1 and the third restarts at 0. Group
                // 0 stopped at slot 15, and the sixteen remaining flags, NotUsedBit12 to
                // NotUsedBit27, take group 1.
                _Status_NotUsedBit12 = new IntParamClass(this , "Status_NotUsedBit12" , 1, 1, 0, 1, 0, 1  , "none", "1", "0");
            
                _Status_NotUsedBit13 = new IntParamClass(this , "Status_NotUsedBit13" , 1, 1, 1, 1, 0, 1  , "none", "1", "0");
            
                _Status_NotUsedBit14 = new IntParamClass(this , "Status_NotUsedBit14" , 1, 1, 2, 1, 0, 1  , "none", "1", "0");
            
                _Status_NotUsedBit15 = new IntParamClass(this , "Status_NotUsedBit15" , 1, 1, 3, 1, 0, 1  , "none", "1", "0");
            
                _Status_NotUsedBit16 = new IntParamClass(this , "Status_NotUsedBit16" , 1, 1, 4, 1, 0, 1  , "none", "1", "0");
            
                _Status_NotUsedBit17 = new IntParamClass(this , "Status_NotUsedBit17" , 1, 1, 5, 1, 0, 1  , "none", "1", "0");
            
                _Status_NotUsedBit18 = new IntParamClass(this , "Status_NotUsedBit18" , 1, 1, 6, 1, 0, 1  , "none", "1", "0");
            
                _Status_NotUsedBit19 = new IntParamClass(this , "Status_NotUsedBit19" , 1, 1, 7, 1, 0, 1  , "none", "1", "0");
            
                _Status_NotUsedBit20 = new IntParamClass(this , "Status_NotUsedBit20" , 1, 1, 8, 1, 0, 1  , "none", "1", "0");
            
                _Status_NotUsedBit21 = new IntParamClass(this , "Status_NotUsedBit21" , 1, 1, 9, 1, 0, 1  , "none", "1", "0");
            
                _Status_NotUsedBit22 = new IntParamClass(this , "Status_NotUsedBit22" , 1, 1, 10, 1, 0, 1  , "none", "1", "0");
            
                _Status_NotUsedBit23 = new IntParamClass(this , "Status_NotUsedBit23" , 1, 1, 11, 1, 0, 1  , "none", "1", "0");
            
                _Status_NotUsedBit24 = new IntParamClass(this , "Status_NotUsedBit24" , 1, 1, 12, 1, 0, 1  , "none", "1", "0");
            
                _Status_NotUsedBit25 = new IntParamClass(this , "Status_NotUsedBit25" , 1, 1, 13, 1, 0, 1  , "none", "1", "0");
            
                _Status_NotUsedBit26 = new IntParamClass(this , "Status_NotUsedBit26" , 1, 1, 14, 1, 0, 1  , "none", "1", "0");
            
                // The last entry sits at 1 and 15. With it both groups of sixteen are full, which
                // matches the thirty-two fields declared above.
                _Status_NotUsedBit27 = new IntParamClass(this , "Status_NotUsedBit27" , 1, 1, 15, 1, 0, 1  , "none", "1", "0");
            }
            /// <summary>
            /// Each property only returns the object created in the constructor and has no setter.
            /// Every read gives back the same instance, and code outside the class cannot replace
            /// it.
            /// </summary>
            public IntParamClass Status_ModuleOperatingStat
            {
                get {return _Status_ModuleOperatingStat;}
            }
            public IntParamClass Status_InternalStatus
            {
                get {return _Status_InternalStatus;}
            }
            public IntParamClass Status_ExternalStatus
            {
                get {return _Status_ExternalStatus;}
            }
            public IntParamClass Status_ErrorHistoryEntryExist
            {
                get {return _Status_ErrorHistoryEntryExist;}
            }
            public IntParamClass Status_ModuleCfgValid
            {
                get {return _Status_ModuleCfgValid;}
            }
            public IntParamClass Status_ModuleInputStatus
            {
                get {return _Status_ModuleInputStatus;}
            }
            public IntParamClass Status_ModuleOutputStatus
            {
                get {return _Status_ModuleOutputStatus;}
            }
            /// <summary>
            /// The NotUsedBit properties follow the same pattern as the named ones and appear in
            /// declaration order.
            /// </summary>
            public IntParamClass Status_NotUsedBit3
            {
                get {return _Status_NotUsedBit3;}
            }
            public IntParamClass Status_NotUsedBit4
            {
                get {return _Status_NotUsedBit4;}
            }
            public IntParamClass Status_NotUsedBit5
            {
                get {return _Status_NotUsedBit5;}
            }
            public IntParamClass Status_NotUsedBit6
            {
                get {return _Status_NotUsedBit6;}
            }
            public IntParamClass Status_NotUsedBit7
            {
                get {return _Status_NotUsedBit7;}
            }
            public IntParamClass Status_NotUsedBit8
            {
                get {return _Status_NotUsedBit8;}
            }
            public IntParamClass Status_NotUsedBit9
            {
                get {return _Status_NotUsedBit9;}
            }
            public IntParamClass Status_NotUsedBit10
            {
                get {return _Status_NotUsedBit10;}
            }
            public IntParamClass Status_NotUsedBit11
            {
                get {return _Status_NotUsedBit11;}
            }
            /// <summary>
            /// From this property on, each returned parameter was created with 1 as its second
            /// argument.
            /// </summary>
            public IntParamClass Status_NotUsedBit12
            {
                get {return _Status_NotUsedBit12;}
            }
            public IntParamClass Status_NotUsedBit13
            {
                get {return _Status_NotUsedBit13;}
            }
            public IntParamClass Status_NotUsedBit14
            {
                get {return _Status_NotUsedBit14;}
            }
            public IntParamClass Status_NotUsedBit15
            {
                get {return _Status_NotUsedBit15;}
            }
            public IntParamClass Status_NotUsedBit16
            {
                get {return _Status_NotUsedBit16;}
            }
            public IntParamClass Status_NotUsedBit17
            {
                get {return _Status_NotUsedBit17;}
            }
            public IntParamClass Status_NotUsedBit18
            {
                get {return _Status_NotUsedBit18;}
            }
            public IntParamClass Status_NotUsedBit19
            {
                get {return _Status_NotUsedBit19;}
            }
            public IntParamClass Status_NotUsedBit20
            {
                get {return _Status_NotUsedBit20;}
            }
            public IntParamClass Status_NotUsedBit21
            {
                get {return _Status_NotUsedBit21;}
            }
            public IntParamClass Status_NotUsedBit22
            {
                get {return _Status_NotUsedBit22;}
            }
            public IntParamClass Status_NotUsedBit23
            {
                get {return _Status_NotUsedBit23;}
            }
            public IntParamClass Status_NotUsedBit24
            {
                get {return _Status_NotUsedBit24;}
            }
            public IntParamClass Status_NotUsedBit25
            {
                get {return _Status_NotUsedBit25;}
            }
            public IntParamClass Status_NotUsedBit26
            {
                get {return _Status_NotUsedBit26;}
            }
            /// <summary>
            /// This is the final accessor. Its parameter uses the pair 1 and 15, the highest pair
            /// in this register.
            /// </summary>
            public IntParamClass Status_NotUsedBit27
            {
                get {return _Status_NotUsedBit27;}
            }
        }
}
