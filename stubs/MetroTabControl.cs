/*
 * Stand-in for MetroFramework's MetroTabControl (the MetroFramework WinForms library, which NuGet
 * does not serve): a plain TabControl with the one extra member the window sets.
 */
using System.Windows.Forms;

namespace MetroFramework.Controls
{
    public class MetroTabControl : TabControl
    {
        public bool UseSelectable { get; set; }
    }
}
