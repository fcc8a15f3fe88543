/*
 * Wrap-panel preference item whose content comes entirely from its XAML, which InitializeComponent
 * loads when constructed.
 */
using System.Windows.Controls;
using TWS_Models_NS;
using RalmeVik.Components;

namespace RalmeVik.Items
{
    public partial class Pref_IncomingCallChooseSoundAlert : Pref_WrapPanelItem
    {
        public Pref_IncomingCallChooseSoundAlert()
        {
            InitializeComponent();
        }
    }
}
