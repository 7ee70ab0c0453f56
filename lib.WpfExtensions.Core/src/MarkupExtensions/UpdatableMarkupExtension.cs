/*
 * Base for markup extensions whose value can change after loading: ProvideValue records each
 * target object and property, and a subclass later calls UpdateValue to push a new value to every
 * recorded target.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows;
using System.Windows.Markup;

namespace lib.WpfExtensions.Core.MarkupExtensions
{
	public abstract class UpdatableMarkupExtension : MarkupExtension
	{
		private readonly List<object> _targetObjects = new List<object>();
		
		protected UpdatableMarkupExtension()
		{
		}

		protected IEnumerable<object> TargetObjects
		{
			get { return _targetObjects; }
		}

		protected object TargetProperty { get; private set; }

		public sealed override object ProvideValue(IServiceProvider serviceProvider)
		{
			var service = serviceProvider.GetService(typeof(IProvideValueTarget)) as IProvideValueTarget;
			if(service != null)
			{
				// Inside a template or style the target is a shared placeholder, so the extension
				// returns itself instead of recording it.
				if (service.TargetObject.GetType().FullName == "System.Windows.SharedDp")
					return this;

				_targetObjects.Add(service.TargetObject);
				// Only the latest target property is kept, and UpdateValue applies it to every
				// recorded object.
				TargetProperty = service.TargetProperty;
			}

			Init(serviceProvider);

			return ProvideValue();
		}

		protected void UpdateValue(object value)
		{
			if (_targetObjects.Count != 0)
			{
				foreach (object target in TargetObjects)
				{
					if (TargetProperty is DependencyProperty)
					{
						var obj = (DependencyObject) target;
						var prop = (DependencyProperty) TargetProperty;

						Action setter = () => obj.SetValue(prop, value);

						// Dispatcher.Invoke runs the set on the object's own thread, so
						// UpdateValue can be called from another thread.
						obj.Dispatcher.Invoke(setter);
					}
					else if (TargetProperty is PropertyInfo)
					{
						var pi = (PropertyInfo) TargetProperty;
						pi.SetValue(target, value, null);
					}
				}
			}
		}

		protected virtual void Init(IServiceProvider serviceProvider)
		{ }

		protected abstract object ProvideValue();
	}
}
