/*
 * Event data telling handlers that bits were added or removed, optionally naming the SourceType
 * involved. The parameterless constructor leaves it null, and ToString then gives an empty string.
 */
using System;

namespace SolsaTra.V1.PI.Changes
{
    public sealed class BitsAddedOrRemoved : EventArgs
    {
        private readonly SourceType? _sourceType;

        public BitsAddedOrRemoved()
        {
        }

        public BitsAddedOrRemoved(SourceType sourceType)
        {
            _sourceType = sourceType;
        }

        public SourceType? SourceType
        {
            get { return _sourceType; }
        }

        public override string ToString()
        {
            return this.SourceType.ToString();
        }
    }
}
