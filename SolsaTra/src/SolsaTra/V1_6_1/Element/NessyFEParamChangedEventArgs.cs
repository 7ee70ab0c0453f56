/*
 * Event data for a changed NessyFE parameter. It carries the parameter name and its previous and
 * new values as strings, fixed at construction.
 */
using System;

namespace SolsaTra.V1_6_1.Element
{
    /// <summary>
    /// Event arguments class for <see cref="INessyFE.ParamChanged"/>
    /// </summary>
    public class NessyFEParamChangedEventArgs : EventArgs
    {
        public NessyFEParamChangedEventArgs(string paramName, string previousValue, string newValue)
        {
            ParamName = paramName;
            PreviousValue = previousValue;
            NewValue = newValue;
        }

        public string ParamName { get; private set; }
        public string PreviousValue { get; private set; }
        public string NewValue { get; private set; }

        public override string ToString()
        {
            // Shows only the name and the new value; PreviousValue is left out.
            return string.Format("{0} => {1}", ParamName, NewValue);
        }
    }
}
