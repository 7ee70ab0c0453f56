using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Input;
using Xceed.Wpf.Toolkit;
using Xceed.Wpf.Toolkit.Primitives;

namespace lib.WpfExtensions.Core.Controls
{
    public abstract class BaseUpDown<T> : NumericUpDown<T>
    {
#pragma warning disable 419
        /// <summary>
        /// Gets or sets a value to increment the value by.
        /// </summary>
        public T IntervalBaseValue
        {
            get { return (T)GetValue(IntervalBaseValueProperty); }
            set { SetValue(IntervalBaseValueProperty, value); }
        }

        public static readonly DependencyProperty IntervalBaseValueProperty =
            DependencyProperty.Register("IntervalBaseValue", typeof(T), typeof(BaseUpDown<T>), new PropertyMetadata(default(T)));
#pragma warning restore 419

        /// <summary>
        /// Gets or sets the text filter mode
        /// </summary>
        public TextFilterMode TextFilterMode
        {
            get { return (TextFilterMode)GetValue(TextFilterModeProperty); }
            set { SetValue(TextFilterModeProperty, value); }
        }

        public static readonly DependencyProperty TextFilterModeProperty =
            DependencyProperty.Register("TextFilterMode", typeof(TextFilterMode), typeof(BaseUpDown<T>), new PropertyMetadata(TextFilterMode.None));

        #region Overrides of UpDownBase<T>

        protected override void OnPreviewTextInput(TextCompositionEventArgs e)
        {
            if (TextFilterMode == TextFilterMode.AllowIntegralNumbers)
            {
                if (!IsIntegralNumber(e.Text))
                {
                    e.Handled = true;
                    return;
                }
            }

            if (TextFilterMode == TextFilterMode.AllowFloatingPointNumbers)
            {
                if (!IsFloatingPointNumber(e.Text))
                {
                    e.Handled = true;
                    return;
                }
            }

            base.OnPreviewTextInput(e);
        }

        private static bool IsIntegralNumber(string text)
        {
            return Regex.IsMatch(text, @"^[-\d]*$");
        }

        private bool IsFloatingPointNumber(string text)
        {
            string numberDecimalSeparator = CultureInfo.NumberFormat.NumberDecimalSeparator;
            string pattern = string.Format(@"^[-\d{0}]*$", Regex.Escape(numberDecimalSeparator));
            return Regex.IsMatch(text, pattern);
        }
        #endregion

        /// <summary>
        /// Gets or sets the value to display when the component is displaying an infinity value.
        /// </summary>
        public T InfinityValue
        {
            get { return (T)GetValue(InfinityValueProperty); }
            set { SetValue(InfinityValueProperty, value); }
        }

        public static readonly DependencyProperty InfinityValueProperty =
            DependencyProperty.Register("InfinityValue", typeof(T), typeof(BaseUpDown<T>), new PropertyMetadata(null));

        /// <summary>
        /// Gets whether the control is currently displaying an infinite value.
        /// </summary>
        public bool IsInfinity
        {
            get { return (bool)GetValue(IsInfinityProperty); }
            internal set { SetValue(IsInfinityProperty, value); }
        }

        public static readonly DependencyProperty IsInfinityProperty =
            DependencyProperty.Register("IsInfinity", typeof(bool), typeof(BaseUpDown<T>), new PropertyMetadata(false));

        internal const string Infinity = "∞";

        private bool _inValueChanged;

        protected override void OnValueChanged(T oldValue, T newValue)
        {
            base.OnValueChanged(oldValue, newValue);

            //
            // This code is necessary to force the old value to refresh
            // on the bound UIData.
            //
            // It's necessary because for numeric up-down controls
            // the value can be changed when the value setter 
            // is called, during validation of the value. 
            // It will then be changed to old value, except for this
            // call here.
            //
            // This call results in the target DroplistBox no longer
            // being null, and correctly reflecting the current value.
            //
            if (_inValueChanged)
                return;

            _inValueChanged = true;

            try
            {
                this.ForceUpdateOfBoundProperty(ValueProperty);
            }
            finally
            {
                _inValueChanged = false;
            }
        }
    }
}
