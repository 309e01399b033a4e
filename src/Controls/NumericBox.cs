using System.Globalization;
using System.Windows;
using System.Windows.Controls;

namespace Norremex.Controls
{
    /// <summary>
    /// A text box for a number: Text and Value follow each other. Typed text is parsed and its
    /// Value held within Minimum and Maximum; a Value set by code or a binding is shown as text.
    /// </summary>
    public class NumericBox : TextBox
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
            "Value", typeof(decimal), typeof(NumericBox), new PropertyMetadata(0m, OnValueChanged));

        public decimal Value
        {
            get { return (decimal)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public decimal Minimum { get; set; } = decimal.MinValue;

        public decimal Maximum { get; set; } = decimal.MaxValue;

        private bool syncing;

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);
            decimal value;
            if (syncing || !decimal.TryParse(Text, NumberStyles.Number, CultureInfo.InvariantCulture, out value)) return;
            syncing = true;
            Value = value < Minimum ? Minimum : value > Maximum ? Maximum : value;
            syncing = false;
        }

        /// <summary>
        /// Leaving the box shows the value it holds, before the text's binding and the page read it.
        /// </summary>
        protected override void OnLostFocus(RoutedEventArgs e)
        {
            ShowValue();
            base.OnLostFocus(e);
        }

        private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            NumericBox box = (NumericBox)d;
            if (!box.syncing) box.ShowValue();
        }

        private void ShowValue()
        {
            syncing = true;
            SetCurrentValue(TextProperty, Value.ToString(CultureInfo.InvariantCulture));
            syncing = false;
        }
    }
}
