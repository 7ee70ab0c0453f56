namespace Norvatec.RK512CommServer.Common
{
    public delegate void OnFunctionCallFinishedDelegate(FunctionCode functionId, string invokeId, bool success);

    public delegate void OnCloseCommunicationDelegate();

    /// <summary>Asks the DTM to create a child; returns the child's system tag or an empty string.</summary>
    public delegate string CreateChildDelegate(string parentSystemTag, string channel, string deviceType, string xmlParameter);

    public delegate void OnProgressDelegate(string text, short progress, bool show);

    public delegate void OnErrorDelegate(string text);

    public delegate void OnFunctionChangeDelegate();

    /// <summary>Connect, disconnect and transaction responses: the XML carries the communicationReference.</summary>
    public delegate void OnResponseDelegate(string invokeId, string xml);

    public delegate void OnAbortDelegate(string communicationReference);

    public delegate void ConfigurationChangedDelegate();
}
