/*
 * Describes a UIData item whose value and default are lists of members, each pairing an ID with an
 * IUIData.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;

namespace lib.WpfExtensions.Core.Data
{
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    public interface IStructuredUIData : IUIData
    {
        IList<IStructuredUIDataMember> Value { get; set; }
        IList<IStructuredUIDataMember> DefaultValue { get; set; }
    }
}
