using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using TWS_Database;

namespace V3
{
    /// <summary>
    /// Summary description for CDatabaseAppAnnouncement.
    /// </summary>
    public class CDatabaseAppAnnouncement : CDatabaseMain
    {
        #region Fields
        /// <summary>
        /// _waveGuid variable
        /// </summary>
        private string _waveGuid = default;

        /// <summary>
        /// _userGuid variable
        /// </summary>
        private string _userGuid = default;

        /// <summary>
        /// _appGuid variable
        /// </summary>
        private string _appGuid = default;

        /// <summary>
        /// _waveName variable
        /// </summary>
        private string _waveName = default;

        /// <summary>
        /// _wave variable
        /// </summary>
        private string _wave = default;

        /// <summary>
        /// _waveDir variable
        /// </summary>
        private string _waveDir = default;

        /// <summary>
        /// _waveURL variable
        /// </summary>
        private string _waveURL = default;

        /// <summary>
        /// _waveSize variable
        /// </summary>
        private long _waveSize = default;

        /// <summary>
        /// _duration variable
        /// </summary>
        private long _duration = default;

        /// <summary>
        /// _online variable
        /// </summary>
        private bool _online = default;
        #endregion

        /// <summary>
        /// WaveGuid property
        /// </summary>
        public virtual string WaveGuid
        {
            //V4Compliant
            set
            { _waveGuid = value; }
            // This is a plain stored value. All members are virtual, so derived or proxy types can
            // override them.
            get { return _waveGuid; }
        }

        /// <summary>
        /// UserGuid property
        /// </summary>
        public virtual string UserGuid
        {
            //V4Compliant
            set
            { _userGuid = value; }
            get { return _userGuid; }
        }

        /// <summary>
        /// AppGuid property
        /// </summary>
        public virtual string AppGuid
        {
            //V4Compliant
            set
            { _appGuid = value; }
            get { return _appGuid; }
        }

        /// <summary>
        /// WaveName property
        /// </summary>
        public virtual string WaveName
        {
            //V4Compliant
            set
            { _waveName = value; }
            get { return _waveName; }
        }

        /// <summary>
        /// Wave property
        /// </summary>
        public virtual string Wave
        {
            //V4Compliant
            set
            { _wave = value; }
            get { return _wave; }
        }

        /// <summary>
        /// WaveDir property
        /// </summary>
        public virtual string WaveDir
        {
            //V4Compliant
            set
            { _waveDir = value; }
            get { return _waveDir; }
        }

        /// <summary>
        /// WaveURL property
        /// </summary>
        public virtual string WaveURL
        {
            //V4Compliant
            set
            { _waveURL = value; }
            get { return _waveURL; }
        }

        /// <summary>
        /// WaveSize property
        /// </summary>
        public virtual long WaveSize
        {
            //V4Compliant
            set
            { _waveSize = value; }
            // This is a long with no range check, so negative values are kept as given.
            get { return _waveSize; }
        }

        /// <summary>
        /// Duration property
        /// </summary>
        public virtual long Duration
        {
            //V4Compliant
            set
            { _duration = value; }
            // Stored as a long, with no unit conversion done here.
            get { return _duration; }
        }

        /// <summary>
        /// Online property
        /// </summary>
        public virtual bool Online
        {
            //V4Compliant
            set
            { _online = value; }
            // Defaults to false until it is set.
            get { return _online; }
        }
    }
}
