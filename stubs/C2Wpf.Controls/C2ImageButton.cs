// Stand-in for the C2Wpf.Controls library: only the members this project calls.
using System.Windows.Controls;

namespace C2Wpf.Controls.Views
{
    /// <summary>
    /// The toolbar button; here a plain button.
    /// </summary>
    public class C2ImageButton : Button
    {
    }
}
