/*
 * Colours a label lime green while OnSetted is true and light gray otherwise, and recomputes
 * OnSetted whenever Value, MinValue or MaxValue changes, so a bound value lights it only inside
 * the range. The two callbacks chain: a range change sets OnSetted, and a change of OnSetted sets
 * Background. A value set on OnSetted by other code lasts only until the next range change.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Norremex.Controls
{
    /// <summary>
    /// A label that is lit while OnSetted is true. Where Value is bound, OnSetted follows it: lit
    /// while Value lies in [MinValue, MaxValue].
    /// </summary>
    public class FlagLabel : Label
    {
        /// <summary>
        /// The Radio or FlightInfo name whose value the label follows.
        /// </summary>
        public string Source { get; set; }

        /// <summary>
        /// The default of 0 runs no callback, so a new label stays unlit until Value, MinValue or
        /// MaxValue is set to a new value.
        /// </summary>
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
            "Value", typeof(double), typeof(FlagLabel), new PropertyMetadata(0.0, OnRangeChanged));

        public double Value
        {
            get { return (double)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public static readonly DependencyProperty MinValueProperty = DependencyProperty.Register(
            "MinValue", typeof(double), typeof(FlagLabel), new PropertyMetadata(double.NegativeInfinity, OnRangeChanged));

        public double MinValue
        {
            get { return (double)GetValue(MinValueProperty); }
            set { SetValue(MinValueProperty, value); }
        }

        public static readonly DependencyProperty MaxValueProperty = DependencyProperty.Register(
            "MaxValue", typeof(double), typeof(FlagLabel), new PropertyMetadata(double.PositiveInfinity, OnRangeChanged));

        public double MaxValue
        {
            get { return (double)GetValue(MaxValueProperty); }
            set { SetValue(MaxValueProperty, value); }
        }

        public static readonly DependencyProperty OnSettedProperty = DependencyProperty.Register(
            "OnSetted", typeof(bool), typeof(FlagLabel), new PropertyMetadata(false, OnSettedChanged));

        public bool OnSetted
        {
            get { return (bool)GetValue(OnSettedProperty); }
            set { SetValue(OnSettedProperty, value); }
        }

        public FlagLabel()
        {
            // Sets the unlit colour here, because OnSettedChanged does not run for OnSetted's
            // default of false.
            Background = Brushes.LightGray;
        }

        private static void OnRangeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            FlagLabel label = (FlagLabel)d;
            // The range is inclusive at both ends: with MinValue 1000 and MaxValue 2000, a Value
            // of 1500 or 2000 lights the label and 2001 does not. A NaN Value fails both tests and
            // leaves the label unlit.
            label.OnSetted = label.Value >= label.MinValue && label.Value <= label.MaxValue;
        }

        private static void OnSettedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((FlagLabel)d).Background = (bool)e.NewValue ? Brushes.LimeGreen : Brushes.LightGray;
        }
    }
}
