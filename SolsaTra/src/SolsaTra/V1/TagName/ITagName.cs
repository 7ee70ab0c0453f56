using System.ComponentModel;

namespace SolsaTra.V1.TagName
{
    /// <summary>
    /// Tag names notify on change and can be cloned.
    /// </summary>
    public interface ITagName : INotifyPropertyChanged, System.ICloneable
    {
        /// <summary>
        /// This is set by CalculateTagName method of ITagNameProvider
        /// </summary>
        string CalculatedTagName { get; set; }
        /// <summary>
        /// Calculated tag name is formatted according to current ITagNameFormat
        /// </summary>
        string FormattedTagName { get; }
        /// <summary>
        /// True when UserTagName is used instead of the calculated name.
        /// </summary>
        bool IsUserTagNameUsed { get; }
        /// <summary>
        /// A user-defined name that can take the place of the calculated one.
        /// </summary>
        string UserTagName { get; set; }
    }
}
