/*
 * Describes one entry of a function tree: an id, a label and flags, plus child entries held in a
 * collection that is created with the object and never replaced. Equality and hashing use only
 * FunctionId, so two entries with different labels or children but the same id compare equal.
 */
namespace SolsaTra.V1.Station.Fdt.FdtFunctions
{
    public class FdtFunctionInfo
    {
        private bool _enabled;
        private int _functionId;
        private bool _hasUI;
        private bool _isSeparator;
        private bool _isStandardFunction;
        private string _label;
        /// <summary>
        /// The collection is readonly and created inline, so callers add children to it directly
        /// instead of assigning a new list.
        /// </summary>
        private readonly FdtFunctionInfoCollection _childFdtFunctions = new FdtFunctionInfoCollection();

        public FdtFunctionInfoCollection ChildFdtFunctions
        {
            get { return _childFdtFunctions; }
        }

        public bool Enabled
        {
            get { return _enabled; }
            set { _enabled = value; }
        }

        public int FunctionId
        {
            get { return _functionId; }
            set { _functionId = value; }
        }

        /// <summary>
        /// An id counts as valid only for leaf entries that are not separators; for example, an
        /// entry with one child returns false even when FunctionId is set.
        /// </summary>
        public bool IsFunctionIdValid
        {
            get { return (!IsSeparator && !HasChildFdtFunctions); }
        }

        public bool HasChildFdtFunctions
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return ChildFdtFunctions != null && ChildFdtFunctions.Count > 0; }
        }

        public bool HasUI
        {
            get { return _hasUI; }
            set { _hasUI = value; }
        }

        public bool IsSeparator
        {
            get { return _isSeparator; }
            set { _isSeparator = value; }
        }

        public bool IsStandardFunction
        {
            get { return _isStandardFunction; }
            set { _isStandardFunction = value; }
        }

        public string Label
        {
            get { return _label; }
            set { _label = value; }
        }

        #region Overrides of Object

        public override string ToString()
        {
            return string.Format("FunctionId={0}, Label='{1}'", FunctionId, Label);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(obj, null))
                return false;

            if (ReferenceEquals(obj, this))
                return true;

            FdtFunctionInfo fdtFunctionInfo = obj as FdtFunctionInfo; 
            if (fdtFunctionInfo == null)
                return false;

            // Only FunctionId is compared, which matches GetHashCode returning the id itself.
            return FunctionId == fdtFunctionInfo.FunctionId;
        }

        public override int GetHashCode()
        {
            return FunctionId;
        }

        #endregion
    }
}
