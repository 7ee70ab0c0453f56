/*
 * A list of function entries with lookup by id, either among the direct entries or across the
 * whole tree, which DescendentFdtFunctions flattens depth-first.
 */
using System.Collections.Generic;

namespace SolsaTra.V1.Station.Fdt.FdtFunctions
{
    public class FdtFunctionInfoCollection : List<FdtFunctionInfo>
    {
        public FdtFunctionInfoCollection()
        {
        }

        public FdtFunctionInfoCollection(IEnumerable<FdtFunctionInfo> collection)
        {
            // A null source gives an empty collection instead of an exception from AddRange.
            if (collection != null)
                AddRange(collection);
        }

        public FdtFunctionInfoCollection(int capacity)
            : base(capacity)
        {
        }

        public FdtFunctionInfo Find(int fdtFunctionId, bool searchDescendents)
        {
            // The descendant list is rebuilt on every call, so a deep search walks the whole tree;
            // Find returns the first match in that order, which places a parent before its
            // children.
            List<FdtFunctionInfo> searchList = searchDescendents ? DescendentFdtFunctions as List<FdtFunctionInfo> : this;

            return searchList.Find(delegate(FdtFunctionInfo fdtFunctionInfo) { return fdtFunctionInfo.FunctionId == fdtFunctionId; });
        }

        public IList<FdtFunctionInfo> DescendentFdtFunctions
        {
            get
            {
                List<FdtFunctionInfo> descendentFdtFunctions = new List<FdtFunctionInfo>();

                foreach (FdtFunctionInfo fdtFunction in this)
                    RecursiveAddSubFunctions(fdtFunction, descendentFdtFunctions);

                return descendentFdtFunctions;
            }
        }

        private static void RecursiveAddSubFunctions(FdtFunctionInfo fdtFunctionInfo, ICollection<FdtFunctionInfo> destination)
        {
            if (fdtFunctionInfo == null)
                return;

            // The order is pre-order: each node is added before its children, so A with child B
            // yields A, B.
            destination.Add(fdtFunctionInfo);
            foreach (FdtFunctionInfo childFdtFunction in fdtFunctionInfo.ChildFdtFunctions)
                RecursiveAddSubFunctions(childFdtFunction, destination);
        }
    }
}
