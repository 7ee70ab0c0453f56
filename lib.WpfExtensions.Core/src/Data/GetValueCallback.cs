namespace lib.WpfExtensions.Core.Data
{
    /// <summary>
    /// Delegate signature for returning a UIData value.
    /// </summary>
    /// <param name="data">Parameter object.</param>
    public delegate void GetValueCallback(GetValue data);
}
