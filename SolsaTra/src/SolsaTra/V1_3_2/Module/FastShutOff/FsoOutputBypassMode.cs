/*
 * Pairs an output index with a flag that says whether that output uses bypass. The pair is
 * immutable after construction.
 */
namespace SolsaTra.V1_3_2.Module.FastShutOff
{
    public struct FsoOutputBypassMode
    {
        private readonly int _outputIndex;
        private readonly bool _usesBypass;
        
        /// <summary>
        /// Chaining to this() zero-fills the struct before both fields are set.
        /// </summary>
        public FsoOutputBypassMode(int outputIndex, bool usesBypass) : this()
        {
            _outputIndex = outputIndex;
            _usesBypass = usesBypass;
        }

        public int OutputIndex
        {
            get { return _outputIndex; }
        }

        public bool UsesBypass
        {
            get { return _usesBypass; }
        }

        public override string ToString()
        {
            // Example: index 2 with bypass prints "Output 2: uses bypass."
            return string.Format("Output {0}: {1}.", _outputIndex, (_usesBypass ? "uses bypass" : "doesn't use bypass"));
        }
    }
}
