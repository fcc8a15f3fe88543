using System.Collections.ObjectModel;
using DaldaLia.ViewModels;
using TWS_Database;
using TWS_Models;

namespace DaldaLia
{
    /// <summary>
    /// The client's view models, one of each, as its screens find them.
    /// </summary>
    public class ViewModelLocator
    {
        public static ViewModelLocator Instance { get; } = new ViewModelLocator();

        public MainViewModel Main { get; } = new MainViewModel();

        public PreferencesViewModel Preferences { get; } = new PreferencesViewModel();

        /// <summary>
        /// The signed-in user (Main's).
        /// </summary>
        public static CUser CurrentUser => Instance.Main.MyUser;

        public static CParameters Parameters => CParameters.Instance;
    }
}

namespace DaldaLia.ViewModels
{
    using DaldaLia.ViewModels.Main;

    /// <summary>
    /// The main window's view model: the signed-in user, the shortcut keys and the sound downloads.
    /// </summary>
    public class MainViewModel
    {
        public CUser MyUser { get; set; } = new CUser();

        public CShortcutKeys ShortcutKeys { get; } = new CShortcutKeys();

        public CSound Sound { get; } = new CSound();
    }

    /// <summary>
    /// The preferences screen's view model.
    /// </summary>
    public class PreferencesViewModel
    {
        public ProfilesViewModel Profiles { get; } = new ProfilesViewModel();
    }

    /// <summary>
    /// The user's profiles (only name and activity are shown).
    /// </summary>
    public class ProfilesViewModel
    {
        public ObservableCollection<CProfile> MyProfilesLight { get; } = new ObservableCollection<CProfile>();
    }
}
