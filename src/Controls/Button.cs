using System.Windows;

namespace Norremex.Controls
{
    /// <summary>
    /// A button that can be marked as standing for the page in use.
    /// </summary>
    public class Button : System.Windows.Controls.Button
    {
        public static readonly DependencyProperty IsInUseProperty =
            DependencyProperty.Register("IsInUse", typeof(bool), typeof(Button), new PropertyMetadata(false));

        public bool IsInUse
        {
            get { return (bool)GetValue(IsInUseProperty); }
            set { SetValue(IsInUseProperty, value); }
        }
    }
}
