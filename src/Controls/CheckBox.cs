/*
 * Derives from the WPF CheckBox without adding or changing any behaviour.
 */
namespace Norremex.Controls
{
    public class CheckBox : System.Windows.Controls.CheckBox
    {
    }
}
