/*
 * Keeps a tree of nodes, each wrapping one process-image object and the UI item made for it, and
 * refreshes it by mark and sweep. MarkAsDeletedAndNotNew flags a subtree, AddChild finds or
 * creates the nodes for objects still present, SetUndeleted keeps them, and
 * PurgeDeletedChildrenRecursively removes whatever is still flagged. State, GetSortIndex and
 * ToString read the flags, the position among siblings and the path through the parent link.
 */
using System;
using System.Collections.Generic;
using SolsaTra.V1.Misc;
using SolsaTra.V1.PI;
using Norvatec.SyteVo.FSTagNameManager.Interfaces;
using Norvatec.SyteVo.Misc.Utils;

namespace Norvatec.SyteVo.FSTagNameManager.BL {
    /// <summary>
    /// This class represents an entry (node) in the tag name manager tree.
    /// Surprisingly, it is not a generic node, as not every node in the tree has the same type! :-)
    /// </summary>
    internal sealed class GenericNode {
        private readonly GenericNode _parent;
        private readonly List<GenericNode> _children = new List<GenericNode>();
        private readonly object _piObject;
        private TnmItem _uiItem;
        private readonly string _title;

        /// <summary>
        /// Both flags start true, so a new node reads MustDelete until SetUndeleted runs, then New
        /// until a later mark pass clears _isNew.
        /// </summary>
        private bool _isDeleted = true;
        private bool _isNew = true;

        /// <summary>
        /// Creates a root: parent and PI object stay null, so ToString gives an empty string and
        /// GetSortIndex gives -1.
        /// </summary>
        public GenericNode() { }

        private GenericNode(object piObject, GenericNode parent, string title) {
            _piObject = piObject;
            _title = title;
            _parent = parent;
        }

        public ItemState State {
            get {
                if (_isDeleted) {
                    return ItemState.MustDelete;
                }
                if (_isNew) {
                    return ItemState.New;
                }

                return ItemState.Normal;
            }
        }

        public TnmItem UIItem {
            get { return _uiItem; }
        }

        public IEnumerable<GenericNode> Children {
            get { return _children; }
        }

        public object PIObject {
            get { return _piObject; }
        }

        public void MarkAsDeletedAndNotNew() {
            _isDeleted = true;
            _isNew = false;
            foreach (GenericNode child in _children) {
                child.MarkAsDeletedAndNotNew();
            }
        }

        /// <summary>
        /// Clears the flag on every ancestor up to the root, so a kept node is never left under a
        /// node that gets purged.
        /// </summary>
        public void SetUndeleted() {
            _isDeleted = false;
            if (_parent != null) {
                _parent.SetUndeleted();
            }
        }

        /// <summary>
        /// Children are unique by PIObject.Equals: for a known object the existing node is returned
        /// and title and callback go unused. The callback gets the new node before it joins
        /// _children, and a null result is kept and later skipped by Items.
        /// </summary>
        public GenericNode AddChild(object piObject, string title, CreateUIItem createUIItemCallback) {
            if (piObject == null)
                throw new ArgumentNullException("piObject");

            GenericNode existingNode = GetChild(piObject);
            if (existingNode == null) {
                existingNode = new GenericNode(piObject, this, title);
                existingNode._uiItem = createUIItemCallback(existingNode);
                _children.Add(existingNode);
            }
            return existingNode;
        }

        private GenericNode GetChild(object piObject) {
            foreach (GenericNode node in _children) {
                if (node._piObject.Equals(piObject)) {
                    return node;
                }
            }
            return null;
        }

        /// <summary>
        /// Post-order: descendants are purged first, then each deleted child is removed along with
        /// its whole subtree.
        /// </summary>
        public void PurgeDeletedChildrenRecursively() {
            foreach (GenericNode node in _children) {
                node.PurgeDeletedChildrenRecursively();
            }
            _children.RemoveAll(node => node._isDeleted);
        }

        /// <summary>
        /// Visits descendants in post-order; the node it starts on is never passed to action.
        /// </summary>
        public void WalkTree(Action<GenericNode> action) {
            foreach (GenericNode child in _children) {
                child.WalkTree(action);
                action(child);
            }
        }

        /// <summary>
        /// Only direct children are sorted; deeper levels keep their order.
        /// </summary>
        public void SortChildren(IComparer<GenericNode> comparer) {
            _children.Sort(comparer);
        }

        public int GetSortIndex(ITnmItem tnmItem) {
            if (_parent == null) {
                return -1;
            }
            return _parent._children.IndexOf(this);
        }

        /// <summary>
        /// Builds a slash path from the root, e.g. root, then A, then B gives "/A/B", since the
        /// root contributes an empty string.
        /// </summary>
        public override string ToString() {
            if (_parent == null)
                return string.Empty;
            return StringHelper.Format("{0}/{1}", _parent, _title);
        }
    }
}
