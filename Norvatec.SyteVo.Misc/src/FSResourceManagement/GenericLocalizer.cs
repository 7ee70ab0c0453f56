/*
 * Writes the package's string for a resource id into a named property of each registered object,
 * using reflection. The object's property name and resource id are kept in two dictionaries, and a
 * write happens once both and a package are set. Each SetProperty or SetResourceId call tries that
 * object at once, while setting ResourcePackage or the package's LanguageChanged event reapplies
 * every object. Subclasses can supply the property name by overriding GetPropertyName.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;

namespace FSResourceManagement
{
    /// <summary>
    /// Writes the text of a resource id into a named property of objects, again on each language change
    /// of the package.
    /// </summary>
    public class GenericLocalizer : Component
    {
        /// <summary>
        /// Objects are keyed by their own Equals and GetHashCode and stay referenced for the
        /// localizer's lifetime, since nothing removes them.
        /// </summary>
        private readonly Dictionary<object, string> _properties = new Dictionary<object, string>();
        private readonly Dictionary<object, string> _resourceIds = new Dictionary<object, string>();
        private FSResourcePackage _resourcePackage;

        public GenericLocalizer()
        {
        }

        public GenericLocalizer(IContainer container)
        {
            // Adding to the container means disposing the container disposes this component, which
            // unhooks LanguageChanged.
            container.Add(this);
        }

        public FSResourcePackage ResourcePackage
        {
            get { return _resourcePackage; }
            set
            {
                // Unhooks the old package first so it no longer triggers updates here.
                if (_resourcePackage != null)
                {
                    _resourcePackage.LanguageChanged -= ResourcePackage_LanguageChanged;
                }
                _resourcePackage = value;
                if (_resourcePackage != null)
                {
                    _resourcePackage.LanguageChanged += ResourcePackage_LanguageChanged;
                }
                // Also runs when the package is set to null; Localize then writes nothing and the
                // objects keep their last text.
                LocalizeAll();
            }
        }

        public void SetProperty(object obj, string propertyName)
        {
            _properties[obj] = propertyName;
            Localize(obj);
        }

        public void SetResourceId(object obj, string resourceId)
        {
            _resourceIds[obj] = resourceId;
            Localize(obj);
        }

        protected virtual string GetPropertyName(object obj)
        {
            string propertyName;
            return _properties.TryGetValue(obj, out propertyName) ? propertyName : null;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && _resourcePackage != null)
            {
                _resourcePackage.LanguageChanged -= ResourcePackage_LanguageChanged;
            }
            base.Dispose(disposing);
        }

        private void Localize(object obj)
        {
            string resourceId;
            string propertyName = GetPropertyName(obj);
            if (_resourcePackage != null && propertyName != null && _resourceIds.TryGetValue(obj, out resourceId))
            {
                // The property must exist on the object's runtime type and accept a string, or
                // this line throws.
                obj.GetType().GetProperty(propertyName).SetValue(obj, _resourcePackage.GetString(resourceId), null);
            }
        }

        private void LocalizeAll()
        {
            // Visits only objects that have a resource id; an object with only a property name
            // waits for SetResourceId.
            foreach (object obj in _resourceIds.Keys)
            {
                Localize(obj);
            }
        }

        private void ResourcePackage_LanguageChanged(object sender, EventArgs e)
        {
            LocalizeAll();
        }
    }
}
