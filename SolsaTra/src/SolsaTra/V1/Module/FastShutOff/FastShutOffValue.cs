using System;
using System.Collections;
using System.Collections.Generic;

namespace SolsaTra.V1.Module.FastShutOff
{
    /// <summary>
    /// Represents a pair of input mastered by an output
    /// </summary>
    public class FastShutOffValue
    {
        /// <summary>
        /// One entry pairs an output with an input it masters inside a zone; the same input may
        /// appear under several outputs.
        /// </summary>
        private int _inputIndex;
        private int _outputIndex;
        private int _zone;
        private bool _value;
        /// <summary>
        /// Kept apart from OutputIndex so an entry can exist before its output is known;
        /// OutputIndex alone does not say whether it is usable.
        /// </summary>
        private bool _outputIndexValid;

        /// <summary>
        /// Gets or sets the index of the mastered input.
        /// </summary>
        public int InputIndex { get { return _inputIndex; } set { _inputIndex = value; } }
        /// <summary>
        /// Gets or sets the index of the mastering output.
        /// </summary>
        public int OutputIndex { get { return _outputIndex; } set { _outputIndex = value; } }
        /// <summary>
        /// Gets or sets whether the index of the mastering output is valid.
        /// </summary>
        public bool OutputIndexValid { get { return _outputIndexValid; } set { _outputIndexValid = value; } }
        /// <summary>
        /// Gets or sets the zone.
        /// </summary>
        public int Zone { get { return _zone; } set { _zone = value; } }
        /// <summary>
        /// Gets or sets the value of the current mastered input.
        /// </summary>
        public bool Value { get { return _value; } set { _value = value; } }

        public override string ToString()
        {
            // Example: output 2, input 5, zone 1, set gives "O2I5 (Zone 1): True".
            // OutputIndexValid is not shown here.
            return String.Format("O{0}I{1} (Zone {2}): {3}",
                OutputIndex,
                InputIndex,
                Zone,
                Value);
        }
    }

    /// <summary>
    /// <para>Represents a List of FastShutOffValue.</para>
    /// <para>This class is simpler to use than the List of FastShutOffValue returned by the SolsaTra-FastShutOff-IFastShutOffConfiguration interface.</para>
    /// </summary>
    public class FastShutOffValueList : List<FastShutOffValue>
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the
        /// <see cref="FastShutOffValueList"/> class that is empty and has the default
        /// initial capacity.
        /// </summary>
        public FastShutOffValueList()
        {
        }

        /// <summary>
        /// Initializes a new instance of the
        /// <see cref="FastShutOffValueList"/> class that contains elements copied from the
        /// specified collection and has sufficient capacity to accommodate the
        /// number of elements copied.
        /// </summary>
        /// <param name="collection"> The collection whose elements are copied to the new
        /// list.</param>
        /// <exception cref="ArgumentNullException"> 
        ///     <para><paramref name="collection"/> is null.</para>
        /// </exception>
        public FastShutOffValueList(IEnumerable<FastShutOffValue> collection) : base(collection)
        {
        }

        /// <summary>
        /// Initializes a new instance of the
        /// <see cref="FastShutOffValueList"/> class that is empty and has the specified
        /// initial capacity.</summary>
        /// <param name="capacity"> The number of elements that the new list can initially
        /// store.</param>
        /// <exception cref="ArgumentOutOfRangeException"> 
        ///     <para><paramref name="capacity"/> is less than 0.</para>
        /// </exception>
        public FastShutOffValueList(int capacity) : base(capacity)
        {
        }

        
        #endregion

        /// <summary>
        /// Finds the specified mastered input index in the specified zone.
        /// </summary>
        /// <param name="inputIndex">The index of the mastered input.</param>
        /// <param name="zone">The zone.</param>
        /// <returns>A List of FastShutOffValue that matches the condition defined by the specified predicate, 
        /// if found; otherwise, an empty list.</returns>
        public List<FastShutOffValue> Find(int inputIndex, int zone)
        {
            // Matches on input and zone only, so every output mastering that input is returned;
            // the result is a new list and is empty when nothing matches.
            return FindAll(delegate(FastShutOffValue current) { return current.InputIndex == inputIndex && current.Zone == zone; });
        }

        /// <summary>
        /// Finds the specified mastering output index mastering a specified input in a specified zone.
        /// </summary>
        /// <param name="outputIndex">The index of the mastering output.</param>
        /// <param name="inputIndex">The index of the mastered input.</param>
        /// <param name="zone">The zone.</param>
        /// <returns>One FastShutOffValue matching the criteria.</returns>
        public FastShutOffValue Find(int outputIndex, int inputIndex, int zone)
        {
            // Returns only the first match and null when none is found, because List.Find gives
            // the default for a reference type. Duplicate triples are not rejected, so later ones
            // are never returned.
            return base.Find(delegate(FastShutOffValue current) { return current.OutputIndex == outputIndex && current.InputIndex == inputIndex && current.Zone == zone; });
        }
    }

   
    
}
