/*
 * Event data that copies the objects a change affected into a private list at creation. Handlers
 * can then enumerate them, filter them by type, or test whether a given object is among them.
 */
using System;
using System.Collections.Generic;

namespace SolsaTra.V1.PI.Changes
{
    public class PIObjectChanged : EventArgs
    {
        private readonly List<object> _changedObjects;

        private PIObjectChanged(IEnumerable<object> changedObjects)
        {
            // Copies into a new list, so later changes to the caller's array or sequence do not
            // show up here.
            _changedObjects = new List<object>(changedObjects);
        }

        public static PIObjectChanged Create(params object[] changedObjects)
        {
            return new PIObjectChanged(changedObjects);
        }

        public static PIObjectChanged CreateFromList<T>(IEnumerable<T> changedObjects)
        {
            return new PIObjectChanged(Iterate(changedObjects));
        }

        /// <summary>
        /// Converts each element to object, which also covers a value-type T that cannot be passed
        /// directly as IEnumerable&lt;object&gt;. The constructor reads this sequence right away.
        /// </summary>
        private static IEnumerable<object> Iterate<T>(IEnumerable<T> changedObjects)
        {
            foreach (var changedObject in changedObjects)
            {
                yield return changedObject;
            }
        }

        public IEnumerable<object> ChangedObjects
        {
            get { return _changedObjects; }
        }

        public IEnumerable<T> GetChangedObjectsOfType<T>() where T : class
        {
            foreach (var changedObject in _changedObjects)
            {
                // Using "as" lets derived types match and skips null entries.
                var typedObject = changedObject as T;
                if (typedObject != null)
                {
                    yield return typedObject;
                }
            }
        }

        public bool IsObjectOfTypeChanged<T>() where T : class
        {
            foreach (var changedObject in GetChangedObjectsOfType<T>())
            {
                return true;
            }
            return false;
        }

        public bool IsObjectChanged(object objectToCheck)
        {
            // Uses the elements' Equals, so a different object that is equal to a stored one also
            // counts.
            return _changedObjects.Contains(objectToCheck);
        }

        public override string ToString()
        {
            return string.Format("{0} changed objects", _changedObjects.Count);
        }
    }
}
