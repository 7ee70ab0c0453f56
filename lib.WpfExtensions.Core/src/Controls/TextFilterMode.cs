namespace lib.WpfExtensions.Core.Controls
{
    /// <summary>
    /// Specifies filter behavior for text input using <see cref="DefaultTextBox"/>.
    /// </summary>
    /// <remarks>
    /// The text filter is always applied to the combination of the existing text and the
    /// new text being added - not just to the new value alone. Therefore verifying
    /// that an "empty" input field can be converted to a number is insufficient; an
    /// actual value in the field must be verifiable as a number in order for input to
    /// be accepted.
    /// </remarks>
    public enum TextFilterMode
    {
        None,
        AllowIntegralNumbers,
        AllowFloatingPointNumbers
    }
}
