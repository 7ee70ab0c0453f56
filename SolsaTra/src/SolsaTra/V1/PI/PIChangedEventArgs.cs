using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace SolsaTra.V1.PI {
    /// <summary>
    /// Describes a PI change.
    /// </summary>
    ///
    /// <remarks>
    /// <para> Allows for any message to flow into this event type. </para>
    /// </remarks>
    public class PIChangedEventArgs : EventArgs {

        /// <summary>
        /// Never null; set once in a constructor and only read afterwards.
        /// </summary>
        private readonly List<object> _changes;

        /// <summary>
        /// Initialize a new instance of the <see cref="PIChangedEventArgs"/> class.
        /// </summary>
        /// <param name="change"> The change descriptor. </param>
        /// <exception cref="ArgumentNullException"> <paramref name="change"/> is <see langword="null"/>. </exception>
        public PIChangedEventArgs(object change) {
            // A single change must be non-null; the sequence constructor below accepts an empty
            // sequence and null elements.
            if (change == null) throw new ArgumentNullException("change");
            _changes = new List<object>();
            _changes.Add(change);
        }

        /// <summary>
        /// Initialize a new instance of the <see cref="PIChangedEventArgs"/> class.
        /// </summary>
        /// <param name="changes"> The change descriptors. </param>
        /// <exception cref="ArgumentNullException"> <paramref name="changes"/> is <see langword="null"/>. </exception>
        public PIChangedEventArgs(IEnumerable<object> changes) {
            if (changes == null) throw new ArgumentNullException("changes");
            // Copies the sequence now, so later changes to the caller's collection do not show in
            // this event.
            _changes = new List<object>(changes);
        }

        /// <summary>
        /// Gets the objects that describes what has changed.
        /// </summary>
        /// <value> The change descriptors. </value>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        public IList<object> Changes {
            get {
                // Returns a new read-only wrapper over the list on each call; callers cannot add
                // or remove changes.
                return _changes.AsReadOnly();
            }
        }

        /// <summary>
        /// Returns all changes of a specific type.
        /// </summary>
        /// <typeparam name="T"> Type of change to find. </typeparam>
        /// <returns> Change collection. </returns>
        [SuppressMessage("Microsoft.Design", "CA1004:GenericMethodsShouldProvideTypeParameter")]
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        public IList<T> GetChangesOfType<T>() where T : class {
            var result = new List<T>();
            foreach (object change in _changes) {
                // The as cast also matches subclasses and implementers of T, and skips null
                // elements.
                T changeAsT = change as T;
                if (changeAsT != null) result.Add(changeAsT);
            }
            return result;
        }

        /// <summary>
        /// Checks if any changes of a specific type exist.
        /// </summary>
        /// <typeparam name="T"> Type of change to find. </typeparam>
        /// <returns> <strong>True</strong> if changes of given type exist; otherwise <strong>False</strong>. </returns>
        [SuppressMessage("Microsoft.Design", "CA1004:GenericMethodsShouldProvideTypeParameter")]
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        public bool ContainsChangesOfType<T>() where T : class {
            // Builds the full filtered list before testing it, so the cost grows with the number
            // of changes.
            return GetChangesOfType<T>().Any();
        }

        /// <seealso cref="System.Object.ToString()"></seealso>
        /// <inheritdoc />
        public override string ToString() {
            return string.Format("{0} changes", _changes.Count);
        }
    }
}
