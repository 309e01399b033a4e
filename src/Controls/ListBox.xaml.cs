/*
 * Custom WPF list box whose code-behind exposes grid layout settings as dependency properties for
 * its XAML part. Rows defaults to 10 and Columns to 1, while row height and column width both
 * default to GridLength.Auto. The CLR wrappers only get and set the stored values, so styles and
 * bindings can supply them.
 */
using System.Windows;
using System.Windows.Controls;

namespace Norremex.Controls
{
    /// <summary>
    /// Interaction logic for ListBox.xaml
    /// </summary>
    public partial class ListBox : System.Windows.Controls.ListBox
    {

        /// <summary>
        /// No validation callback is registered, so zero or negative row counts are stored as
        /// given.
        /// </summary>
        public static readonly DependencyProperty RowsProperty =
DependencyProperty.Register("Rows", typeof(int), typeof(ListBox), new PropertyMetadata(10));

        public int Rows
        {
            get { return (int)GetValue(RowsProperty); }
            set { SetValue(RowsProperty, value); }
        }

        public static readonly DependencyProperty ColumnsProperty =
DependencyProperty.Register("Columns", typeof(int), typeof(ListBox), new PropertyMetadata(1));

        public int Columns
        {
            get { return (int)GetValue(ColumnsProperty); }
            set { SetValue(ColumnsProperty, value); }
        }

        /// <summary>
        /// The GridLength.Auto default sizes rows to their content unless a fixed or star height is
        /// set.
        /// </summary>
        public static readonly DependencyProperty RowDefinitionHeightProperty =
DependencyProperty.Register("RowDefinitionHeight", typeof(GridLength), typeof(ListBox), new PropertyMetadata(GridLength.Auto));

        public GridLength RowDefinitionHeight
        {
            get { return (GridLength)GetValue(RowDefinitionHeightProperty); }
            set { SetValue(RowDefinitionHeightProperty, value); }
        }

        public static readonly DependencyProperty ColumnDefinitionWidthProperty =
DependencyProperty.Register("ColumnDefinitionWidth", typeof(GridLength), typeof(ListBox), new PropertyMetadata(GridLength.Auto));

        public GridLength ColumnDefinitionWidth
        {
            get { return (GridLength)GetValue(ColumnDefinitionWidthProperty); }
            set { SetValue(ColumnDefinitionWidthProperty, value); }
        }

        /// <summary>
        /// InitializeComponent loads the matching ListBox.xaml markup for this partial class.
        /// </summary>
        public ListBox(){ this.InitializeComponent(); }

    }
}
