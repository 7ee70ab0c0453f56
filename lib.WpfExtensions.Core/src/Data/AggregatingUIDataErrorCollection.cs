using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using JetBrains.Annotations;
using lib.WpfExtensions.Core.Tools;

namespace lib.WpfExtensions.Core.Data
{
    /// <summary>
    /// A collection of IUIDataErrorCollection objects.
    /// </summary>
    [PublicAPI]
    public class AggregatingUIDataErrorCollection :
        IUIDataErrorCollection,
        IEnumerable<UIDataError>,
        INotifyCollectionChanged,
        INotifyPropertyChanged,
        IMarshallableObject,
        IDisposable
    {
        private readonly List<IUIDataErrorCollection> _errorCollections = new List<IUIDataErrorCollection>();

        private readonly FilterErrors _filter;

        private bool _isValid = true;

        private Marshaller _marshaller;

        /// <summary>
        /// Instantiates an instance of Lib.WpfExtensions.Core.Data.AggregatedUIDataErrorCollection.
        /// </summary>
        public AggregatingUIDataErrorCollection(params IUIDataErrorCollection[] errorCollections)
            : this(null, errorCollections)
        {
        }

        /// <summary>
        /// Instantiates an instance of Lib.WpfExtensions.Core.Data.AggregatedUIDataErrorCollection.
        /// </summary>
        public AggregatingUIDataErrorCollection(FilterErrors filter, params IUIDataErrorCollection[] errorCollections)
        {
            _filter = filter ?? (errors => errors);
            SetAggregatedErrorCollections(errorCollections);
        }

        #region IDisposable Members

        /// <summary>
        /// Cleans up all of the event subscrptions associated with
        /// aggregated collections.
        /// </summary>
        public void Dispose()
        {
            foreach (IUIDataErrorCollection errorCollection in _errorCollections)
            {
                errorCollection.PropertyChanged -= ErrorCollection_PropertyChanged;
                errorCollection.CollectionChanged -= ErrorCollection_CollectionChanged;
            }

            _errorCollections.Clear();
        }

        #endregion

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
        /// Sets all of the UIDataError objects against which this 
        /// collection aggregates
        /// </summary>
        /// <param name="errorCollections">The array of IUIDataErrorCollections against
        /// which this class aggregates.</param>
        public void SetAggregatedErrorCollections(params IUIDataErrorCollection[] errorCollections)
        {
            Dispose();

            _errorCollections.AddRange(errorCollections);

            UpdateIsValid();

            foreach (IUIDataErrorCollection errorCollection in _errorCollections)
            {
                errorCollection.PropertyChanged += ErrorCollection_PropertyChanged;
                errorCollection.CollectionChanged += ErrorCollection_CollectionChanged;
            }

            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        private void ErrorCollection_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged(e);

            UpdateIsValid();
        }

        private void ErrorCollection_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            OnCollectionChanged(e);
        }

        private void UpdateIsValid()
        {
            IsValid = !this.Any();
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

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        private void OnCollectionChanged(NotifyCollectionChangedEventArgs notifyCollectionChangedEventArgs)
        {
            NotifyCollectionChangedEventHandler handler = CollectionChanged;
            if (handler != null) MarshallHelper.Execute(_marshaller, () => handler(this, notifyCollectionChangedEventArgs));
        }

        #endregion

        #region INotifyPropertyChanged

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
            IEnumerable<UIDataError> allErrors = _errorCollections.SelectMany(errorCollection => errorCollection);

            IEnumerable<UIDataError> filteredErrors = _filter(allErrors);

            return filteredErrors.GetEnumerator();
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
            return this.Count() + " errors";
        }
        #endregion
    }
}
