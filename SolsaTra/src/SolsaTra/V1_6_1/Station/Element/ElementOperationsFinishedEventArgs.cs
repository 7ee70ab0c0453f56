/*
 * Gathers the operations recorded before graph edit mode ends, in the order they were added. The
 * typed properties filter that one list by operation type.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SolsaTra.V1_6_1.Station.Element
{
    /// <summary>
    /// Contains all operations performed by the user before he exited graph edit mode.
    /// (This includes all callbacks <see cref="Element.IStationElement"/> was asked for)
    /// </summary>
    public class ElementOperationsFinishedEventArgs : EventArgs
    {
        /// <summary>
        /// The single store for every operation. The typed views read from it rather than keeping
        /// their own copies.
        /// </summary>
        private readonly List<object> _operations = new List<object>();

        public IEnumerable<object> Operations
        {
            get { return _operations; }
        }

        public IEnumerable<ElementConnectedOperation> ConnectedElements
        {
            // OfType is lazy, so each enumeration filters the list as it is at that moment and
            // includes operations added later.
            get { return _operations.OfType<ElementConnectedOperation>(); }
        }

        public IEnumerable<ElementDisconnectedOperation> DisconnectedElements
        {
            get { return _operations.OfType<ElementDisconnectedOperation>(); }
        }

        public IEnumerable<SubElementMovedOperation> MovedSubElements
        {
            get { return _operations.OfType<SubElementMovedOperation>(); }
        }

        /// <summary>
        /// Null is rejected, but any other object is accepted. An operation that is none of the
        /// three filtered types shows up only in Operations.
        /// </summary>
        public void Add(object operation)
        {
            if (operation == null)
                throw new ArgumentNullException("operation");
            _operations.Add(operation);
        }

        public override string ToString()
        {
            // Counts every stored operation, whatever its type.
            return string.Format("{0} operations", _operations.Count);
        }
    }
}
