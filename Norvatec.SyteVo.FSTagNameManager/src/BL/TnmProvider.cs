/*
 * Builds and maintains a tree of UI items for the station's process image, grouped by target
 * segment, and hands out the segment-level items to callers. Update refreshes the marker group
 * from the process image under a lock, marks the existing tree and walks every group, byte and
 * information bit. For each bit it re-adds the path from segment to group, then an optional
 * location, an optional byte and finally the bit, and it sorts every node's children. It then
 * raises each node's changed event outside the lock and calls PurgeDeletedChildrenRecursively
 * under the lock again. SegmentItems and GetSegmentItem read the root's children under the same
 * lock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SolsaTra.V1.PI;
using SolsaTra.V1.Implementations.Station.Cab;
using SolsaTra.V1.Element;
using Norvatec.SyteVo.FSTagNameManager.Interfaces;
using SolsaTra.V1.Module.Module;
using SolsaTra.V1.Station.FlexiLink;

namespace Norvatec.SyteVo.FSTagNameManager.BL
{
    [UsedImplicitly]
    internal sealed class TnmProvider : StationComponent
    {
        /// <summary>
        /// Guards _root and _markerGroup. Update takes it twice with the event raising in between,
        /// and SegmentItems holds it while it enumerates.
        /// </summary>
        private readonly object _lock = new object();
        /// <summary>
        /// Root of the tree. Its direct children are only segment nodes, because UpdateNodes adds
        /// to it through AddSegmentNode alone.
        /// </summary>
        private readonly GenericNode _root = new GenericNode();

        /// <summary>
        /// Refreshed from PI at the start of each Update. CPU marker and logic result groups all go
        /// under the one node created for this object, and that node wraps this object's PIGroup
        /// rather than their own.
        /// </summary>
        private readonly PIMarkerGroup _markerGroup = new PIMarkerGroup();

        /// <summary>
        /// Proporties for all the segments the TNM handles.
        /// </summary>
        public IEnumerable<ITnmSegmentItem> SegmentItems
        {
            get
            {
                // Because this is an iterator, the lock is taken on the first MoveNext, not when
                // the property is read, and is held until the enumeration ends or the enumerator
                // is disposed. foreach and LINQ dispose it for you. Monitor locks are reentrant,
                // so the thread running Update can enumerate too.
                lock (_lock)
                {
                    foreach (GenericNode node in _root.Children)
                    {
                        // The cast assumes that every root child with a UI item holds a segment
                        // item, which holds because AddSegmentNode creates a TnmSegmentItem for
                        // each of these nodes.
                        if (node.UIItem != null)
                        {
                            yield return (ITnmSegmentItem) node.UIItem;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets the segment by a specified id.
        /// </summary>
        /// <param name="segmentId">The segment id.</param>
        /// <returns>The segment.</returns>
        [CanBeNull]
        public ITnmSegmentItem GetSegmentItem([NotNull] string segmentId)
        {
            // Returns null when no current segment has this id, for example when no bit maps to
            // that segment or segmentId is null. FirstOrDefault disposes the enumerator on a
            // match, which releases the lock.
            return SegmentItems.FirstOrDefault(i => i.Id == segmentId);
        }

        /// <summary>
        /// Updates the internal node representation based on the
        /// station PI structure.
        /// </summary>
        public void Update()
        {
            lock (_lock)
            {
                // Must run before UpdateNodes, because the CPU marker and logic result group nodes
                // wrap _markerGroup.PIGroup.
                _markerGroup.Update(PI);
                UpdateNodes();
                // Sorting inside the lock means the changed events below see each node's children
                // already in comparer order.
                SortNodes();
            }

            // Let the GUI update itself now.
            // NB! The below operation is NOT synchronized, because
            // this method might be called by the GUI (via the baseclass &
            // ProcessImageEvents Changed event) and the below causes
            // some complex update of the GUI, which might need to end the
            // current HTML-conversion that was the reason the Update-method
            // was invoked in the first place. Got to AVOID this recurrence.
            _root.WalkTree(RaiseChangedEvent);

            // Synchronize, because part of the non-syncronized RaiseChangedEvent 
            // rely on the syncronized _root structure staying intact:
            lock (_lock)
            {
                // Comes after the event walk, so nodes that UpdateNodes left marked are still in
                // the tree while their changed events are raised.
                _root.PurgeDeletedChildrenRecursively();
            }
        }

        /// <summary>
        /// Carries the current group, byte, bit and target segment through the Add*Node helpers.
        /// UpdateNodes reuses one instance and overwrites its fields on each loop pass, and the
        /// AddChild factory lambdas read it when they run.
        /// </summary>
        private sealed class UpdateNodesContext
        {
            public IProcessImageGroup PIGroup { get; set; }
            public string TargetSegment { get; set; }
            public IProcessImageBit PIBit { get; set; }
            public IProcessImageByte PIByte { get; set; }
        }

        private static void RaiseChangedEvent(GenericNode node)
        {
            node.UIItem.OnChanged(EventArgs.Empty);
        }

        private void UpdateNodes()
        {
            // Marks the whole tree first. Only the bit nodes reached in the loop below are set
            // back with SetUndeleted, and the purge at the end of Update works from these marks.
            _root.MarkAsDeletedAndNotNew();

            var context = new UpdateNodesContext();
            foreach (IProcessImageGroup grp in PI.Groups)
            {
                context.PIGroup = grp;
                foreach (IProcessImageByte bt in grp.Bytes)
                {
                    context.PIByte = bt;
                    foreach (IProcessImageBit bit in bt.InformationBits)
                    {
                        context.PIBit = bit;

                        // Create/update structure if this is a type of bit we want to use
                        context.TargetSegment = GetTargetSegmentId(grp, bit);
                        // A null segment id leaves the bit out of the tree entirely;
                        // GetTargetSegmentId decides this.
                        if (context.TargetSegment != null)
                        {
                            GenericNode segNode = AddSegmentNode(_root, context);
                            GenericNode grpNode = AddGroupNode(segNode, context);
                            GenericNode locationNode = AddLocationNode(grpNode, context);
                            // Groups without locations put their bytes straight under the group
                            // node.
                            GenericNode piByteParentNode = locationNode ?? grpNode;
                            GenericNode piByteNode = AddByteNode(piByteParentNode, context);
                            // When no byte node is made, the bit goes under the group node, not
                            // the location node, even if a location exists. For example, a
                            // sub-element whose element has one sub-element gives isElement true
                            // and isCombinedElement false, so AddByteNode returns null and the bit
                            // becomes a child of grpNode.
                            GenericNode piBitParentNode = piByteNode ?? grpNode;
                            GenericNode piBitNode = AddBitNode(piBitParentNode, context);
                            // Undoes the MarkAsDeletedAndNotNew mark for this bit node.
                            piBitNode.SetUndeleted();
                        }
                    }
                }
            }
        }

        private static GenericNode AddSegmentNode(GenericNode parentNode, UpdateNodesContext context)
        {
            // The segment id string is the first AddChild argument, and the factory wraps the node
            // in a TnmSegmentItem holding that id, which is what GetSegmentItem matches on.
            GenericNode segNode = parentNode.AddChild(context.TargetSegment,
                "Seg:" + context.TargetSegment, node => new TnmSegmentItem(node, context.TargetSegment));
            return segNode;
        }

        private GenericNode AddGroupNode(GenericNode parentNode, UpdateNodesContext context)
        {
            // The checks run in this order: CPU marker, logic result, XT module, then normal. So a
            // CPU marker group whose container is an XT module still goes to the shared marker
            // node.
            if (PIMarkerGroup.IsCpuMarker(context.PIGroup))
            {
                return AddCpuMarkerGroupNode(parentNode, context);
            }

            if (PIMarkerGroup.IsLogicResult(context.PIGroup))
            {
                return AddLogicResultGroupNode(parentNode, context);
            }

            if (IsXTModule(context))
            {
                return AddXTModuleGroupNode(parentNode, context);
            }

            return AddNormalGroupNode(parentNode, context);
        }

        /// <summary>
        /// Passes the shared _markerGroup as AddChild's first argument instead of the group, so
        /// marker groups from different containers end up on one group node. The label argument
        /// comes from the group being processed.
        /// </summary>
        private GenericNode AddCpuMarkerGroupNode(GenericNode parentNode, UpdateNodesContext context)
        {
            return parentNode.AddChild(_markerGroup, "Group:" + context.PIGroup.Title,
                node => new TnmGroupItem(node, _markerGroup.PIGroup));
        }

        /// <summary>
        /// Identical to AddCpuMarkerGroupNode, so logic result bits end up on the same shared
        /// marker group node.
        /// </summary>
        private GenericNode AddLogicResultGroupNode(GenericNode parentNode, UpdateNodesContext context)
        {
            return parentNode.AddChild(_markerGroup, "Group:" + context.PIGroup.Title,
                node => new TnmGroupItem(node, _markerGroup.PIGroup));
        }

        private static GenericNode AddXTModuleGroupNode(GenericNode parentNode, UpdateNodesContext context)
        {
            // The cast of PIByte is valid because IsXTModule has already checked that the byte is
            // an IPIByteWithElements.
            return parentNode.AddChild(context.PIGroup, "Group:" + context.PIGroup.Title,
                node => new XTModuleTnmGroupItem(node, context.PIGroup, (IPIByteWithElements) context.PIByte));
        }

        private static GenericNode AddNormalGroupNode(GenericNode parentNode, UpdateNodesContext context)
        {
            return parentNode.AddChild(context.PIGroup, "Group:" + context.PIGroup.Title,
                node => new TnmGroupItem(node, context.PIGroup));
        }

        private static bool IsXTModule(UpdateNodesContext context)
        {
            // Both conditions must hold: the current byte carries elements, and the group's
            // container is an XT module.
            return context.PIByte is IPIByteWithElements && context.PIGroup.Container is IXTModule;
        }

        [CanBeNull]
        private static GenericNode AddLocationNode(GenericNode parentNode, UpdateNodesContext context)
        {
            // Returns null, meaning no location level, when the group does not implement
            // IPIGroupWithLocations or has no location for the current byte. The caller then uses
            // the group node as the byte's parent.
            var localIOGrp = context.PIGroup as IPIGroupWithLocations;
            if (localIOGrp == null)
            {
                return null;
            }
            IPILocation piLocation = localIOGrp.GetLocation(context.PIByte);
            if (piLocation == null)
            {
                return null;
            }
            return parentNode.AddChild(piLocation, "Location:" + piLocation.Title, node => new TnmLocationItem(node, piLocation));
        }

        [CanBeNull]
        private static GenericNode AddByteNode(GenericNode parentNode, UpdateNodesContext context)
        {
            bool isElement;
            bool isCombinedElement;
            // There are three outcomes. A combined element gives an element node; a plain element
            // gives null, so the bit goes directly under the group; any other bit gives a per-byte
            // node.
            IsElement(context, out isElement, out isCombinedElement);
            if (isCombinedElement)
            {
                return AddCombinedElementNode(parentNode, context);
            }
            if (isElement)
            {
                return null;
            }
            return AddPIByteNode(parentNode, context);
        }

        private static void IsElement(UpdateNodesContext context, out bool isElement, out bool isCombinedElement)
        {
            isElement = false;
            isCombinedElement = false;
            var piBitWithSubElement = context.PIBit as IPIBitWithSubElement;
            if (piBitWithSubElement != null && piBitWithSubElement.SubElement != null)
            {
                isElement = true;
                // Combined means the bit's element has more than one sub-element. For example, two
                // sub-elements give true and one gives false.
                isCombinedElement = piBitWithSubElement.SubElement.Element.SubElements.Count > 1;
            }
        }

        private static GenericNode AddCombinedElementNode(GenericNode parentNode, UpdateNodesContext context)
        {
            // The cast holds because AddByteNode calls this only when IsElement has found a
            // non-null SubElement on an IPIBitWithSubElement.
            var piBitWithSubElement = (IPIBitWithSubElement) context.PIBit;
            IElement element = piBitWithSubElement.SubElement.Element;
            // Here the element, not the PI byte, is the first AddChild argument, and the label
            // uses the element's tag name.
            return parentNode.AddChild(element, "CombinedElement:" + element.TagName,
                node => new TnmCombinedElementByteItem(node, context.PIByte, element));
        }

        private static GenericNode AddPIByteNode(GenericNode parentNode, UpdateNodesContext context)
        {
            // The label takes the byte number from the current bit's location, while the PI byte
            // is both the first argument and the wrapped item.
            return parentNode.AddChild(context.PIByte, "Byte:" + context.PIBit.Location.Byte,
                node => new TnmByteItem(node, context.PIByte));
        }

        private static GenericNode AddBitNode(GenericNode parentNode, UpdateNodesContext context)
        {
            return parentNode.AddChild(context.PIBit, "Bit:" + context.PIBit.Location,
                node => new TnmBitItem(node, context.PIBit));
        }

        [CanBeNull]
        private static string GetTargetSegmentId(IProcessImageGroup piGroup, IProcessImageBit piBit)
        {
            // Logic results, meaning intermediate outputs and CPU markers, are exempt from the
            // HideInLogic filter below.
            bool isLogicResult = piBit.Location.SourceType == SourceType.LogicIntermediateOutputs || piBit.Location.SourceType == SourceType.CpuMarker;
            if (piBit.HideInLogic && !isLogicResult)
            {
                return null;
            }

            switch (piBit.Location.SourceType)
            {
                case SourceType.LogicIntermediateOutputs:
                    // Only input-side intermediate outputs go to the Marker segment; output-side
                    // ones return null and are skipped.
                    return piBit.Location.IsInput ? TnmSegmentId.Marker : null;

                case SourceType.CpuMarker:
                    {
                        // The container's module address picks the segment: 13 gives Gateway1, 14
                        // gives Gateway2, and any other value gives Marker.
                        byte moduleAddr = piGroup.Container.ModuleAddress;
                        if (moduleAddr == 13)
                        {
                            return TnmSegmentId.Gateway1;
                        }
                        if (moduleAddr == 14)
                        {
                            return TnmSegmentId.Gateway2;
                        }
                        return TnmSegmentId.Marker;
                    }

                case SourceType.InputObjectOfGateway1OnSbusPlus:
                case SourceType.OutputObjectOfGateway1OnSbusPlus:
                    return TnmSegmentId.Gateway1;

                case SourceType.InputObjectOfGateway2OnSbusPlus:
                case SourceType.OutputObjectOfGateway2OnSbusPlus:
                    return TnmSegmentId.Gateway2;

                case SourceType.Sdl1InputStatusMessage:
                case SourceType.Sdl1OutputStatusMessage:
                    return TnmSegmentId.EfiA;

                case SourceType.Sdl2InputStatusMessage:
                case SourceType.Sdl2OutputStatusMessage:
                    return TnmSegmentId.EfiB;

                case SourceType.SafetyInputObjectsOfSbus:
                case SourceType.SafetyOutputObjectsOfSbus:
                case SourceType.StandardInputObjectsOfSbus:
                case SourceType.StandardOutputObjectsOfSbus:
                    return TnmSegmentId.LocalIO;

                default:
                {
                    // Any other source type is kept only for FlexiLink bits in Efi1 or Efi2 mode,
                    // which map to EfiA and EfiB. Everything else returns null and is skipped.
                    var fl = piBit as IFlexiLinkPIBit;
                    if (fl == null)
                    {
                        return null;
                    }
                    if (fl.Mode == FlexiLinkMode.Efi1)
                    {
                        return TnmSegmentId.EfiA;
                    }
                    if (fl.Mode == FlexiLinkMode.Efi2)
                    {
                        return TnmSegmentId.EfiB;
                    }
                    return null;
                }
            }
        }

        private void SortNodes()
        {
            // Applies one comparer to the children of every node WalkTree visits, so each level of
            // the tree is ordered on its own.
            IComparer<GenericNode> comparer = new GenericNodeComparer();
            _root.WalkTree(node => node.SortChildren(comparer));
        }

        public override string ToString()
        {
            // A FlexiLink station is reported by its station letter; any other station reports
            // Standalone.
            if (StationStatus.IsFlexiLink)
            {
                return StationStatus.Letter.ToString();
            }
            return "Standalone";
        }
    }
}
