namespace lib.WpfExtensions.Core.Data
{
    /// <summary>
    /// Parameter object for <see cref="IUIDataValueStore.GetValue"/>. Output from said
    /// <see cref="GetValue"/> is in the <see cref="ReturnValue"/> field of this object.
    /// </summary>
    public sealed class GetValue
    {
        internal GetValue() { }

        public UIData UIData { get; internal set; }

        public object OriginalValue { get; internal set; }

        public object ReturnValue { get; internal set; }

        public void OverrideReturnValue(object value)
        {
            ReturnValue = value;
        }

        public override string ToString()
        {
            return string.Format("Return {0}", ReturnValue);
        }
    }
}
