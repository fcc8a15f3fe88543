using System.Collections.Generic;
using Newtonsoft.Json;
using TWS_Constants;

namespace TWS_Models
{
    /// <summary>
    /// A "tws5" alerter, written as JSON in the user's alerter setting: tiles of information and
    /// links, laid out on Column columns.
    /// </summary>
    public class CAlerter
    {
        public bool? SmartDisposition { get; set; }
        public int? Column { get; set; }
        public List<CAlerterContent> CustomInfos { get; set; } = new List<CAlerterContent>();
        public List<CAlerterContent> LinkInfos { get; set; } = new List<CAlerterContent>();
    }

    /// <summary>
    /// One tile: a title, the text shown and the action (url, program, Outlook card) its link runs;
    /// Directory limits it to contacts of those directories.
    /// </summary>
    public class CAlerterContent
    {
        public string Title { get; set; }
        public string Display { get; set; }
        public string Action { get; set; }
        public string Directory { get; set; }
        public EAlerterContentType InfoType { get; set; }
        public bool? AcceptReturn { get; set; }
        public bool IsEmptyIsNoMatch { get; set; }

        [JsonIgnore]
        public bool IsAcceptReturn => AcceptReturn == true;

        [JsonIgnore]
        public bool BeRemoved { get; set; }
    }
}
