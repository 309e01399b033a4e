/*
 * Extends the WPF list box item with dependency properties for a float value, check box visibility
 * and size, hover and selection brushes and a content alignment, so styles and bindings can target
 * them. The constructor only loads the paired XAML, and every property is a plain registered
 * dependency property with no change callbacks or coercion.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Norremex.Controls
{
    /// <summary>
    /// ListBoxItem.xaml 的交互逻辑
    /// </summary>
    public partial class ListBoxItem : System.Windows.Controls.ListBoxItem
    {
        public ListBoxItem()
        {
            // Builds the element tree declared in the paired XAML file; without it the item has
            // none of the content defined there.
            InitializeComponent();
        }

        /// <summary>
        /// The default must be typed as float (0f); registering an int 0 for a float property
        /// throws when the type is initialized.
        /// </summary>
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(float), typeof(ListBoxItem), new FrameworkPropertyMetadata(0f));
        public float Value
        {
            get { return (float)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }


        /// <summary>
        /// The check box starts collapsed, so items show none unless a style or caller sets this to
        /// Visible.
        /// </summary>
        public static readonly DependencyProperty CheckBoxVisibilityProperty = DependencyProperty.Register("CheckBoxVisibility", typeof(Visibility), typeof(ListBoxItem), new FrameworkPropertyMetadata(Visibility.Collapsed));
        public Visibility CheckBoxVisibility
        {
            get { return (Visibility)GetValue(CheckBoxVisibilityProperty); }
            set { SetValue(CheckBoxVisibilityProperty, value); }
        }

        /// <summary>
        /// The cast to double is required because an int default would not match the registered
        /// double type and registration would throw; width and height both default to 20.
        /// </summary>
        public static readonly DependencyProperty CheckBoxWidthProperty = DependencyProperty.Register("CheckBoxWidth", typeof(double), typeof(ListBoxItem), new FrameworkPropertyMetadata((double)20));
        public double CheckBoxWidth
        {
            get { return (double)GetValue(CheckBoxWidthProperty); }
            set { SetValue(CheckBoxWidthProperty, value); }
        }

        public static readonly DependencyProperty CheckBoxHeightProperty = DependencyProperty.Register("CheckBoxHeight", typeof(double), typeof(ListBoxItem), new FrameworkPropertyMetadata((double)20));
        public double CheckBoxHeight
        {
            get { return (double)GetValue(CheckBoxHeightProperty); }
            set { SetValue(CheckBoxHeightProperty, value); }
        }


        /// <summary>
        /// No metadata is given, so this and the other three brushes default to null until set.
        /// </summary>
        public static readonly DependencyProperty MouseOverBackgroundProperty = DependencyProperty.Register("MouseOverBackground", typeof(Brush), typeof(ListBoxItem));
        public Brush MouseOverBackground
        {
            get { return (Brush)GetValue(MouseOverBackgroundProperty); }
            set { SetValue(MouseOverBackgroundProperty, value); }
        }

        public static readonly DependencyProperty MouseOverForegroundProperty = DependencyProperty.Register("MouseOverForeground", typeof(Brush), typeof(ListBoxItem));
        public Brush MouseOverForeground
        {
            get { return (Brush)GetValue(MouseOverForegroundProperty); }
            set { SetValue(MouseOverForegroundProperty, value); }
        }

        public static readonly DependencyProperty SelectedBackgroundProperty = DependencyProperty.Register("SelectedBackground", typeof(Brush), typeof(ListBoxItem));
        public Brush SelectedBackground
        {
            get { return (Brush)GetValue(SelectedBackgroundProperty); }
            set { SetValue(SelectedBackgroundProperty, value); }
        }

        public static readonly DependencyProperty SelectedForegroundProperty = DependencyProperty.Register("SelectedForeground", typeof(Brush), typeof(ListBoxItem));
        public Brush SelectedForeground
        {
            get { return (Brush)GetValue(SelectedForegroundProperty); }
            set { SetValue(SelectedForegroundProperty, value); }
        }


        /// <summary>
        /// Without metadata the default is default(HorizontalAlignment), which is Left.
        /// </summary>
        public static readonly DependencyProperty ContentHorizontalAlignmentProperty = DependencyProperty.Register("ContentHorizontalAlignment", typeof(HorizontalAlignment), typeof(ListBoxItem));
        public HorizontalAlignment ContentHorizontalAlignment
        {
            get { return (HorizontalAlignment)GetValue(ContentHorizontalAlignmentProperty); }
            set { SetValue(ContentHorizontalAlignmentProperty, value); }
        }
    }

}
