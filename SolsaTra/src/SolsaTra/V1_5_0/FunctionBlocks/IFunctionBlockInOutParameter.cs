/*
 * Holds a function block's input and output parameter lists, with SetInOutParameterChanged paired
 * with the InOutParameterChanged event.
 */
#region using

using System;
using System.Collections.Generic;

#endregion

namespace SolsaTra.V1_5_0.FunctionBlocks
{
    public interface IFunctionBlockInOutParameter
    {
        event Action InOutParameterChanged;
        void SetInOutParameterChanged();
        IList<IInOutParameter> Inputs { get; }
        IList<IInOutParameter> Outputs { get;}
    }
}
