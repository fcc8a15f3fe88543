using Newtonsoft.Json;

namespace Telvirex.TWS.Server.SIP
{
    /// <summary>
    /// Represents a shortcut key parameter that can be configured per user.
    /// </summary>
    public class ShortcutKeysParameter
    {
        #region Fields

        private string _name;
        private string _tooltip;
        private string _valueOn;
        private string _validateMessageOn;
        private string _valueOff;
        private string _validateMessageOff;
        private string _validateMessage;
        private bool _isChecked;
        private bool _canEdit;
        private bool _desactivateOnQuit;
        private bool _isVisible;
        private int _durationToValidate;
        private bool _isEnabled;
        private bool _ignoreToggledEvent;

        #endregion

        #region Constructor

        /// <summary>
        /// Default constructor of the <see cref="ShortcutKeysParameter"/>.
        /// </summary>
        public ShortcutKeysParameter()
        {
            // These three default to true so a freshly built or deserialized parameter is
            // editable, visible and enabled unless JSON says otherwise.
            _canEdit = true;
            _isVisible = true;
            _isEnabled = true;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Short Description of shortcut key parameter that appears on the icon.
        /// Example: "Ecoute".
        /// </summary>
        public string Name
        {
            get => _name;
            set => _name = value;
        }

        /// <summary>
        /// Long description of the shortcut key parameter that appears on mouse over.
        /// Example: "Local et Global".
        /// </summary>
        public string Tooltip
        {
            get => _tooltip;
            set => _tooltip = value;
        }

        /// <summary>
        /// Activate the button by default when CTI Applicatio start.
        /// </summary>
        public bool IsChecked
        {
            get => _isChecked;
            set => _isChecked = value;
        }

        /// <summary>
        /// False if the user is not allowed to chabge the state.
        /// </summary>
        public bool CanEdit
        {
            get => _canEdit;
            set => _canEdit = value;
        }

        /// <summary>
        /// Description of the shortcut key parameter.
        /// Example a listen can only be activated or destroyed after a certain time.
        /// </summary>
        public bool DesactivateOnQuit
        {
            get => _desactivateOnQuit;
            set => _desactivateOnQuit = value;
        }

        /// <summary>
        /// Shortcut key parameter is visible on the interface.
        /// </summary>
        public bool IsVisible
        {
            get => _isVisible;
            set => _isVisible = value;
        }

        /// <summary>
        /// Value assigned to the api service when the shortcut key is active.
        /// </summary>
        public string ValueOn
        {
            get => _valueOn;
            set => _valueOn = value;
        }

        /// <summary>
        /// Tooltip question whether the active shortcut key id checked to perform the action.
        /// </summary>
        public string ValidateMessageOn
        {
            get => _validateMessageOn;
            set => _validateMessageOn = value;
        }

        /// <summary>
        /// Value assigned to the api service when the shortcut key is mute.
        /// </summary>
        public string ValueOff
        {
            get => _valueOff;
            set => _valueOff = value;
        }

        /// <summary>
        /// Tooltip question whether the desactive shortcut key id checked to perform the action.
        /// </summary>
        public string ValidateMessageOff
        {
            get => _validateMessageOff;
            set => _validateMessageOff = value;
        }

        /// <summary>
        /// Tooltip question whether the shortcut key id checked to perform the action.
        /// </summary>
        public string ValidateMessage
        {
            get => _validateMessage;
            set => _validateMessage = value;
        }

        /// <summary>
        /// Duration in seconde that you must manage to activate the shortcut key dynamically (ex after(seconde)  ungrise the button)
        /// </summary>
        public int DurationToValidate
        {
            // Zero, the default, means no delay before the key can be activated.
            get => _durationToValidate;
            set => _durationToValidate = value;
        }

        /// <summary>
        /// Description of the shortcut key parameter.
        /// True for checkbox and radio button.
        /// </summary>
        [JsonIgnore]
        public bool IsEnabled
        {
            // IsEnabled is excluded from JSON, so after FromJson it is always true from the
            // constructor regardless of the state that was saved.
            get => _isEnabled;
            set => _isEnabled = value;
        }

        /// <summary>
        /// Director of command from kiosk will be ignored while this state is true.
        /// After Toggled of the given parameter, must set this property to false.
        /// </summary>
        public bool IgnoreToggledEvent
        {
            get => _ignoreToggledEvent;
            set
            {
                // Assigning the same value is a no-op; the check has no other effect since no
                // event is raised on change.
                if (_ignoreToggledEvent != value)
                {
                    _ignoreToggledEvent = value;
                }
            }
        }

        #endregion

        #region Json

        /// <summary>
        /// A key counts as a toggle only when ValueOff has text; null or empty ValueOff makes it a
        /// one-shot action, and this derived flag is left out of JSON.
        /// </summary>
        [JsonIgnore] public bool IsToggle => !string.IsNullOrEmpty(ValueOff);

        /// <summary>
        /// Serializes every public property except those marked JsonIgnore, including the runtime
        /// flag IgnoreToggledEvent.
        /// </summary>
        public string ToJson() => JsonConvert.SerializeObject(this);

        /// <summary>
        /// Returns null for a null or whitespace-only string; properties missing from the JSON keep
        /// the constructor defaults, so absent CanEdit or IsVisible read as true.
        /// </summary>
        public static ShortcutKeysParameter FromJson(string json) => JsonConvert.DeserializeObject<ShortcutKeysParameter>(json);

        #endregion
    }
}
