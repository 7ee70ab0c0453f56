using JetBrains.Annotations;

namespace lib.WpfExtensions.Core.Data
{
    /// <summary>
    /// Stores the details of a value to be set to a provided UIData instance
    /// </summary>
    public sealed class SetValue
    {
        private readonly IUIDataValueStore _valueStore;

        internal SetValue([NotNull] IUIDataValueStore valueStore)
        {
            _valueStore = valueStore;
        }

        /// <summary>
        /// Gets the UIData to which the value will be set
        /// </summary>
        [NotNull]
        public UIData UIData { get; internal set; }

        /// <summary>
        /// Gets the previous value associated with the UIData
        /// </summary>
        [CanBeNull]
        public object OldValue { get; internal set; }

        /// <summary>
        /// Gets the next value associated with the UIData
        /// </summary>
        [CanBeNull]
        public object NewValue { get; internal set; }

        /// <summary>
        /// Commits the NewValue to the UIData associated with this request
        /// </summary>
        public void CommitValue()
        {
            CommitValue(NewValue);
        }

        /// <summary>
        /// Commits <paramref name="newValue"/> to the UIData associated with this request
        /// </summary>
        /// <param name="newValue">the new value to be committed</param>
        public void CommitValue(object newValue)
        {
            _valueStore.SetValue(UIData, newValue);
        }

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>
        /// A string that represents the current object.
        /// </returns>
        public override string ToString()
        {
            return string.Format("{0} => {1}", OldValue, NewValue);
        }
    }
}
