/*
 * Extends FlexiLink operations with a settable EFI baud rate, chosen from one of two EfiBaudrate
 * values, and with AddedNewStation and DeletedStation events whose arguments carry a FlexiLink
 * letter.
 */
using System;
using SolsaTra.V1.Station.FlexiLink;
using SolsaTra.V1_4_0.Station.FlexiLink;

namespace SolsaTra.V1_4_1.Station.FlexiLink
{
    public enum EfiBaudrate
    {
        Baudrate500,
        Baudrate250
    }

    public interface IFlexiLinkOperations3 : IFlexiLinkOperations2
    {
        EfiBaudrate Baudrate { get; set; }
        event EventHandler<FlexiLinkLetterEventArgs> AddedNewStation;
        event EventHandler<FlexiLinkLetterEventArgs> DeletedStation;
    }
}
