/*
 * Resolves the tag name shown for a module: FormattedTagName gives the user's name when it is
 * non-empty and the calculated name otherwise. The calculated name is a value that was set
 * explicitly or, if there is none, the title and position combined. The setters raise
 * PropertyChanged.
 */
using System.ComponentModel;
using SolsaTra.V1.TagName;

namespace SolsaTra.V1.Implementations.TagName
{
    /// <summary>
    /// The tag name of a module: the user's tag name where one is set, else the name calculated from the
    /// module's title and position.
    /// </summary>
    public sealed class ModuleTagName : IModuleTagName
    {
        private string _userTagName;
        private string _calculatedTagName;

        public event PropertyChangedEventHandler PropertyChanged;

        public bool IsUserTagNameEditable
        {
            get { return true; }
        }

        public string ModuleAddress { get; set; }
        public string ModulePosition { get; set; }
        public string ModuleTitle { get; set; }

        public string CalculatedTagName
        {
            // Example: title "IO" and position "3" give "IO[3]". Setting null brings this
            // formatting back.
            get { return _calculatedTagName ?? string.Format("{0}[{1}]", ModuleTitle, ModulePosition); }
            // Raises PropertyChanged on every set, even with an equal value, unlike UserTagName.
            set { _calculatedTagName = value; OnPropertyChanged("CalculatedTagName"); }
        }

        public string FormattedTagName
        {
            get { return IsUserTagNameUsed ? _userTagName : CalculatedTagName; }
        }

        public bool IsUserTagNameUsed
        {
            get { return !string.IsNullOrEmpty(_userTagName); }
        }

        public string UserTagName
        {
            get { return _userTagName; }
            set
            {
                if (_userTagName != value)
                {
                    _userTagName = value;
                    OnPropertyChanged("UserTagName");
                }
            }
        }

        public object Clone()
        {
            var clone = (ModuleTagName)MemberwiseClone();
            // The clone copies the field values but gets no subscribers, so listeners of the
            // original aren't told about the clone's changes.
            clone.PropertyChanged = null;
            return clone;
        }

        private void OnPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
