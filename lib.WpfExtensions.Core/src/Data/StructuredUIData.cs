/*
 * Stores a list of identified members as a UIData value, exposing the base object Value and
 * DefaultValue as typed lists and offering lookup of a member by ID.
 */
using System.Collections.Generic;
using System.Linq;

namespace lib.WpfExtensions.Core.Data
{
    public class StructuredUIData : UIData, IStructuredUIData
    {
        public StructuredUIData()
            : base(null)
        {
            // Starts with empty lists, so MemberByID finds no match rather than meeting a null
            // list until another value is assigned.
            Value = new List<IStructuredUIDataMember>();
            DefaultValue = new List<IStructuredUIDataMember>();
        }

        [System.Reflection.Obfuscation(Exclude = true)]
        public IList<IStructuredUIDataMember> Value
        {
            get
            {
                return Cast<IList<IStructuredUIDataMember>>(base.Value);
            }
            set
            {
                base.Value = value;
            }
        }

        [System.Reflection.Obfuscation(Exclude = true)]
        public IList<IStructuredUIDataMember> DefaultValue
        {
            get
            {
                return Cast<IList<IStructuredUIDataMember>>(base.DefaultValue);
            }
            set
            {
                base.DefaultValue = value;
            }
        }

        public IStructuredUIDataMember MemberByID(object id)
        {
            // Returns the first member whose ID equals id by object.Equals, or null if none
            // matches; with duplicate IDs the earlier member wins.
            return Value.FirstOrDefault(member => Equals(member.ID, id));
        }

        public override string ToString()
        {
            return string.Format("{0}: {1} members", Label, Value != null ? Value.Count : 0);
        }
    }
}
