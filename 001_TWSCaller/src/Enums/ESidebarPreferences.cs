/*
 * Lists the sidebar preference options: free display, hidden sidebar and office integration.
 */
using TWS_Caller.Properties;
using TWS_Localizing.Languages;

namespace TWS_Caller.Enums
{
    public enum ESidebarPreferences
    {
        IsFreeDisplay,
        IsHideSidebar,
        IsOfficeIntegration
    }
}
