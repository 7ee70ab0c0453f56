using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using JetBrains.Annotations;
using lib.WpfExtensions.Core.Tools;

namespace lib.WpfExtensions.Core.Data
{
    /// <summary>
    /// Represents a collection of UIDataError
    /// </summary>
    [PublicAPI]
    public class UIDataErrorCollection :
        IUIDataErrorCollection,
        IEnumerable<UIDataError>,
        INotifyCollectionChanged,
        INotifyPropertyChanged,
        IMarshallableObject
    {
        private readonly ObservableCollection<UIDataError> _errors = new ObservableCollection<UIDataError>();

        private bool _isValid = true;

        private Marshaller _marshaller;

        /// <summary>
        /// Instantiates an instance of Lib.WpfExtensions.Core.Data.UIDataErrorCollection.
        /// </summary>
        public UIDataErrorCollection()
        {
            _errors.CollectionChanged += Errors_CollectionChanged;
            ((INotifyPropertyChanged)_errors).PropertyChanged += Errors_PropertyChanged;
        }

        /// <summary>
        /// Gets whether this error collection is valid (contains no errors).
        /// </summary>
        [Obfuscation(Exclude = true)]
        public bool IsValid
        {
            get
            {
                return _isValid;
            }

            private set
            {
                if (_isValid == value)
                    return;

                _isValid = value;
                OnPropertyChanged(new PropertyChangedEventArgs("IsValid"));
            }
        }

        /// <summary>
        /// Clears all errors
        /// </summary>
        public void Clear()
        {
            _errors.Clear();
            UpdateIsValid();
        }

        /// <summary>
        /// Replaces errors with the given
        /// errors
        /// </summary>
        /// <param name="errors">The errors.</param>
        public void Set(params UIDataError[] errors)
        {
            Set((IEnumerable<UIDataError>) errors);
        }

        /// <summary>
        /// Replaces errors with the given
        /// errors
        /// </summary>
        /// <param name="errors">The errors.</param>
        public void Set(IEnumerable<UIDataError> errors)
        {
            _errors.CollectionChanged -= Errors_CollectionChanged;
            ((INotifyPropertyChanged)_errors).PropertyChanged -= Errors_PropertyChanged;

            _errors.Clear();

            foreach (UIDataError error in errors.Where(e => e != null))
            {
                _errors.Add(error);
            }

            _errors.CollectionChanged += Errors_CollectionChanged;
            ((INotifyPropertyChanged)_errors).PropertyChanged += Errors_PropertyChanged;

            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));

            UpdateIsValid();
        }

        private void Errors_PropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            OnPropertyChanged(propertyChangedEventArgs);
        }

        private void Errors_CollectionChanged(object sender, NotifyCollectionChangedEventArgs notifyCollectionChangedEventArgs)
        {
            OnCollectionChanged(notifyCollectionChangedEventArgs);

            UpdateIsValid();
        }

        private void UpdateIsValid()
        {
            IsValid = _errors.Count == 0;
        }

        /// <summary>
        /// Sets the type of Marshaller to use for marshalling.
        /// </summary>
        /// <param name="marshaller">The class for marshalling objects between threads.</param>
        public void SetMarshaller(Marshaller marshaller)
        {
            _marshaller = marshaller;
        }

        #region INotifyCollectionChanged

        [Obfuscation(Exclude = true)]
        public event NotifyCollectionChangedEventHandler CollectionChanged;

        private void OnCollectionChanged(NotifyCollectionChangedEventArgs notifyCollectionChangedEventArgs)
        {
            NotifyCollectionChangedEventHandler handler = CollectionChanged;

            if (handler != null)
                MarshallHelper.Execute(_marshaller, () => handler(this, notifyCollectionChangedEventArgs));
        }

        #endregion

        #region INotifyPropertyChanged Members

        [Obfuscation(Exclude = true)]
        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(PropertyChangedEventArgs propertyChangedEventArgs)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null) handler(this, propertyChangedEventArgs);
        }

        #endregion

        #region Implementation of IEnumerable

        /// <summary>
        /// Returns an enumerator that iterates through the collection.
        /// </summary>
        /// <returns>
        /// A <see cref="T:System.Collections.Generic.IEnumerator`1"/> that can be used to iterate through the collection.
        /// </returns>
        public IEnumerator<UIDataError> GetEnumerator()
        {
            return _errors.GetEnumerator();
        }

        /// <summary>
        /// Returns an enumerator that iterates through a collection.
        /// </summary>
        /// <returns>
        /// An <see cref="T:System.Collections.IEnumerator"/> object that can be used to iterate through the collection.
        /// </returns>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
        #endregion

        #region Overrides of Object

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>
        /// A string that represents the current object.
        /// </returns>
        public override string ToString()
        {
            return _errors.Count + " errors";
        }
        #endregion
    }
}
