using System.Collections.Generic;
using SolsaTra.V1.Station.FlexiLink;

namespace SolsaTra.V1.Implementations.Hardware
{
    /// <summary>The FlexiLink stations a network can hold and their default EFI addresses.</summary>
    public static class SbusInfo
    {
        private static readonly FlexiLinkLetter[] _validLetters =
        {
            FlexiLinkLetter.StationA, FlexiLinkLetter.StationB, FlexiLinkLetter.StationC, FlexiLinkLetter.StationD
        };

        public static IEnumerable<FlexiLinkLetter> ValidLetters
        {
            get { return _validLetters; }
        }

        public static int ValidLetterCount
        {
            get { return _validLetters.Length; }
        }

        /// <summary>Station A has EFI address 1, B 2, C 3, D 4; a letter that is no station gives 0.</summary>
        public static int GetDefaultEfiAddress(FlexiLinkLetter letter)
        {
            return System.Array.IndexOf(_validLetters, letter) + 1;
        }
    }
}
