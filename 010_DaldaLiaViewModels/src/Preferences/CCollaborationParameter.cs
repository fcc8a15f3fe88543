/*
 * Builds the collaboration and language preference view models. CCollaborationParameter loads the
 * user's calendar directories and collaborations from the web services and merges them into one
 * list of CCollaborationItem rows, keyed by Guid. It then attaches saved connection settings to
 * the matching rows. Each item keeps the server copy of its settings and an editable clone whose
 * password is held decrypted; saving encrypts a fresh clone, sends it, and rebuilds the editor
 * from the reply. CCultureParameter resolves the display culture and persists changes locally, and
 * optionally on the server, before broadcasting a language-changed message.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using GalaSoft.MvvmLight;
using Sharpnado.Tasks;
using TWS_Constants;
using TWS_Database;
using TWS_Logger;
using TWS_Models.Extensions;
using TWS_Security;
using TWS_WebManager;

namespace DaldaLia.ViewModels.Preferences
{
    /// <summary>
    /// Construction reads the current user's token and starts the asynchronous load at once, so
    /// ViewModelLocator.CurrentUser must already be set when this is created.
    /// </summary>
    public class CCollaborationParameter : ViewModelBase
    {
        /// <summary>
        /// Captured once at construction and passed to each of the three list calls in initAsync.
        /// </summary>
        readonly string _tokenGuid;
        ObservableCollection<CCollaborationItem> _collaborationItems;
        /// <summary>
        /// Directories are listed only when their directory server type is in this array; these
        /// values are later mapped to EServerType by member name.
        /// </summary>
        readonly EDirectoryServerType[] _authorizeDirectories = new[] { EDirectoryServerType.OFFICE365_GRAPHAPI, EDirectoryServerType.LDAPUSERS };
        /// <summary>
        /// Collaborations are kept only when their EServerType is in this array.
        /// </summary>
        readonly EServerType[] _autorizedCalendars = new[] { EServerType.GoogleCalendar, EServerType.OFFICE365_GRAPHAPI };
        public CCollaborationParameter()
        {
            _tokenGuid = ViewModelLocator.CurrentUser.Token.Guid;
            init();
        }

        /// <summary>
        /// Created lazily so the rows added by initAsync land in the same collection the view is
        /// bound to.
        /// </summary>
        public ObservableCollection<CCollaborationItem> CollaborationItems => _collaborationItems ?? (_collaborationItems = new ObservableCollection<CCollaborationItem>());

        private void init()
        {
            // TaskMonitor.Create runs initAsync without the constructor awaiting it, so the list
            // fills in after the view model has been returned.
            TaskMonitor.Create(initAsync);
        }

        private async Task initAsync()
        {
            var myGuids = ViewModelLocator.CurrentUser.UserProfile.CollaborationGuids;
            var rep0 = await CWebServicesManager.Instance.User.TWS_GetMyDirectoriesAsync(_tokenGuid);
            // Keeps calendar directories, excludes the COLLABORATION server type, and then applies
            // the authorized list.
            var myDirectories = rep0.Where(u => u.Type == EDirectoryType.CALENDARDIRECTORY && u.ServerType != EDirectoryServerType.COLLABORATION && _authorizeDirectories.Contains(u.ServerType)).ToObservableCollection();
            foreach (var dir in myDirectories)
            {
                var item = new CCollaborationItem
                {
                    Name = dir.Name,
                    Guid = dir.Guid,
                    CollaborationType = ECollaborationType.DIRECTORY
                };
                // The mapping goes through the member name: a directory server type gets an
                // EServerType only when that enum has a member with the same name; otherwise
                // ServerType keeps its default value.
                if (Enum.TryParse(dir.ServerType.ToString(), out EServerType eServerType))
                {
                    item.ServerType = eServerType;
                }
                CollaborationItems.Add(item);
            }

            // Second pass: collaborations are matched by Guid against the directory rows already
            // added.
            var rep = await CWebServicesManager.Instance.User.TWS_GetMyCollaborationsAsync(_tokenGuid);
            var myCollaborations = rep.Where(u => _autorizedCalendars.Contains(u.ServerType)).ToObservableCollection();
            foreach (var collaboration in myCollaborations)
            {
                // A collaboration that shares its Guid with a directory row upgrades that row to
                // BOTH instead of adding a second row. For example, directory Guid g plus
                // collaboration Guid g gives one row typed BOTH.
                var item = CollaborationItems.FirstOrDefault(u => u.Guid == collaboration.Guid);
                if (item == null)
                {
                    item = new CCollaborationItem
                    {
                        Name = TWS_Localizing.LangHelper.GetString(collaboration.ServerType.ToString()),
                        Guid = collaboration.Guid,
                        CollaborationType = ECollaborationType.CALENDAR,
                        ServerType = collaboration.ServerType
                    };
                    CollaborationItems.Add(item);
                }
                else
                {
                    item.CollaborationType = ECollaborationType.BOTH;
                }
            }
            // Rows are ordered by Name only after both sources are merged.
            CollaborationItems.Sort(u => u.Name);
            var rep4 = await CWebServicesManager.Instance.User.TWS_GetCollaborationInfosAsync(_tokenGuid);
            foreach (var collaborationInfo in rep4)
            {
                CCollaborationItem collaborationItem = null;
                // Settings without a directory Guid attach to the first row with the same server
                // type. Otherwise they attach to the row with that Guid. Settings that match no
                // row are ignored through the null-conditional call below.
                if (collaborationInfo.DirectoryGuid == null)
                {
                    collaborationItem = CollaborationItems.FirstOrDefault(u => u.ServerType == collaborationInfo.ServerType);
                }
                else
                {
                    collaborationItem = CollaborationItems.FirstOrDefault(u => u.Guid == collaborationInfo.DirectoryGuid);
                }
                collaborationItem?.SetCollaborationInfos(collaborationInfo);
            }
        }
    }

    /// <summary>
    /// One preference row. _collaborationInfos is the copy last received from the server, with the
    /// password encrypted. EditingCollaborationInfos is the form copy, with the password in plain
    /// text.
    /// </summary>
    public class CCollaborationItem : ViewModelBase
    {
        /// <summary>
        /// The same cipher decrypts when server settings are copied into the editor and encrypts
        /// before settings are sent.
        /// </summary>
        private readonly CCryptage _cryptage = new CCryptage(SKey.__KEY__COLLABORATION__);

        string _name;
        string _guid;
        EServerType _serverType;
        ECollaborationType _collaborationType;
        /// <summary>
        /// Starts true, so a row that never receives saved settings opens in edit mode;
        /// SetCollaborationInfos and each save turn it off.
        /// </summary>
        bool _isEditing = true;

        CCollaborationInfos _collaborationInfos;
        public string Name
        {
            get => _name;
            set
            {
                _name = value;
                RaisePropertyChanged(nameof(Name));
            }
        }

        public string Guid
        {
            get => _guid;
            set
            {
                _guid = value;
                RaisePropertyChanged(nameof(Guid));
            }
        }

        public ECollaborationType CollaborationType
        {
            get => _collaborationType;
            set
            {
                _collaborationType = value;
                RaisePropertyChanged(nameof(CollaborationType));
            }
        }

        public EServerType ServerType
        {
            get => _serverType;
            set
            {
                _serverType = value;
                RaisePropertyChanged(nameof(ServerType));
            }
        }

        public bool IsEditing
        {
            get => _isEditing;
            set
            {
                _isEditing = value;
                RaisePropertyChanged(nameof(IsEditing));
            }
        }

        /// <summary>
        /// The email field is shown for one server type only.
        /// </summary>
        public bool DisplayEmailBox
        {
            get { return ServerType == EServerType.GoogleCalendar; }
        }

        GalaSoft.MvvmLight.Command.RelayCommand _command_Edit;
        public GalaSoft.MvvmLight.Command.RelayCommand Command_Edit => _command_Edit ?? (_command_Edit = new GalaSoft.MvvmLight.Command.RelayCommand(OnEdit));

        CCollaborationInfos _editingCollaborationInfos;
        public CCollaborationInfos EditingCollaborationInfos
        {
            get
            {
                // With no attached settings, the first read builds defaults from the current user.
                return _editingCollaborationInfos ?? (_editingCollaborationInfos = initCollaborationInfos());
            }
            set
            {
                _editingCollaborationInfos = value;
                RaisePropertyChanged();
            }
        }

        GalaSoft.MvvmLight.Command.RelayCommand<bool> _command_Save;
        public GalaSoft.MvvmLight.Command.RelayCommand<bool> Command_Save => _command_Save ?? (_command_Save = new GalaSoft.MvvmLight.Command.RelayCommand<bool>(OnSave));

        GalaSoft.MvvmLight.Command.RelayCommand _command_Delete;
        public GalaSoft.MvvmLight.Command.RelayCommand Command_Delete => _command_Delete ?? (_command_Delete = new GalaSoft.MvvmLight.Command.RelayCommand(OnDelete));

        GalaSoft.MvvmLight.Command.RelayCommand _command_Sync;
        public GalaSoft.MvvmLight.Command.RelayCommand Command_Sync => _command_Sync ?? (_command_Sync = new GalaSoft.MvvmLight.Command.RelayCommand(OnSync));

        bool _isSynchronizing;
        public bool IsSynchronizing
        {
            get => _isSynchronizing;
            set
            {
                _isSynchronizing = value;
                RaisePropertyChanged(nameof(IsSynchronizing));
            }
        }

        public bool CanSynchronize
        {
            // Sync is offered only for rows backed by a directory (DIRECTORY or BOTH), and only
            // while the global EnabledUserSync parameter is on.
            get => CollaborationType == ECollaborationType.BOTH || CollaborationType == ECollaborationType.DIRECTORY ? ViewModelLocator.Parameters.EnabledUserSync.TypedValue : false;
        }

        public bool DisplayError
        {
            // Reading this creates EditingCollaborationInfos if needed. Defaults carry Successful
            // = false, so a directory row that has never synced shows the error.
            get => (CollaborationType == ECollaborationType.BOTH || CollaborationType == ECollaborationType.DIRECTORY) && EditingCollaborationInfos.LastSync.Successful == false;
        }

        /// <summary>
        /// Called by the parent after loading. The clone keeps form edits off the server copy until
        /// a save. The closing poll only reads the current sync status (startSync false) and does
        /// not start a new sync.
        /// </summary>
        public void SetCollaborationInfos(CCollaborationInfos collaborationInfos)
        {
            _collaborationInfos = collaborationInfos;
            EditingCollaborationInfos = (CCollaborationInfos)_collaborationInfos.Clone();
            EditingCollaborationInfos.Password = _cryptage.DecrypterChaine(EditingCollaborationInfos.Password);
            IsEditing = false;
            TaskMonitor.Create(() => onSyncAsync(false));
        }

        void OnSync()
        {
            TaskMonitor.Create(() => onSyncAsync(true));
        }

        /// <summary>
        /// With startSync true, it requests a sync and shows a local in-progress state before
        /// polling. It then polls every 5 seconds, replacing LastSync, until the status is CANCEL
        /// or COMPLETE or a poll returns no result. It ends with one last-sync lookup. Exceptions
        /// are logged rather than rethrown.
        /// </summary>
        private async Task onSyncAsync(bool startSync)
        {
            try
            {
                IsSynchronizing = true;
                if (startSync)
                {
                    await CWebServicesManager.Instance.Directory.TWS_SyncDirectoryByUserAsync(EditingCollaborationInfos);
                    // Resets the counters locally, so the view shows a running sync with zero
                    // counts before the first poll answers.
                    EditingCollaborationInfos.LastSync.Status = EDirectoryUpdateStatus.IN_PROGRESS;
                    EditingCollaborationInfos.LastSync.Created = 0;
                    EditingCollaborationInfos.LastSync.Updated = 0;
                    EditingCollaborationInfos.LastSync.Ignored = 0;
                    EditingCollaborationInfos.LastSync.Deleted = 0;
                    RaisePropertyChanged(nameof(EditingCollaborationInfos));
                    // Gives the server time to register the sync before the first status poll.
                    await Task.Delay(5000);
                }
                // The loop body runs at least once, and a null Result ends it early.
                do
                {
                    var rep = await CWebServicesManager.Instance.Directory.TWS_GetSyncsByDirectoryResultsAsync(ViewModelLocator.CurrentUser.Token.Guid, EditingCollaborationInfos.DirectoryGuid);
                    if (rep.Result == null)
                    {
                        break;
                    }

                    EditingCollaborationInfos.LastSync = rep.Result;
                    RaisePropertyChanged(nameof(DisplayError));
                    await Task.Delay(5000);
                } while (EditingCollaborationInfos.LastSync.Status != EDirectoryUpdateStatus.CANCEL && EditingCollaborationInfos.LastSync.Status != EDirectoryUpdateStatus.COMPLETE);
                // This final lookup is keyed by the settings' own Guid, not DirectoryGuid.
                // LastSync is replaced only when the call reports Ok.
                var rep0 = await CWebServicesManager.Instance.Directory.TWS_GetLastSyncsByDirectoryResultsAsync(ViewModelLocator.CurrentUser.Token.Guid, EditingCollaborationInfos.Guid);
                if (rep0.Ok)
                {
                    EditingCollaborationInfos.LastSync = rep0.Result;
                }
            }
            catch (Exception ex)
            {
                CLogger.Error(ex);
            }
            finally
            {
                IsSynchronizing = false;
                RaisePropertyChanged(nameof(DisplayError));
            }
        }

        void OnDelete()
        {
            TaskMonitor.Create(onDeleteAsync);
        }

        /// <summary>
        /// Clears the credentials and email, stores that through the normal save path, then reopens
        /// the row for editing.
        /// </summary>
        async Task onDeleteAsync()
        {
            EditingCollaborationInfos.Username = null;
            EditingCollaborationInfos.Password = null;
            EditingCollaborationInfos.Email = null;
            await onSaveAsync(true);
            IsEditing = true;
        }

        void OnSave(bool saved)
        {
            TaskMonitor.Create(() => onSaveAsync(saved));
        }

        /// <summary>
        /// saved = false acts as cancel: the editor is rebuilt from the server copy, or from
        /// defaults, with no web call. saved = true sends an encrypted clone. On Ok, the reply
        /// becomes the new server copy. On failure, the previous copy is restored and the edits are
        /// discarded.
        /// </summary>
        private async Task onSaveAsync(bool saved)
        {
            if (saved)
            {
                var infos = (CCollaborationInfos)EditingCollaborationInfos.Clone();
                infos.Password = _cryptage.EncrypterChaine(infos.Password);
                // Stamps the row's Guid so the server ties these settings to this directory or
                // collaboration.
                infos.DirectoryGuid = Guid;
                var result = await CWebServicesManager.Instance.User.TWS_SaveCollaborationInfosAsync(ViewModelLocator.CurrentUser.Token.Guid, infos);
                if (result.Ok)
                {
                    _collaborationInfos = result.Result;
                }
            }

            // Rebuilding from the server copy re-decrypts the password, so the form again holds
            // plain text.
            if (_collaborationInfos != null)
            {
                EditingCollaborationInfos = (CCollaborationInfos)_collaborationInfos.Clone();
                EditingCollaborationInfos.Password = _cryptage.DecrypterChaine(EditingCollaborationInfos.Password);
            }
            else
            {
                EditingCollaborationInfos = initCollaborationInfos();
            }

            IsEditing = false;
        }

        /// <summary>
        /// Defaults use the current user's username and first email, and a LastSync marked
        /// unsuccessful with the "never_sync" error key and UNKNOWN status.
        /// </summary>
        CCollaborationInfos initCollaborationInfos()
        {
            return new CCollaborationInfos
            {
                ServerType = ServerType,
                DirectoryGuid = Guid,
                Email = getEmail(),
                Username = ((TWS_Models.CContactBase)ViewModelLocator.CurrentUser.Contact).Contact.UserInfos.Username,
                LastSync = new CSyncResult
                {
                    Successful = false,
                    ErrorMessage = "never_sync",
                    Status = EDirectoryUpdateStatus.UNKNOWN
                }
            };
        }

        string getEmail()
        {
            // Returns null when the contact has no email entries.
            return ((TWS_Models.CContactBase)ViewModelLocator.CurrentUser.Contact).Contact.Emails.Count > 0 ? ((TWS_Models.CContactBase)ViewModelLocator.CurrentUser.Contact).Contact.Emails[0].Value : null;
        }

        void OnEdit() => IsEditing = true;
    }

    /// <summary>
    /// Culture chooser; saveInDb decides whether a change is also sent to the server for the
    /// logged-in user.
    /// </summary>
    public class CCultureParameter : ViewModelBase
    {
        private TWS_Localizing.Culture _culture;
        private List<TWS_Localizing.Culture> _allCultures;
        private bool _saveInDb;
        private bool _forceCulture;

        public CCultureParameter(bool saveInDb = true, bool forceCulture = false)
        {
            _saveInDb = saveInDb;
            _forceCulture = forceCulture;
        }

        /// <summary>
        /// Linear search of AllCultures; returns an empty string when no culture has that id.
        /// </summary>
        public string GetCultureNameByCultureId(string cultureId)
        {
            foreach (var culture in AllCultures)
            {
                if (culture.CultureId == cultureId) return culture.CultureName;
            }
            return "";
        }
        public TWS_Localizing.Culture Culture
        {
            // Resolution order: the logged-in user's culture, then the locally saved settings,
            // then the current UI culture. The first match is cached in _culture.
            get
            {
                if (_culture == null && ViewModelLocator.Instance.Main.MyUser != null)
                {
                    _culture = AllCultures.FirstOrDefault(u => u.CultureId == ViewModelLocator.Instance.Main.MyUser.User.UserInfos.Culture);
                }
                if (_culture == null && TWS_Models.Tools.CSettings.Instance != null && TWS_Models.Tools.CSettings.Instance.Culture != null)
                {
                    _culture = AllCultures.FirstOrDefault(u => u.CultureId == TWS_Models.Tools.CSettings.Instance.Culture.CultureId);
                }
                // First throws InvalidOperationException when no culture matches the current
                // culture name.
                if (_culture == null) _culture = AllCultures.First(u => u.CultureId == TWS_Localizing.LangHelper.CurrentCulture.Name);
                return _culture;
            }
            // Switches the UI culture first, then persists it. Any exception while persisting is
            // logged, and the language-changed message is still sent from finally.
            set
            {
                _culture = value;
                TWS_Localizing.LangHelper.ChangeCulture(_culture.CultureId, "");
                try
                {
                    TWS_Models.Tools.CSettings.Instance.Culture = _culture;
                    TWS_Models.Tools.CSettings.Instance.Save();
                    // The server is updated only when saveInDb is true and a user is logged in.
                    if (_saveInDb && ViewModelLocator.Instance.Main.MyUser != null)
                    {
                        var rep = TWS_WebManager.CWebServicesManager.Instance.User.TWS_SetUserCultureAsync(ViewModelLocator.Instance.Main.MyUser.Token.Guid, _culture.CultureId);
                    }
                }
                catch (Exception ex)
                {
                    TWS_Logger.CLogger.Error(ex);
                }
                finally
                {
                    TWS_Models.Messenger.CMessengerManager.LANGUAGECHANGED.Send();
                }
                // Records when the culture was last set; no change notification is raised for this
                // property.
                UpdateOn = DateTime.Now;
                RaisePropertyChanged(nameof(Culture));
            }
        }

        public List<TWS_Localizing.Culture> AllCultures
        {
            get
            {
                // Cached on first read; later reads return this same list unless the setter
                // replaces it.
                if (_allCultures == null)
                {
                    _allCultures = TWS_Localizing.LangHelper.AllCultures;
                }
                return _allCultures;
            }
            set
            {
                _allCultures = value;
                RaisePropertyChanged(nameof(AllCultures));
            }
        }

        public DateTime UpdateOn { get; private set; }
    }
}
