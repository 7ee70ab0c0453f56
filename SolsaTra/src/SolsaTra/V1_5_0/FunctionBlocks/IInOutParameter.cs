/*
 * Describes one function block input or output for the Inputs and Outputs lists: icons,
 * activation, fault and inversion flags, comment and text fields, an untyped extra value and a
 * read-only effect byte list.
 */
#region using

using System.Drawing;

#endregion

namespace SolsaTra.V1_5_0.FunctionBlocks
{
    public interface IInOutParameter
    {
        Image Icon { get; set; }
        Image TargetIcon { get; set; }
        bool Activated { get; set; }
        bool IsFaultPresent { get; set; }
        string UserComment { get; set; }
        string DefaultComment { get; set; }
        string InOutDescription { get; set; }
        string TargetText { get; set; }
        bool IsInverted { get; set; }

        /// <summary>
        /// Read-only; ConnectType separates Normal (0) from FSO (1), the fast shut-off kind of
        /// connect.
        /// </summary>
        ConnectType ConnectType { get; }

        object AdditionalInOutParameter { get; set; }
        byte[] InputToOutputEffectList { get; }
    }
}
