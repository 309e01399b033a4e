using System;
using System.Windows;
using System.Windows.Controls.Primitives;

namespace Norremex.Controls
{
    /// <summary>
    /// A slider that tells apart a move made by the user: UserValueChanged is raised when a thumb
    /// drag has moved it, or a click or key has, and never for a value that arrives through a
    /// binding.
    /// </summary>
    public class Slider : System.Windows.Controls.Slider
    {
        public static readonly RoutedEvent UserValueChangedEvent = EventManager.RegisterRoutedEvent(
            "UserValueChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(Slider));

        public event RoutedEventHandler UserValueChanged
        {
            add { AddHandler(UserValueChangedEvent, value); }
            remove { RemoveHandler(UserValueChangedEvent, value); }
        }

        public static readonly DependencyProperty UIValueProperty =
            DependencyProperty.Register("UIValue", typeof(double), typeof(Slider), new PropertyMetadata(0.0));

        /// <summary>
        /// The value as shown to the user.
        /// </summary>
        public double UIValue
        {
            get { return (double)GetValue(UIValueProperty); }
            set { SetValue(UIValueProperty, value); }
        }

        /// <summary>
        /// Decimal places of the shown value; read when the slider is bound.
        /// </summary>
        public int DecimalPlaces { get; set; }

        /// <summary>
        /// Text shown behind the value, such as "%".
        /// </summary>
        public string BehindUIValueText { get; set; }

        private double dragStartValue;

        protected override void OnThumbDragStarted(DragStartedEventArgs e)
        {
            dragStartValue = Value;
            base.OnThumbDragStarted(e);
        }

        protected override void OnThumbDragCompleted(DragCompletedEventArgs e)
        {
            base.OnThumbDragCompleted(e);
            if (Value != dragStartValue) RaiseEvent(new RoutedEventArgs(UserValueChangedEvent, this));
        }

        protected override void OnIncreaseLarge() { UserMove(base.OnIncreaseLarge); }

        protected override void OnDecreaseLarge() { UserMove(base.OnDecreaseLarge); }

        protected override void OnIncreaseSmall() { UserMove(base.OnIncreaseSmall); }

        protected override void OnDecreaseSmall() { UserMove(base.OnDecreaseSmall); }

        protected override void OnMaximizeValue() { UserMove(base.OnMaximizeValue); }

        protected override void OnMinimizeValue() { UserMove(base.OnMinimizeValue); }

        private void UserMove(Action move)
        {
            double before = Value;
            move();
            if (Value != before) RaiseEvent(new RoutedEventArgs(UserValueChangedEvent, this));
        }
    }
}
