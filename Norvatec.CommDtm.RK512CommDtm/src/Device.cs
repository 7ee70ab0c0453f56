namespace Norvatec.CommDtm.RK512CommDtm
{
    #region Mapping VAR IDs
    /// <summary>
    /// IDs start at 1, so default(VAR), which is 0, matches no variable.
    /// </summary>
    enum VAR
    {
        DeviceName = 1,
        MenuScan = 2,
        Tagname = 3,
        SerialPort = 4,
        LastBaudrate = 5,
        AuxBaudrate = 6,
        ServerConfiguration = 7,
    }
    #endregion

    #region Using FlexiLink (Master) statemachine
    /// <summary>
    /// Represents possible states a FlexiLink device can have.
    /// </summary>
    enum FlexiLinkChannelState
    {
        /// <summary>
        /// nothing is in process
        /// </summary>
        None = 0,
        /// <summary>
        /// scan is running in FlexiLink configuration channel
        /// </summary>
        ScanInProcess,
        /// <summary>
        /// AddChild function is running in Configuration channel
        /// </summary>
        AddChildInProcess,
    }
    #endregion
}
