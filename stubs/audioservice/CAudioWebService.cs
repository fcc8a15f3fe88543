// Stand-in for the product's audio service (the user's sounds and voicemail greetings), another server that
// is not in this repository and cannot be had here. Compiled into TWS_Client: every call answers that the
// audio service is out of reach, as a failed CResult.
using System.Collections.Generic;
using System.Threading.Tasks;
using TWS_Database;
using TWS_Models;

namespace TWS_WebManager
{
    public class CAudioWebService
    {
        const string OUT_OF_REACH = "Audio service out of reach";

        static Task<T> outOfReach<T>() where T : CResult, new() => Task.FromResult(new T { ErrorMessage = OUT_OF_REACH });

        public Task<CResult<List<CMediaFile>>> SELDAREX_GetUserMediaInfoByAppAsync(string applicationShortName, string guidToken) => outOfReach<CResult<List<CMediaFile>>>();

        public Task<CResult<CMediaFile>> SELDAREX_MailGetOnlineAnnouncementByUserAsync(string guidToken) => outOfReach<CResult<CMediaFile>>();

        public Task<CResult<CMediaFile>> SELDAREX_MailSetOnlineAnnouncementByGuidAsync(string guidToken, string mediaGuid) => outOfReach<CResult<CMediaFile>>();

        public Task<CResult<CMediaFile>> SELDAREX_SaveAnnouncementAsync(string guidToken, string domainGuid, CMediaFile media, byte[] content) => outOfReach<CResult<CMediaFile>>();

        public Task<CResult<byte[]>> SELDAREX_GetMediaContentAsync(string mediaGuid) => outOfReach<CResult<byte[]>>();

        public Task<CResult> SELDAREX_DeleteMediaFileAsync(CMediaFile media) => outOfReach<CResult>();
    }
}
