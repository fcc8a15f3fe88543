/*
 * Wrap-panel preference item with no code-behind logic; the constructor only loads the
 * XAML-defined layout.
 */
using System.Windows.Controls;
using TWS_Models_NS;
using RalmeVik.Components;

namespace RalmeVik.Items
{
    public partial class Pref_IncomingCallQueueChooseSoundAlert : Pref_WrapPanelItem
    {
        public Pref_IncomingCallQueueChooseSoundAlert()
        {
            InitializeComponent();
        }
    }
}
