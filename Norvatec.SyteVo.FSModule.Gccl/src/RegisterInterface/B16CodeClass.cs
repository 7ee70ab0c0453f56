/*
 * Splits one error-code register into six integer fields over two groups, built once in the
 * constructor and returned by getter-only properties. In group 0 each field's third argument is
 * the running sum of the first arguments before it: 0, then 0+5=5, 5+1=6, 6+2=8, and 8+8 reaches
 * 16. After that, group 1 restarts at 0. Each maximum is two to the power of the first argument
 * minus one, for example 31 for 5 and 3 for 2.
 */
using Norvatec.SyteVo.FSRegisterInterface.RegisterInterface; 


namespace Norvatec.SyteVo.RegisterInterface 
{
     public class B16CodeClass : RegisterClass
        {
            private IntParamClass _Error_ErrorClass;
            private IntParamClass _Error_ErrorSrcChannel;
            private IntParamClass _Error_ErrorType;
            private IntParamClass _Error_ErrorNumber;
            private IntParamClass _Error_ErrorInfo3;
            private IntParamClass _Error_ErrorInfo2;    
       
            public B16CodeClass(BlockClass aBlock, string aName, int aBitSize, int aRegisterIndex)
                 : base(aBlock, aName, aBitSize, aRegisterIndex)
            {
                //Initialize the Params
            
                _Error_ErrorClass = new IntParamClass(this , "Error_ErrorClass" , 5, 0, 0, 0, 0, 31  , "none", "1", "0");
            
                _Error_ErrorSrcChannel = new IntParamClass(this , "Error_ErrorSrcChannel" , 1, 0, 5, 0, 0, 1  , "none", "1", "0");
            
                _Error_ErrorType = new IntParamClass(this , "Error_ErrorType" , 2, 0, 6, 0, 0, 3  , "none", "1", "0");
            
                _Error_ErrorNumber = new IntParamClass(this , "Error_ErrorNumber" , 8, 0, 8, 0, 0, 255  , "none", "1", "0");
            
                // Info3 is created before Info2 and sits at 1/0, while Info2 takes 1/8. The lower
                // third argument in group 1 therefore belongs to Info3, despite the order of the
                // names.
                _Error_ErrorInfo3 = new IntParamClass(this , "Error_ErrorInfo3" , 8, 1, 0, 0, 0, 255  , "none", "1", "0");
            
                _Error_ErrorInfo2 = new IntParamClass(this , "Error_ErrorInfo2" , 8, 1, 8, 0, 0, 255  , "none", "1", "0");;
            }
        public IntParamClass Error_ErrorClass
        {
            get {return _Error_ErrorClass;}
        }
        public IntParamClass Error_ErrorSrcChannel
        {
            get {return _Error_ErrorSrcChannel;}
        }
        public IntParamClass Error_ErrorType
        {
            get {return _Error_ErrorType;}
        }
        public IntParamClass Error_ErrorNumber
        {
            get {return _Error_ErrorNumber;}
        }
        public IntParamClass Error_ErrorInfo3
        {
            get {return _Error_ErrorInfo3;}
        }
        public IntParamClass Error_ErrorInfo2
        {
            get {return _Error_ErrorInfo2;}
        }
    }
}
