/*
 * UI items wrap a GenericNode and read their state, children and position from it. TnmItem
 * forwards State, Items, SortIndex and ToString to the node, and TnmTreeItem adds abstract Image
 * and Title. TnmGroupItem supplies those from a process-image group and reads and writes its tag
 * name.
 */
using System;
using System.Collections.Generic;
using SolsaTra.V1.Misc;
using Norvatec.SyteVo.FSTagNameManager.Interfaces;
using Norvatec.SyteVo.Misc.Utils;

namespace Norvatec.SyteVo.FSTagNameManager.BL {
    internal abstract class TnmItem : ITnmItem {
        private readonly GenericNode _node;

        /// <summary>
        /// The node is required because State, Items, SortIndex and ToString all read from it.
        /// </summary>
        protected TnmItem(GenericNode node) {
            if (node == null)
                throw new ArgumentNullException("node");
            _node = node;
        }

        #region ITnmItem Members

        public ItemState State {
            get { return _node.State; }
        }

        /// <summary>
        /// Yields the UI items of the node's children in list order and skips children whose UIItem
        /// is null.
        /// </summary>
        public IEnumerable<ITnmItem> Items {
            get {
                foreach (GenericNode child in _node.Children) {
                    if (child.UIItem != null) {
                        yield return child.UIItem;
                    }
                }
            }
        }

        /// <summary>
        /// The index in the parent's children list, so it follows the last SortChildren call; -1
        /// for a root node.
        /// </summary>
        public int SortIndex {
            get { return _node.GetSortIndex(this); }
        }

        #endregion

        public event EventHandler Changed;

        public virtual void OnChanged(EventArgs args) {
            EventHelper.Fire(Changed, this, args);
        }

        public override string ToString() {
            return _node.ToString();
        }
    }

    internal abstract class TnmTreeItem : TnmItem, ITnmTreeItem {
        protected TnmTreeItem(GenericNode node)
            : base(node) { }


        #region ITnmTreeItem Members

        public abstract IImageAccess Image { get; }

        public abstract string Title { get; }

        #endregion
    }

    internal class TnmGroupItem : TnmTreeItem, ITnmGroupItem {
        private readonly SolsaTra.V1.PI.IProcessImageGroup _piGroup;

        public TnmGroupItem(GenericNode node, SolsaTra.V1.PI.IProcessImageGroup piGroup)
            : base(node) {
                _piGroup = piGroup;
        }

        public override IImageAccess Image {
            get { return _piGroup.Image; }
        }

        public override string Title {
            get { return _piGroup.Title; }
        }

        #region ITnmGroupItem Members

        public bool CanEditTagName {
            get { return _piGroup.CanEditTagName; }
        }

        public string TagName {
            get { return _piGroup.TagName; }
            // The setter writes straight to the group without raising Changed.
            set { _piGroup.TagName = value; }
        }

        #endregion
    }
}
