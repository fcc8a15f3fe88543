/*
 * Keeps the client's language: the cultures it offers, the one chosen and the lookup of texts by
 * key. ChangeCulture switches the culture for the calling thread and for threads started later.
 * Language exposes each screen text as a property that asks GetString for its own name on every
 * read, so a text read after a change follows the new culture.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;

namespace TWS_Localizing
{
    /// <summary>
    /// A language the client offers.
    /// </summary>
    public class Culture
    {
        public string CultureId { get; set; }
        public string CultureName { get; set; }
    }

    /// <summary>
    /// The client's texts in the current language. The translation tables are not in this repository:
    /// each text is its key.
    /// </summary>
    public static class LangHelper
    {
        /// <summary>
        /// Starts as the UI culture of the thread that first touches LangHelper, and changes only
        /// through ChangeCulture.
        /// </summary>
        public static CultureInfo CurrentCulture { get; private set; } = CultureInfo.CurrentUICulture;

        /// <summary>
        /// English and French (the languages of the client's texts), and the culture it started in.
        /// </summary>
        public static List<Culture> AllCultures
        {
            get
            {
                // Reads the calling thread's UI culture on each get, so after ChangeCulture on
                // that thread it is the chosen one. The invariant culture, whose name is empty, is
                // dropped, and Distinct removes a repeat: on an fr-FR thread the list is en-US,
                // fr-FR, and on a de-DE thread it has three entries.
                var ids = new[] { "en-US", "fr-FR", CultureInfo.CurrentUICulture.Name }.Where(id => id != "").Distinct();
                // A new list is built on every read; NativeName is each culture's name in its own
                // language.
                return ids.Select(id => new Culture { CultureId = id, CultureName = new CultureInfo(id).NativeName }).ToList();
            }
        }

        public static string GetString(string key) => key;

        public static void ChangeCulture(string cultureId, string region)
        {
            // An unknown cultureId throws here, before either culture below is set, so a failed
            // change leaves the old one in place.
            CurrentCulture = new CultureInfo(cultureId);
            Thread.CurrentThread.CurrentUICulture = CurrentCulture;
            CultureInfo.DefaultThreadCurrentUICulture = CurrentCulture;
        }
    }
}

namespace TWS_Localizing.Languages
{
    /// <summary>
    /// The texts the client's screens name, in the current language.
    /// </summary>
    public static class Language
    {
        /// <summary>
        /// nameof keeps each key equal to its property name, so with GetString returning the key,
        /// ActiveProfile reads as "ActiveProfile".
        /// </summary>
        public static string ActiveProfile => LangHelper.GetString(nameof(ActiveProfile));
        public static string AreYouSureClose => LangHelper.GetString(nameof(AreYouSureClose));
        public static string CannotChangeProfileDuringCommunication => LangHelper.GetString(nameof(CannotChangeProfileDuringCommunication));
        public static string ChooseProfile => LangHelper.GetString(nameof(ChooseProfile));
        public static string Closing => LangHelper.GetString(nameof(Closing));
        public static string CTIService => LangHelper.GetString(nameof(CTIService));
        public static string EventService => LangHelper.GetString(nameof(EventService));
        public static string Lists => LangHelper.GetString(nameof(Lists));
        public static string MyCurrentDevice => LangHelper.GetString(nameof(MyCurrentDevice));
        public static string MyIp => LangHelper.GetString(nameof(MyIp));
        public static string None => LangHelper.GetString(nameof(None));
        public static string ProxySip => LangHelper.GetString(nameof(ProxySip));
        public static string ServerName => LangHelper.GetString(nameof(ServerName));
        public static string SupervisedNumber => LangHelper.GetString(nameof(SupervisedNumber));
        public static string Username => LangHelper.GetString(nameof(Username));
        public static string Disconnected => LangHelper.GetString(nameof(Disconnected));
        public static string SoftphoneInitFailure => LangHelper.GetString(nameof(SoftphoneInitFailure));
        public static string SoftphoneSetUserFailure => LangHelper.GetString(nameof(SoftphoneSetUserFailure));
        public static string SoftphoneRegisterServerFailure => LangHelper.GetString(nameof(SoftphoneRegisterServerFailure));
        public static string SoftphoneRegistered => LangHelper.GetString(nameof(SoftphoneRegistered));
    }
}
