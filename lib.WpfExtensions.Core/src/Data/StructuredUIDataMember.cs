using System.Reflection;

namespace lib.WpfExtensions.Core.Data
{
    /// <summary>Decorator for any <see cref="IUIData"/> object, with an ID</summary>
    public sealed class StructuredUIDataMember : IStructuredUIDataMember
    {
        /// <summary>Initialise the instance with the given item</summary>
        /// <param name="uiData">the item, to use as the ID as well</param>
        public StructuredUIDataMember(IUIData uiData) : this(uiData, uiData) { }

        /// <summary>Initialise the instance with the given ID and corresponding ui item</summary>
        /// <param name="id">the ID of this instance</param>
        /// <param name="uiData">the item associated with the ID</param>
        public StructuredUIDataMember(object id, IUIData uiData)
        {
            // With the single-argument constructor the item is its own ID, so comparing IDs
            // follows the item's own equality. ID and UIData are assigned only here.
            ID = id;
            UIData = uiData;
        }

        #region IStructuredUIDataMember Members

        /// <summary>Gets the ID of this instance</summary>
        [Obfuscation(Exclude = true)]
        public object ID { get; private set; }

        /// <summary>Gets the item associated with the ID</summary>
        [Obfuscation(Exclude = true)]
        public IUIData UIData { get; private set; }

        public override string ToString()
        {
            // Shows the wrapped item's text. A null uiData makes this throw
            // NullReferenceException.
            return UIData.ToString();
        }

        #endregion IStructuredUIDataMember Members
    }
}
