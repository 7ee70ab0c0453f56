namespace SolsaTra.V1.ChannelParameter
{
    /// <summary>
    /// Use this interface on a <see cref="IChannelParameter"/> derivation to check whether or
    /// not a parameter has a error and the value of the parameter may not be set.
    /// </summary>
    public interface IErroneousChannelParameter
    {
        /// <summary>
        /// Gets a flag whether or not this parameter currently is in erroneous state.
        /// </summary>
        bool IsErroneous { get; }

        /// <summary>
        /// Gets the error message to be displayed to the user.
        /// </summary>
        string ErrorMessage { get; }
    }
}
