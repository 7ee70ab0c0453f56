namespace SolsaTra.V1.Station.Fdt.Online
{
    /// <summary>
    /// Type of online operation
    /// </summary>
    public enum OnlineOperationType
    {
        /// <summary>
        /// OnlineOperationType passed to IsOperationPossible.
        /// </summary>
        Connect,
        Disconnect,
        Download,
        Upload,
        Identify,
        /// <summary>
        /// An operation defined by a module rather than one of the standard ones.
        /// </summary>
        ModuleSpecific
    }
}
