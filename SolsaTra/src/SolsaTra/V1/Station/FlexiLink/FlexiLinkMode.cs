namespace SolsaTra.V1.Station.FlexiLink
{
    public enum FlexiLinkMode
    {
        /// <summary>
        /// Values act as bit flags: Efi1And2 = 3 is Efi1 | Efi2.
        /// </summary>
        Nothing,

        /// <summary>
        /// Use network with FlexiLinkIdEfi1
        /// </summary>
        Efi1 = 1,

        /// <summary>
        /// Use network with FlexiLinkIdEfi2
        /// </summary>
        Efi2 = 2,

        /// <summary>
        /// Use both networks
        /// </summary>
        Efi1And2 = 3
    }
}
