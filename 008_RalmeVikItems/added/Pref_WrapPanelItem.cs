using System.Windows.Controls;

namespace RalmeVik.Components
{
    /// <summary>
    /// A tile of the preferences screen (its panel wraps the tiles).
    /// </summary>
    public class Pref_WrapPanelItem : UserControl
    {
    }
}
