using System.Collections;
using System.Reflection;

namespace lib.WpfExtensions.Core.Data
{
    /// <summary>
    /// An <see cref="IUIData"/> object that has a list of possible choices to which its value must
    /// belong.
    /// </summary>
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    public interface IChoiceUIData : IUIData
    {
        IEnumerable PossibleValues { get; set; }
    }
}
