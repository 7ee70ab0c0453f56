#region using

using System.Collections.Generic;
using SolsaTra.V1_5_0.Station.Cml;

#endregion

namespace SolsaTra.V1_5_0.FunctionBlocks
{
    /// <summary>
    /// contains all static information of a functionblock
    /// </summary>
    public interface IFunctionBlockInfo
    {

        /// <summary>
        /// Time-Delay of the FB
        /// </summary>
        bool Delay { get; set; }
        /// <summary>
        /// synchronized the FB
        /// </summary>
        bool Syncro { get; set; }
        /// <summary>
        /// Primary ID of the FB
        /// </summary>
        ushort SFB_ID { get; set; }
        /// <summary>
        /// secondary ID of the FB
        /// </summary>
        byte ExSFB_ID { set; get; }

        /// <summary>
        /// Alternate SFB-IDs And SubIDs to which this function block can be converted to
        /// </summary>
        IDictionary<ushort, byte> AlternateSfbIDList { get; }

        /// <summary>
        /// Type of the FB
        /// </summary>
        string Type { get; set; }
        /// <summary>
        /// Event-ID of the FB
        /// </summary>
        ushort Event_ID { get; set; }
        /// <summary>
        /// Time-Interval of the FB
        /// </summary>
        uint IntervalTime { get; set; }
        /// <summary>
        /// Status Register of the FB
        /// </summary>
        uint CtrlStatRegister { get; set; }
        /// <summary>
        /// The MinExecution time of the FB
        /// </summary>
        uint MinExetime { get; set; }
        /// <summary>
        /// The MaxExecution time of the FB
        /// </summary>
        uint MaxExetime { get; set; }
        /// <summary>
        /// Default Icon of the FB
        /// </summary>
        System.Drawing.Image Icon { get; set; }
        /// <summary>
        /// Help File of the FB
        /// </summary>
        string HelpFile { get; set; }
        /// <summary>
        /// addition information to the <see cref="SFB_ID"/>
        /// </summary>
        string Name { get; set; }
        /// <summary>
        /// the subname of the FB
        /// <para>
        /// can be null
        /// </para>
        /// </summary>
        string SubName { get; set; }
        /// <summary>
        /// is a fault present
        /// </summary>
        bool FaultPresent { get; set; }
        /// <summary>
        /// The revision of the FB
        /// </summary>
        int Revision { get; set; }
        /// <summary>
        /// the number of minimum inputs
        /// </summary>
        int MinInputs { get; set; }
        /// <summary>
        /// the number of maximum inputs
        /// </summary>
        int MaxInputs { get; set; }
        /// <summary>
        /// the number of minimum outputs of the FB
        /// </summary>
        int MinOutputs { get; set; }
        /// <summary>
        /// the number of maximum outputs of the FB
        /// </summary>
        int MaxOutputs { get; set; }
        /// <summary>
        /// the ordered nuber of the optional tree
        /// </summary>
        int OptionalTreeOrderNumber { get; set; }

        /// <summary>
        /// determines if the FolderTree embrassing FBs or FolderTree with Flags can be Customized.
        /// </summary>
        bool Customizable { get; set; }

        /// <summary>
        /// determines if the FBs of a folder of the FolderTree with FBs or FolderTree with Flags can be grouped together or not.
        /// </summary>
        bool Groupable { get; set; }
    }
}
