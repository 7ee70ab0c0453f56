#region using

using System.Collections.Specialized;
using SolsaTra.V1.Element;
using SolsaTra.V1.Module.Module;
using SolsaTra.V1_5_0.Station.Cml;

#endregion

namespace SolsaTra.V1_5_0.FunctionBlocks
{
    public interface IFBDescription
    {
        ///<summary>
        /// report runtime values
        ///</summary>
        NameValueCollection GetConfiguredParameterForReport();
        ///<summary>
        /// create the configuration dialog
        ///</summary>
        IFunctionBlockConfigDialog CreateConfigDialog();

        IFunctionBlockInfo FunctionBlockInfo { get; }

        ///<summary>
        /// contains static information to the function block
        ///</summary>
        IFunctionBlockInOutParameter DefaultInputOutput { get; }

        ///<summary>
        ///contains static information to the function block
        ///</summary>
        IFunctionBlockParameter DefaultParameter { get; }
    }
}
