/*
 * Event data that carries the FlexiLinkLetter involved in the event.
 */
using System;
using SolsaTra.V1.Station.FlexiLink;

namespace SolsaTra.V1_4_1.Station.FlexiLink
{
    /// <summary>
    /// Parameter for <see cref="IFlexiLinkService.FlexiLinkLetterAssignedToNode"/>
    /// </summary>
    public class FlexiLinkLetterEventArgs : EventArgs
    {
        /// <summary>
        /// The setter is private, so the letter stays fixed after construction.
        /// </summary>
        public FlexiLinkLetter Letter { get; private set; }

        public FlexiLinkLetterEventArgs(FlexiLinkLetter letter)
        {
            Letter = letter;
        }

        public override string ToString()
        {
            return string.Format("Letter = {0}", Letter);
        }
    }
}
