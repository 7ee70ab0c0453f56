/*
 * Pairs an exception with the text shown for it in the UI, which defaults to the exception's
 * message, and notifies bindings when that text changes.
 */
using System;
using System.ComponentModel;
using System.Reflection;

namespace lib.WpfExtensions.Core.Data
{
    public class UIDataError : INotifyPropertyChanged
    {
        private string _uiText;

        public UIDataError(Exception error) : this(error, error.Message)
        {

        }

        public UIDataError(Exception error, string uiText)
        {
            // A null error is rejected, so Error and ToString always have an exception to work
            // with.
            if (error == null) throw new ArgumentNullException("error");
            Error = error;
            UIText = uiText;
        }

        [Obfuscation(Exclude = true)]
        public Exception Error { get; private set; }

        [Obfuscation(Exclude = true)]
        public string UIText
        {
            get
            {
                return _uiText;
            }
            set
            {
                // PropertyChanged is raised only when the text actually differs, so assigning the
                // same string again stays silent.
                if (_uiText != value)
                {
                    _uiText = value;
                    OnPropertyChanged("UIText");
                }
            }
        }

        [Obfuscation(Exclude = true)]
        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            // Copying the handler to a local keeps a concurrent unsubscribe from nulling it
            // between the check and the call.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
        }

        public override string ToString()
        {
            // Shows the full exception text rather than UIText.
            return Error.ToString();
        }
    }
}
