/*
 * One entry of a structured value: an identifier plus the UIData holding it.
 */
using System.Reflection;

namespace lib.WpfExtensions.Core.Data
{
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    public interface IStructuredUIDataMember
    {
        object ID { get; }
        IUIData UIData { get; }
    }
}
