using System.Reflection;

namespace lib.WpfExtensions.Core.Data
{
    /// <summary>
    /// Interface for UIData items that manage numeric values.
    /// </summary>
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    public interface INumericUIData : IUIData
    {
        object MinValue { get; }
        object MaxValue { get; }
        object Interval { get; }
    }
}
