using System;

namespace SolsaTra.V1.Station.Cml {
    /// <summary>
    /// Values for the HeadAlsoRemoved parameter of the event <see cref="Station.Cml.ModuleCommunicationLayer.AllModulesRemoved"/>.
    /// </summary>
    public class AllModulesRemovedEventArgs : EventArgs {
        /// <summary>
        /// HeadAlsoRemoved parameter.
        /// </summary>
        private readonly bool _headAlsoRemoved;

        /// <summary>
        /// Initializes a new instance of the <see cref="AllModulesRemovedEventArgs"/> class.
        /// </summary>
        /// <param name="headAlsoRemoved">
        /// If set to <c>true</c> then the head module has also been removed.
        /// </param>
        public AllModulesRemovedEventArgs(bool headAlsoRemoved) {
            // Any bool is valid; false means the head module stays while the others are gone.
            _headAlsoRemoved = headAlsoRemoved;
        }

        /// <summary>
        /// Gets a value indicating whether the head module has also been removed.
        /// </summary>
        /// <value>
        /// <c>true</c> if the head has also been removed; otherwise, <c>false</c>.
        /// </value>
        public bool HeadAlsoRemoved {
            get {
                return _headAlsoRemoved;
            }
        }

        /// <summary>
        /// Converts the event argument values into a string.
        /// </summary>
        /// <returns> <see cref="string"/> that represents this instance. </returns>
        public override string ToString() {
            // A bool formats as "True" or "False", e.g. "HeadAlsoRemoved = True".
            return string.Format("HeadAlsoRemoved = {0}", HeadAlsoRemoved);
        }
    }
}
