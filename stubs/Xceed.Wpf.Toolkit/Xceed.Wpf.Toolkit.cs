// Stand-in for Xceed.Wpf.Toolkit (Extended WPF Toolkit 1.x, not served by NuGet here): only the
// types 019 lib.WpfExtensions.Core derives from or uses (NumericUpDown<T>, UpDownBase<T>,
// InputBase, Spinner, ValidSpinDirections), as plain base classes. No templates or themes:
// Value and Text are kept in step, spinning is left to the derived classes.
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using Xceed.Wpf.Toolkit.Primitives;

namespace Xceed.Wpf.Toolkit
{
    [Flags]
    public enum ValidSpinDirections
    {
        None = 0,
        Increase = 1,
        Decrease = 2
    }

    public abstract class Spinner : Control
    {
        /// <summary>
        /// This is a plain CLR property in this stub, while the toolkit's Spinner makes
        /// ValidSpinDirection a dependency property and also has a Spin event; nothing here raises
        /// spins.
        /// </summary>
        public ValidSpinDirections ValidSpinDirection { get; set; }
    }

    public abstract class NumericUpDown<T> : UpDownBase<T>
    {
        public static readonly DependencyProperty FormatStringProperty =
            DependencyProperty.Register("FormatString", typeof(string), typeof(NumericUpDown<T>), new UIPropertyMetadata(string.Empty));
        public string FormatString
        {
            get { return (string)GetValue(FormatStringProperty); }
            set { SetValue(FormatStringProperty, value); }
        }

        public static readonly DependencyProperty IncrementProperty =
            DependencyProperty.Register("Increment", typeof(T), typeof(NumericUpDown<T>), new PropertyMetadata(default(T)));
        public T Increment
        {
            get { return (T)GetValue(IncrementProperty); }
            set { SetValue(IncrementProperty, value); }
        }

        public static readonly DependencyProperty MaximumProperty =
            DependencyProperty.Register("Maximum", typeof(T), typeof(NumericUpDown<T>), new PropertyMetadata(default(T)));
        public T Maximum
        {
            get { return (T)GetValue(MaximumProperty); }
            set { SetValue(MaximumProperty, value); }
        }

        public static readonly DependencyProperty MinimumProperty =
            DependencyProperty.Register("Minimum", typeof(T), typeof(NumericUpDown<T>), new PropertyMetadata(default(T)));
        public T Minimum
        {
            get { return (T)GetValue(MinimumProperty); }
            set { SetValue(MinimumProperty, value); }
        }

        protected static decimal ParsePercent(string text, IFormatProvider cultureInfo)
        {
            NumberFormatInfo info = NumberFormatInfo.GetInstance(cultureInfo);
            return decimal.Parse(text.Replace(info.PercentSymbol, null), NumberStyles.Any, info) / 100;
        }

        protected static decimal ParseDecimal(string text, IFormatProvider cultureInfo)
        {
            return decimal.Parse(text, NumberStyles.Any, cultureInfo);
        }

        protected static int ParseInt(string text, IFormatProvider cultureInfo)
        {
            return int.Parse(text, NumberStyles.Any, cultureInfo);
        }
    }
}

namespace Xceed.Wpf.Toolkit.Primitives
{
    public abstract class InputBase : Control
    {
        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register("Text", typeof(string), typeof(InputBase), new PropertyMetadata(null, (d, e) => ((InputBase)d).OnTextChanged((string)e.OldValue, (string)e.NewValue)));
        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        /// <summary>
        /// This is a plain auto-property set to the current culture in this stub, while the
        /// toolkit's InputBase declares CultureInfo as a dependency property, so here it cannot be
        /// bound or styled.
        /// </summary>
        public CultureInfo CultureInfo { get; set; } = CultureInfo.CurrentCulture;

        protected virtual void OnTextChanged(string oldValue, string newValue) { }
    }

    public abstract class UpDownBase<T> : InputBase
    {
        private bool _isSyncing;

        public static readonly DependencyProperty DefaultValueProperty =
            DependencyProperty.Register("DefaultValue", typeof(T), typeof(UpDownBase<T>), new PropertyMetadata(default(T)));
        public T DefaultValue
        {
            get { return (T)GetValue(DefaultValueProperty); }
            set { SetValue(DefaultValueProperty, value); }
        }

        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register("Value", typeof(T), typeof(UpDownBase<T>), new FrameworkPropertyMetadata(default(T), FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                (d, e) => ((UpDownBase<T>)d).OnValueChanged((T)e.OldValue, (T)e.NewValue)));
        public T Value
        {
            get { return (T)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        protected Spinner Spinner { get; set; }

        protected virtual void OnValueChanged(T oldValue, T newValue)
        {
            ValidateValue(newValue);
            Sync(() => Text = ConvertValueToText());
            SetValidSpinDirection();
        }

        protected override void OnTextChanged(string oldValue, string newValue)
        {
            Sync(() => Value = ConvertTextToValue(newValue));
        }

        private void Sync(Action action)
        {
            if (_isSyncing)
                return;
            _isSyncing = true;
            try { action(); }
            finally { _isSyncing = false; }
        }

        protected virtual T CoerceValue(T value) { return value; }
        protected virtual void ValidateValue(T value) { }
        protected abstract void OnIncrement();
        protected abstract void OnDecrement();
        protected abstract T ConvertTextToValue(string text);
        protected abstract string ConvertValueToText();
        protected abstract void SetValidSpinDirection();
    }
}
