using System;
using System.Collections.Generic;

// ReSharper disable once CheckNamespace
namespace SolsaTra.V1.Misc
{
    /// <summary>
    /// Use this class within your implementation when notifying clients that something changed.
    /// 
    /// Clients (and faceplate views) will inspect the properties that have been changed.
    /// </summary>
    public class NotifyPropertiesChanged : EventArgs
    {
        private readonly List<string> _properties;

        /// <summary>
        /// Copies the names into a new list, so later changes to the caller's array do not show
        /// here. An explicit null argument throws ArgumentNullException.
        /// </summary>
        public NotifyPropertiesChanged(params string[] changedObjects)
        {
            _properties = new List<string>(changedObjects);
        }

        public NotifyPropertiesChanged(IEnumerable<string> changedObjects)
        {
            _properties = new List<string>(changedObjects);
        }

        public IEnumerable<string> ChangedProperties
        {
            get { return _properties; }
        }

        /// <summary>
        /// Checks whether or not a specific property has been changed.
        /// </summary>
        /// <param name="property">The name of a property to be checked.</param>
        public bool IsPropertyChanged(string property)
        {
            // Exact, case-sensitive match. Duplicate names are kept.
            return _properties.Contains(property);
        }

        #region Overrides of Object

        public override string ToString()
        {
            // "Mode" and "Label" give "Mode,Label"; no names give an empty string.
            return string.Join(",", _properties.ToArray());
        }

        #endregion
    }
}
