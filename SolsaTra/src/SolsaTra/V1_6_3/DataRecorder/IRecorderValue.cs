/*
 * One recordable value: its ID, image and localized texts, its DataType and RecorderValueType, and
 * conversions in both directions between base values and unit values.
 */
using System.Collections.Generic;
using SolsaTra.V1.Misc;

namespace SolsaTra.V1_6_3.DataRecorder
{
    public interface IRecorderValue
    {
        RecorderValueID ID { get; }
        IImageAccess Image { get; }
        Localizable<string> Title { get; }
        Localizable<string> SubTitle { get; }
        Localizable<string> TagName { get; }

        DataType DataType { get; }
        RecorderValueType Type { get; }

        /// <summary>
        /// Both conversions take and return sequences, so many samples convert in one call.
        /// </summary>
        IEnumerable<double> ConvertBaseValuesToUnitValues(IEnumerable<double> baseValues);
        IEnumerable<double> ConvertUnitValuesToBaseValues(IEnumerable<double> unitValues);

        bool UnitConversionNeeded { get; }

        string Unit { get; }
    }
}
