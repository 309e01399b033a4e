/*
 * Code-behind for custom WPF combo box and item controls, each calling InitializeComponent to load
 * its XAML part. The item adds four styleable dependency properties: a float Value defaulting to
 * 0, mouse-over background and foreground brushes, and a content horizontal alignment. Each CLR
 * property only wraps GetValue and SetValue, so styles, bindings and templates go through the
 * dependency property system.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace Norremex.Controls
{
    /// <summary>
    /// Interaction logic for ComboBox.xaml
    /// </summary>
    public partial class ComboBox : System.Windows.Controls.ComboBox
    {
        /// <summary>
        /// InitializeComponent loads the markup of this partial class, so anything defined in
        /// ComboBox.xaml depends on this call.
        /// </summary>
        public ComboBox() { this.InitializeComponent(); }
    }

    public partial class ComboBoxItem : System.Windows.Controls.ComboBoxItem
    {
        public ComboBoxItem() { this.InitializeComponent(); }

        /// <summary>
        /// The default is written as 0f because a metadata default must match the registered float
        /// type, and an int 0 would make registration throw.
        /// </summary>
        public static readonly DependencyProperty ValueProperty =
         DependencyProperty.Register("Value", typeof(float), typeof(ComboBoxItem), new PropertyMetadata(0f));

        public float Value
        {
            get { return (float)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        /// <summary>
        /// Registered without metadata, so the brush defaults to null until a style or binding sets
        /// it.
        /// </summary>
        public static readonly DependencyProperty MouseOverBackgroundProperty =
            DependencyProperty.Register("MouseOverBackground", typeof(Brush), typeof(ComboBoxItem));

        public Brush MouseOverBackground
        {
            get { return (Brush)GetValue(MouseOverBackgroundProperty); }
            set { SetValue(MouseOverBackgroundProperty, value); }
        }

        public static readonly DependencyProperty MouseOverForegroundProperty =
       DependencyProperty.Register("MouseOverForeground", typeof(Brush), typeof(ComboBoxItem));

        public Brush MouseOverForeground
        {
            get { return (Brush)GetValue(MouseOverForegroundProperty); }
            set { SetValue(MouseOverForegroundProperty, value); }
        }

        /// <summary>
        /// With no metadata the default is the enum's zero value, HorizontalAlignment.Left.
        /// </summary>
        public static readonly DependencyProperty ContentHorizontalAlignmentProperty =
        DependencyProperty.Register("ContentHorizontalAlignment", typeof(HorizontalAlignment), typeof(ComboBoxItem));

        public HorizontalAlignment ContentHorizontalAlignment
        {
            get { return (HorizontalAlignment)GetValue(ContentHorizontalAlignmentProperty); }
            set { SetValue(ContentHorizontalAlignmentProperty, value); }
        }
    }



}
