namespace lib.WpfExtensions.Core.Data
{
    /// <summary>Delegate signature for setting a value in a UIData.</summary>
    /// <param name="data">Parameter object.</param>
    public delegate void SetValueCallback(SetValue data);
}
