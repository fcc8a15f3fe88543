using System.Collections.Generic;
using TWS_Models.Enums;

namespace TWS_Models
{
    /// <summary>
    /// A sound of the user's audio library; MediaReferenceGuid is set on the copy that is the online
    /// voicemail greeting and names the file it was made from.
    /// </summary>
    public class CMediaFile
    {
        public string Guid { get; set; }
        public string Name { get; set; }
        public string URL { get; set; }
        public long Duration { get; set; }
        public string ApplicationGuid { get; set; }
        public string MediaReferenceGuid { get; set; }
        public bool IsOnline { get; set; }
        public EMediaSELDAREXType MediaType { get; set; }

        public EMediaSELDAREXType GetMediaType() => MediaType;
    }

    /// <summary>
    /// Orders an announcement list: the "None" entry (no guid) first, then by name.
    /// </summary>
    public class CompareSoundsList : IComparer<CMediaFile>
    {
        public int Compare(CMediaFile x, CMediaFile y)
        {
            if ((x?.Guid == null) != (y?.Guid == null))
                return x?.Guid == null ? -1 : 1;
            return string.Compare(x?.Name, y?.Name, System.StringComparison.OrdinalIgnoreCase);
        }
    }
}

namespace TWS_Models.Enums
{
    public enum EMediaSELDAREXType { AUDIO, WELCOM_ANNOUNCEMENT }
}
