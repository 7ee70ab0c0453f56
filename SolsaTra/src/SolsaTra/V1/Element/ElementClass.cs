namespace SolsaTra.V1.Element
{
    /// <summary>
    /// Identifies the class of that the described element belongs to.
    /// </summary>
    public enum ElementClass
    {
        /// <summary>
        /// Undefined is 0, so a default or unset value means no class.
        /// </summary>
        Undefined = 0,
        RegularElement = 1,
        SdlElement = 2
    }
}
