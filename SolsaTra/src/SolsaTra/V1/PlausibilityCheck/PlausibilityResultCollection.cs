using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace SolsaTra.V1.PlausibilityCheck {
    /// <summary>
    /// Collection of objects describing the result of a plausibility check.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1710:IdentifiersShouldHaveCorrectSuffix")]
    public class PlausibilityResultCollection : List<PlausibilityResult> {
        /// <summary>
        /// Gets a value indicating whether all plausibility results are valid (<see cref="PlausibilityState.Valid"/>).
        /// </summary>
        public bool ContainsOnlyValidResults {
            get {
                // True for an empty collection, and for any state other than Invalid or
                // Incompatible; only those two states are looked for.
                return !ContainsInvalidResults && !ContainsIncompatibleResults;
            }
        }

        /// <summary>
        /// Gets a value indicating whether exists any returned result with <see cref="PlausibilityState.Invalid"/>.
        /// </summary>
        public bool ContainsInvalidResults {
            get {
                // Find returns null when nothing matches. Elements must not be null: the
                // predicates read State and would throw NullReferenceException.
                return Find(IsInvalidResult) != null;
            }
        }

        /// <summary>
        /// Gets a value indicating whether exists any returned result with <see cref="PlausibilityState.Incompatible"/>.
        /// </summary>
        public bool ContainsIncompatibleResults {
            get {
                return Find(IsIncompatibleResult) != null;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PlausibilityResultCollection"/> class.
        /// </summary>
        public PlausibilityResultCollection() {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PlausibilityResultCollection"/> class.
        /// </summary>
        /// <param name="collection">Initial collection of modules.</param>
        public PlausibilityResultCollection(IEnumerable<PlausibilityResult> collection) {
            // A null collection yields an empty list here instead of the ArgumentNullException
            // that List's own constructor throws.
            if (collection != null) {
                AddRange(collection);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PlausibilityResultCollection"/> class.
        /// </summary>
        /// <param name="capacity">Initial capacity of this collection.</param>
        public PlausibilityResultCollection(int capacity)
            : base(capacity) {
        }

        /// <summary>
        /// Adds a new resutl at the end of this list.
        /// </summary>
        /// <param name="state"><see cref="PlausibilityResult.State"/></param>
        /// <param name="description"><see cref="PlausibilityResult.Description"/></param>
        /// <param name="reportXml"><see cref="PlausibilityResult.ReportXml"/></param>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Standard design")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "2", Justification = "Standard design")]
        public PlausibilityResult Add(PlausibilityState state, string description, string reportXml) {
            return Add(state, description, reportXml, null);
        }

        /// <summary>
        /// Adds a new resutl at the end of this list.
        /// </summary>
        /// <param name="state"><see cref="PlausibilityResult.State"/></param>
        /// <param name="description"><see cref="PlausibilityResult.Description"/></param>
        /// <param name="reportXml"><see cref="PlausibilityResult.ReportXml"/></param>
        /// <param name="resultContext"><see cref="PlausibilityResult.ResultContext"/></param>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Standard design")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "2", Justification = "Standard design")]
        public PlausibilityResult Add(PlausibilityState state, string description, string reportXml, object resultContext) {
            // Builds the result and returns the same instance that was added, so the caller may
            // still change its properties.
            PlausibilityResult result = new PlausibilityResult();

            result.Description = description;
            result.ReportXml = reportXml;
            result.ResultContext = resultContext;
            result.State = state;

            // Calls the inherited List Add with the result, not this overload; a null description
            // or report is stored as is.
            Add(result);
            return result;
        }

        /// <summary>
        /// Gets a enumerable collection of all results that indicate an incompatibility
        /// (<see cref="PlausibilityState.Incompatible"/>).
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        public IEnumerable<PlausibilityResult> GetIncompatibleResults() {
            // FindAll returns a new list, a snapshot; later adds to this collection do not show in
            // it.
            return FindAll(IsIncompatibleResult);
        }

        /// <summary>
        /// Gets a enumerable collection of all results that indicate a general problem
        /// (<see cref="PlausibilityState.Invalid"/>).
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        public IEnumerable<PlausibilityResult> GetInvalidResults() {
            return FindAll(IsInvalidResult);
        }

        /// <summary>
        /// Gets a enumerable collection of results which are considered unsuccessfull.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        public IEnumerable<PlausibilityResult> GetInvalidOrIncompatibleResults() {
            // One pass, keeping the original order of mixed Invalid and Incompatible results.
            return FindAll(delegate(PlausibilityResult result) {
                return IsInvalidResult(result) || IsIncompatibleResult(result);
            });
        }

        /// <summary>
        /// Gets a enumerable collection of all results that indicate a successfull plausibility operation
        /// (<see cref="PlausibilityState.Valid"/>).
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        public IEnumerable<PlausibilityResult> GetValidResults() {
            return FindAll(IsValidResult);
        }

        /// <summary>
        /// Shared predicates; each dereferences the result, so a null element throws.
        /// </summary>
        private static bool IsIncompatibleResult(PlausibilityResult result) {
            return result.State == PlausibilityState.Incompatible;
        }

        private static bool IsInvalidResult(PlausibilityResult result) {
            return result.State == PlausibilityState.Invalid;
        }

        private static bool IsValidResult(PlausibilityResult result) {
            return result.State == PlausibilityState.Valid;
        }

        /// <summary>
        /// Converts the event argument pair to a string representation.
        /// </summary>
        /// <returns> <see cref="string"/> that represents this instance. </returns>
        [SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", MessageId = "System.String.Format(System.String,System.Object,System.Object,System.Object)")]
        public override string ToString() {
            // Counts each state in a separate pass; the three numbers can sum to less than Count
            // when other states are present.
            return string.Format("{0} valid, {1} invalid, {2} incompatible", FindAll(IsValidResult).Count, FindAll(IsInvalidResult).Count, FindAll(IsIncompatibleResult).Count);
        }
    }
}
