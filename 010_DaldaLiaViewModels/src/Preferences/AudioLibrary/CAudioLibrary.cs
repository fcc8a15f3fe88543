/*
 * Keeps the user's audio library and sound preferences: the list of media files held online, the
 * subsets used for alert sounds and voicemail greetings, the selected speaker device and volume,
 * and the active greeting. Init must run first: it resolves the audio manager, finds the caller
 * application, starts loading the media list and subscribes to messenger events. Loading, saving,
 * deleting and greeting changes run as fire-and-forget tasks through TaskMonitor. When a task
 * finishes, it updates the shared MySoundsList and MyAnnouncementList collections and raises
 * change notifications for the lists derived from them.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Ioc;
using GalaSoft.MvvmLight.Messaging;
using Sharpnado.Tasks;
using TWS_Constants;
using TWS_Database;
using TWS_Localizing.Languages;
using TWS_Logger;
using TWS_Manager;
using TWS_Models;
using TWS_Models.Enums;
using TWS_Models.Extensions;
using TWS_Models.Interfaces;
using TWS_Models.Messenger;
using TWS_Models.Tools;
using TWS_WebManager;

namespace DaldaLia.ViewModels.Preferences.AudioLibrary
{
    public class CAudioLibrary : ObservableObject
    {
        /// <summary>
        /// Lazy in its default mode builds the single instance once, even when Instance is first
        /// read from several threads at the same time.
        /// </summary>
        static readonly Lazy<CAudioLibrary> _instance = new Lazy<CAudioLibrary>(() => new CAudioLibrary());
        /// <summary>
        /// Used only by getSoundAlerts, so two readers of MySoundsAlertList cannot edit the cached
        /// alert list at the same time.
        /// </summary>
        static readonly object _lock = new object();
        /// <summary>
        /// Stays null until Init finds an IAudioManager registered in SimpleIoc; the device and
        /// volume members call it.
        /// </summary>
        IAudioManager _audioManager;
        ObservableCollection<TWS_Models.CSoundDeviceInfo> _speakerDevices;
        ObservableCollection<TWS_Models.CSoundDeviceInfo> _microDevices;
        ObservableCollection<CMediaFile> _mySoundsList;
        RelayCommand<string> _commandDownloadAudio;
        RelayCommand<CMediaFile> _commandDeleteSound;
        bool _isPlaying;
        string _loadingNewSoundMessage;
        ObservableCollection<CMediaFile> _myAnnouncementList;
        string _selectedVoiceMailMediaGuid;
        /// <summary>
        /// Cached across reads, so getSoundAlerts edits it in place instead of rebuilding it, and
        /// bound views keep the same instance.
        /// </summary>
        ObservableCollection<CMediaFile> _mySoundsAlertList;
        /// <summary>
        /// The application entry whose short name is "TWS-CAL", found in Init; getSoundAlerts uses
        /// its Guid to filter alert sounds.
        /// </summary>
        CApplication _applicationCaller;

        public static CAudioLibrary Instance => _instance.Value;

        private CAudioLibrary() { }


        #region Properties

        public ObservableCollection<CMediaFile> MySoundsList
        {
            get
            {
                if (_mySoundsList == null)
                {
                    _mySoundsList = new ObservableCollection<CMediaFile>();
                }
                return _mySoundsList;

            }
            set
            {
                _mySoundsList = value;
                RaisePropertyChanged("MySoundsList");
            }
        }

        /// <summary>
        /// Builds a new filtered and sorted copy on every read, so the copy never tracks later
        /// changes to MySoundsList. Code that changes MySoundsList raises a notification for this
        /// name so views read it again.
        /// </summary>
        public ObservableCollection<CMediaFile> MySoundsListNoActive
        {
            get
            {
                // Keeps only files with no MediaReferenceGuid, then orders them by media type
                // through MediaSortComparer. Because OrderBy is stable, files of the same type
                // keep their order from MySoundsList.
                return MySoundsList.Where(u=>u.MediaReferenceGuid == null).OrderBy(u => u, new MediaSortComparer()).ToObservableCollection();
            }
        }

        /// <summary>
        /// Each read runs getSoundAlerts, which merges MySoundsList into the cached alert list and
        /// returns it.
        /// </summary>
        public ObservableCollection<CMediaFile> MySoundsAlertList => getSoundAlerts();

        public bool IsPlaying
        {
            get
            {
                return _isPlaying;
            }
            set
            {
                _isPlaying = value;
                RaisePropertyChanged("IsPlaying");
            }
        }

        public string LoadingNewSoundMessage
        {
            get
            {
                return _loadingNewSoundMessage;
            }
            set
            {
                _loadingNewSoundMessage = value;
                RaisePropertyChanged("LoadingNewSoundMessage");
            }
        }

        public RelayCommand<CMediaFile> CommandDeleteSound
        {
            get
            {
                return _commandDeleteSound ??
                       (_commandDeleteSound = new RelayCommand<CMediaFile>(onDeleteSound));
            }
        }

        public ObservableCollection<CSoundDeviceInfo> SpeakerDevices
        {
            get
            {
                // Fills the list from the audio manager on the first read only. Without a
                // registered IAudioManager, the getter returns null.
                if (_speakerDevices == null && SimpleIoc.Default.IsRegistered<IAudioManager>())
                {
                    _speakerDevices =
                        _audioManager.GetSoundDeviceInfos().ToObservableCollection();
                }
                return _speakerDevices;
            }
            set
            {
                _speakerDevices = value;
                RaisePropertyChanged("SpeakerDevices");
            }
        }

        public ObservableCollection<CSoundDeviceInfo> MicroDevices
        {
            get
            {
                if (_microDevices == null && SimpleIoc.Default.IsRegistered<IAudioManager>())
                {
                    _microDevices =
                        _audioManager.GetMicroDeviceInfos().ToObservableCollection();
                }
                return _microDevices;
            }
            set
            {
                _microDevices = value;
                RaisePropertyChanged("MicroDevices");
            }
        }

        /// <summary>
        /// The getter reads the stored setting, but the setter only passes the device to the audio
        /// manager and does not write LocalSettings. Use SelectedSpeakerDevice to store a choice.
        /// </summary>
        public CSoundDeviceInfo CurrentSpeakerDevice
        {
            get
            {
                return ViewModelLocator.Instance.Main.MyUser.LocalSettings.SelectedSpeakerDevice;
            }
            set
            {
                _audioManager.SetSoundDevice(value);
                RaisePropertyChanged("CurrentSpeakerDevice");
            }
        }

        /// <summary>
        /// Like CurrentSpeakerDevice, the setter applies the volume to the audio manager without
        /// saving it. VolumeSpeakerDevice both saves and applies.
        /// </summary>
        public int CurrentVolumeSpeakerDevice
        {
            get
            {
                return ViewModelLocator.Instance.Main.MyUser.LocalSettings.SpeakerVolume;
            }
            set
            {
                _audioManager.SetVolume(value);
                RaisePropertyChanged("CurrentVolumeSpeakerDevice");
            }
        }

        public CSoundDeviceInfo SelectedSpeakerDevice
        {
            get
            {
                return ViewModelLocator.Instance.Main.MyUser.LocalSettings.SelectedSpeakerDevice;
            }
            set
            {
                ViewModelLocator.Instance.Main.MyUser.LocalSettings.SelectedSpeakerDevice = value;
                RaisePropertyChanged("SelectedSpeakerDevice");
            }

        }

        public int VolumeSpeakerDevice
        {
            get
            {
                return ViewModelLocator.Instance.Main.MyUser.LocalSettings.SpeakerVolume;
            }
            set
            {
                // The value is saved to the user's local settings before it is applied, so the
                // stored setting and the live volume stay in step.
                ViewModelLocator.Instance.Main.MyUser.LocalSettings.SpeakerVolume = value;
                _audioManager.SetVolume(value);
                RaisePropertyChanged("VolumeSpeakerDevice");
            }
        }

        public ObservableCollection<CMediaFile> MyAnnouncementList
        {
            get
            {
                if (_myAnnouncementList == null)
                {
                    _myAnnouncementList = new ObservableCollection<CMediaFile>();
                }
                return _myAnnouncementList;
            }
            // The setter raises no change notification; buildAnnouncementList raises it after it
            // rebuilds the list.
            set
            {
                _myAnnouncementList = value;
            }
        }

        /// <summary>
        /// A new collection is built on every read, containing the announcements that have no
        /// MediaReferenceGuid.
        /// </summary>
        public ObservableCollection<CMediaFile> MyAnnouncementListNoActive => MyAnnouncementList.Where(l => l.MediaReferenceGuid == null).ToObservableCollection();

        public string SelectedVoiceMailMediaGuid
        {
            get
            {
                // Once the announcement list is built, reading this property pushes a null greeting
                // online and clears the selection whenever the stored guid is not among the
                // non-reference announcements. So a getter call can start a web request.
                if (MyAnnouncementList.Count > 0 && !MyAnnouncementList
                    .Where(l => l.MediaReferenceGuid == null)
                    .Select(a => a.Guid)
                    .Contains(_selectedVoiceMailMediaGuid))
                {
                    setVoiceMailMedia(null);
                    _selectedVoiceMailMediaGuid = null;
                }
                return _selectedVoiceMailMediaGuid;

            }
            set
            {
                // Setting the property only starts the web call. The field and its notification
                // change later, in setVoiceMailMediaAsync, and only if the server accepts the new
                // greeting.
                setVoiceMailMedia(value);
            }
        }

        public RelayCommand<string> CommandDownloadMediaFile
        {
            get
            {
                return _commandDownloadAudio ??
                       (_commandDownloadAudio = new RelayCommand<string>(downloadMediaFile));
            }
        }

       
        #endregion

        public void Init()
        {
            try
            {
                if (SimpleIoc.Default.IsRegistered<IAudioManager>())
                {
                    _audioManager = SimpleIoc.Default.GetInstance<IAudioManager>();
                    _audioManager.OnStoppedEvent += onStoppedPlayEvent;
                }
                // Blocks until the list of applications arrives, so _applicationCaller is set
                // before getAllSound can trigger getSoundAlerts, which reads its Guid.
                var apps = AsyncHelpers.RunSync(() => CWebServicesManager.Instance.User.TWS_GetAllApplicationsAsync(ViewModelLocator.Instance.Main.MyUser.Token.Guid));
                _applicationCaller = apps.FirstOrDefault(v => v.ShortName == "TWS-CAL");
                // Starts loading in the background and does not wait for it. The calls below
                // therefore run while MySoundsList may still be empty.
                getAllSound();
                CMessengerManager.SEND_SOUND_FILE.Receive(this, onReceiveSoundToSave);
                CMessengerManager.COMPUTERDEVICE_CHANGED.Receive(this, onComputerDevicesChanged);
                selectDefaultSoundDevice();
                // This early call finds no default sounds while the list is still empty.
                // getAllSoundAsync calls it again once the sounds have loaded.
                selectDefaultSoundAlerts();
                initVoiceMailMedia();
            }
            catch (Exception ex)
            {
                // An exception here skips every step after the one that failed, including the
                // messenger subscriptions.
                CLogger.Error(ex);
            }
        }

        void initVoiceMailMedia()
        {
            TaskMonitor.Create(initVoiceMailMediaAsync);
        }

        private async Task initVoiceMailMediaAsync()
        {
            var result =
                await
                    CWebServicesManager.Instance.Audio.SELDAREX_MailGetOnlineAnnouncementByUserAsync(
                        ViewModelLocator.CurrentUser.Token.Guid);
            if (result.Ok)
            {
                // Writes the field through setSelectedVoiceMailMediaGuid instead of the property
                // setter, so loading the current greeting does not send it back to the server.
                setSelectedVoiceMailMediaGuid(result.Result.MediaReferenceGuid);
            }
        }

        
        /// <summary>
        /// A null guid asks the server to clear the online greeting; the SelectedVoiceMailMediaGuid
        /// getter does this when the stored guid is no longer available.
        /// </summary>
        void setVoiceMailMedia(string selectedVoiceMailMediaGuid)
        {
            TaskMonitor.Create(()=>setVoiceMailMediaAsync(selectedVoiceMailMediaGuid));
        }

        private async Task setVoiceMailMediaAsync(string selectedVoiceMailMediaGuid)
        {
            var audio = await CWebServicesManager.Instance.Audio.SELDAREX_MailSetOnlineAnnouncementByGuidAsync(ViewModelLocator.CurrentUser.Token.Guid, selectedVoiceMailMediaGuid);
            // If the server rejects the change, neither list changes and the selection stays as it
            // was.
            if (audio.Ok)
            {
                //Delete oldest
                if (_selectedVoiceMailMediaGuid != null)
                {
                    // Removes from the sounds list the announcement that refers to the previous
                    // greeting guid; the item is looked up in the announcement list.
                    _mySoundsList.Remove(_myAnnouncementList.FirstOrDefault(ann => ann.MediaReferenceGuid == _selectedVoiceMailMediaGuid));
                    // ToList forces the lazy Select to run, so every sound in the list gets
                    // IsOnline set to false before the chosen one is marked true.
                    _mySoundsList.Select(ann => { ann.IsOnline = false; return ann; }).ToList();
                    var selectedSound = _mySoundsList.FirstOrDefault(ann => ann.Guid == selectedVoiceMailMediaGuid);
                    if (selectedSound != null)
                    {
                        selectedSound.IsOnline = true;
                    }
                }

                //Add new
                _mySoundsList.Add(audio.Result);
                RaisePropertyChanged("MySoundsList");

                //Delete oldest
                if (_selectedVoiceMailMediaGuid != null)
                {
                    _myAnnouncementList.Remove(_myAnnouncementList.FirstOrDefault(ann => ann.MediaReferenceGuid == _selectedVoiceMailMediaGuid));
                    _myAnnouncementList.Select(ann => { ann.IsOnline = false; return ann; }).ToList();
                    var selectedAnnouncement = _myAnnouncementList.FirstOrDefault(ann => ann.Guid == selectedVoiceMailMediaGuid);
                    if (selectedAnnouncement != null)
                    {
                        selectedAnnouncement.IsOnline = true;
                    }
                }

                //Add new
                _myAnnouncementList.Add(audio.Result);
                RaisePropertyChanged("MyAnnouncementList");

                //Set Guid after beeing modified
                if (_selectedVoiceMailMediaGuid != selectedVoiceMailMediaGuid)
                {
                    setSelectedVoiceMailMediaGuid(selectedVoiceMailMediaGuid);
                }
            }
        }

        void setSelectedVoiceMailMediaGuid(string value)
        {
            _selectedVoiceMailMediaGuid = value;
            RaisePropertyChanged("SelectedVoiceMailMediaGuid");
        }

        /// <summary>
        /// Re-picks the device from SpeakerDevices by Guid, so the selection is the same instance
        /// the bound list holds. For example, a stored device whose Guid is no longer listed is
        /// replaced by the first device, or by null if the list is empty.
        /// </summary>
        void selectDefaultSoundDevice()
        {
            if (SelectedSpeakerDevice == null || !SpeakerDevices.Any(u => u.Guid == SelectedSpeakerDevice.Guid))
            {
                SelectedSpeakerDevice = SpeakerDevices.FirstOrDefault();
            }
            else
            {
                SelectedSpeakerDevice =
                    SpeakerDevices.FirstOrDefault(u => u.Guid == SelectedSpeakerDevice.Guid);
            }
            // A stored volume of -1 is treated as never set and replaced with 80.
            // VolumeSpeakerDevice saves this value and applies it.
            if (VolumeSpeakerDevice == -1)
            {
                VolumeSpeakerDevice = 80;
            }

            RaisePropertyChanged("SelectedSpeakerDevice");
        }

        /// <summary>
        /// Fills each alert-sound parameter that is still blank with the guid of the file whose
        /// name matches a built-in default. If no file matches, the value becomes null. Values the
        /// user has already chosen are left unchanged.
        /// </summary>
        void selectDefaultSoundAlerts()
        {
            if (string.IsNullOrWhiteSpace(ViewModelLocator.Parameters.IncomingCallFileId.TypedValue))
            {
                ViewModelLocator.Parameters.IncomingCallFileId.TypedValue = MySoundsList.FirstOrDefault(u => u.Name == "DefaultIncomingCall")?.Guid;
            }
            if (string.IsNullOrWhiteSpace(ViewModelLocator.Parameters.CallingQueueFileId.TypedValue))
            {
                ViewModelLocator.Parameters.CallingQueueFileId.TypedValue = MySoundsList.FirstOrDefault(u => u.Name == "DefaultIncomingCallInQueue")?.Guid;
            }
            // Unlike the other three, the notification parameter is checked for null before its
            // value is read.
            if (ViewModelLocator.Parameters.NotificationFileId != null && string.IsNullOrWhiteSpace(ViewModelLocator.Parameters.NotificationFileId.TypedValue))
            {
                ViewModelLocator.Parameters.NotificationFileId.TypedValue = MySoundsList.FirstOrDefault(u => u.Name == "DefaultNotification")?.Guid;
            }
            if (string.IsNullOrWhiteSpace(ViewModelLocator.Parameters.AddMessageInChatFileId.TypedValue))
            {
                ViewModelLocator.Parameters.AddMessageInChatFileId.TypedValue = MySoundsList.FirstOrDefault(u => u.Name == "DefaultSoundChat")?.Guid;
            }

        }

        void saveSound(string fileName)
        {
            TaskMonitor.Create(()=>saveSoundAsync(fileName));
        }

        

        private async Task saveSoundAsync(string fileName)
        {
            // The message shows "Loading" while the upload runs and is set back to empty when the
            // call ends.
            LoadingNewSoundMessage = "Loading";
            // Only the file name, without its folder, is sent as the media name; the whole file is
            // read into memory as the upload body.
            var sound = new CMediaFile { Name = Path.GetFileName(fileName), MediaType = EMediaSELDAREXType.AUDIO };
            var result = await CWebServicesManager.Instance.Audio.SELDAREX_SaveAnnouncementAsync(
                ViewModelLocator.Instance.Main.MyUser.Token.Guid,
                ViewModelLocator.Instance.Main.MyUser.Token.DomainGuid,
                sound,
                File.ReadAllBytes(fileName));
            if (result.Result != null)
            {
                // After a successful save, the whole library is reloaded from the server instead
                // of adding the returned item locally.
                getAllSound();
            }
            else
            {
                LoadingNewSoundMessage = result.ErrorMessage;
            }
            LoadingNewSoundMessage = string.Empty;
        }

        void getAllSound()
        {
            TaskMonitor.Create(getAllSoundAsync);
        }

        private async Task getAllSoundAsync()
        {

            try
            {
                var result =
                    await
                        CWebServicesManager.Instance.Audio.SELDAREX_GetUserMediaInfoByAppAsync("TWS-CAL",
                            ViewModelLocator.Instance.Main.MyUser.Token.Guid);
                if (result.Ok)
                {
                    var voices = result.Result;
                    if (voices != null)
                    {
                        foreach (var m in voices)
                        {
                            try
                            {
                                // Turns each relative URL into an absolute one under the Seldarex
                                // base URL. A failure for one file is logged and the loop goes on,
                                // so one bad URL does not stop the list from loading.
                                m.URL = CTools.BuildUri(CSeldarexManager.SELDAREX_Url, m.URL);
                                CLogger.Info("Load MediaFile " + m.Name + " URI : " + m.URL);
                            }
                            catch (Exception ex)
                            {
                                CLogger.Error(ex);
                            }
                        }
                        // Replaces the contents of the existing collection instead of assigning a
                        // new one, so bindings to MySoundsList stay attached.
                        MySoundsList.ClearAndAddRange(voices);
                       
                        // Order matters: the announcement list and the default alert sounds both
                        // read the freshly filled MySoundsList. The two computed lists are then
                        // notified so views read them again.
                        buildAnnouncementList();
                        selectDefaultSoundAlerts();
                        RaisePropertyChanged("MySoundsAlertList");
                        RaisePropertyChanged("MySoundsListNoActive");
                    }
                }
            }
            catch (Exception ex)
            {

                CLogger.Error(ex);
            }

        }

        private void onReceiveSoundToSave(GalaSoft.MvvmLight.Messaging.NotificationMessage<string> notification)
        {
            var filename = notification.Content;
            // A null file name is ignored, so no upload starts.
            if (filename != null)
            {
                saveSound(filename);
            }
        }

        private void onStoppedPlayEvent(object sender, EventArgs e)
        {
            IsPlaying = false;
        }

        private void onDeleteSound(CMediaFile mediaFile)
        {
            TaskMonitor.Create(()=>onDeleteSoundAsync(mediaFile));
        }

        private async Task onDeleteSoundAsync(CMediaFile mediaFile)
        {
            var result = await CWebServicesManager.Instance.Audio.SELDAREX_DeleteMediaFileAsync(mediaFile);
            if (result.Ok)
            {
                // The item is removed locally only when the server confirms the delete. The
                // notification is raised in both cases, because the filtered list is rebuilt on
                // every read.
                MySoundsList.Remove(mediaFile);
            }
            RaisePropertyChanged("MySoundsListNoActive");
        }

        ObservableCollection<CMediaFile> getSoundAlerts()
        {
            lock (_lock)
            {
                if (_mySoundsAlertList == null)
                {
                    // Index 0 is always the "None" entry with Guid "None". The insertion loop and
                    // the removal pass below both skip it, so it stays first.
                    _mySoundsAlertList = new ObservableCollection<CMediaFile>
                    {
                        new CMediaFile {Name = Language.None, Guid = "None"}

                    };
                }
                var existingGuids = new HashSet<string>(_mySoundsAlertList.Select(sound => sound.Guid));

                // Adds sounds not already cached whose Duration is at most 40000, in the same
                // Duration field that buildAnnouncementList measures in milliseconds. Each sound
                // must belong to the caller application or have no application. They are taken in
                // name order, ignoring case.
                foreach (var newItem in MySoundsList
                    .Where(sound => sound.Duration <= 40000
                                    && !existingGuids.Contains(sound.Guid)
                                    && (sound.ApplicationGuid == _applicationCaller.Guid ||  sound.ApplicationGuid == null))
                    .OrderBy(sound => sound.Name, StringComparer.OrdinalIgnoreCase))
                {
                    // Each item goes in before the first cached entry, from index 1 on, whose name
                    // sorts after it. For example, with [None, Alpha, Delta], the name Beta lands
                    // at index 2; a name after Delta falls through to the end.
                    var position = _mySoundsAlertList.Count;
                    for (var i = 1; i < _mySoundsAlertList.Count; i++)
                    {
                        if (string.Compare(newItem.Name, _mySoundsAlertList[i].Name, StringComparison.OrdinalIgnoreCase) < 0)
                        {
                            position = i;
                            break;
                        }
                    }
                    _mySoundsAlertList.Insert(position, newItem);
                }

                // Removes every cached entry except "None" whose Guid is no longer in
                // MySoundsList, so deleted files disappear from the alert choices. ToList takes a
                // copy first, so the collection is not changed while it is being enumerated.
                foreach (var remove in _mySoundsAlertList.Except(new[] { _mySoundsAlertList[0] }).Where(isMissingFromSounds).ToList())
                {
                    _mySoundsAlertList.Remove(remove);
                }
                return _mySoundsAlertList;
            }
        }

        bool isMissingFromSounds(CMediaFile sound)
        {
            return !MySoundsList.Any(s => s.Guid == sound.Guid);
        }

        private void onComputerDevicesChanged(NotificationMessage<EComputerDeviceType> obj)
        {
            // The device list is bound to the view, so it is rebuilt on the UI thread. The old
            // selection is read before Clear, because clearing and refilling can change the bound
            // selection.
            SimpleIoc.Default.GetInstance<IDispatcherHelper>().CheckBeginInvokeOnUi(() =>
            {
                var selected = ViewModelLocator.Instance.Main.MyUser.LocalSettings.SelectedSpeakerDevice;
                SpeakerDevices.Clear();
                SpeakerDevices.AddRange(_audioManager.GetSoundDeviceInfos());
                if (selected != null)
                {
                    SelectedSpeakerDevice = SpeakerDevices.FirstOrDefault(u => u.Guid == selected.Guid);
                }
                // Falls back to the first device if the old one is gone and fills in the default
                // volume.
                selectDefaultSoundDevice();
            });
        }

        void buildAnnouncementList()
        {
            // After Clear the list is empty, so the "None" entry without a guid is always added
            // back first.
            MyAnnouncementList.Clear();
            try
            {
                if (_myAnnouncementList == null)
                {
                    _myAnnouncementList = new ObservableCollection<CMediaFile>();
                }

                if (_myAnnouncementList.Count == 0)
                {
                    var nullAnnouncement = new CMediaFile() { Name = Language.None };
                    _myAnnouncementList.Add(nullAnnouncement);
                }
                
                // Files of at least 2000 ms qualify as greetings, and welcome announcements
                // qualify whatever their length.
                var durationMax = 2000; //millisecondes
                if (_mySoundsList != null && _mySoundsList.Where(m => m.Duration >= durationMax || m.MediaType == EMediaSELDAREXType.WELCOM_ANNOUNCEMENT).Count() > 0)
                {
                    _myAnnouncementList.AddRange(_mySoundsList.Where(m => m.Duration >= durationMax || m.MediaType == EMediaSELDAREXType.WELCOM_ANNOUNCEMENT));
                }
                if (_myAnnouncementList != null)
                {
                    // Sorts the list with CompareSoundsList before notifying, so views read the
                    // list already ordered.
                    _myAnnouncementList.Sort(x => x, new CompareSoundsList());
                }
                RaisePropertyChanged("MyAnnouncementList");
            }
            catch (Exception ex)
            {
                CLogger.Error(ex);
            }

        }

        void downloadMediaFile(string guid)
        {
            // The download itself is done by the Sound view model; this only starts it as a
            // monitored task.
            TaskMonitor.Create(async ()=> await ViewModelLocator.Instance.Main.Sound.DownloadMedia(guid));


        }

        /// <summary>
        /// Orders media by the value of GetMediaType alone, so files of the same type compare
        /// equal. A null on either side also compares equal rather than being placed first or last.
        /// </summary>
        private class MediaSortComparer : IComparer<CMediaFile>
        {
            public int Compare(CMediaFile x, CMediaFile y)
            {
                if(x == null || y == null)
                {
                    return 0;
                }
                if (x.GetMediaType() == y.GetMediaType())
                {
                    return 0;
                }
                return x.GetMediaType() > y.GetMediaType() ? 1 : -1;
            }
        }
    }
}
