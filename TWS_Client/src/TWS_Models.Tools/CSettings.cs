using System;
using System.IO;
using System.Threading.Tasks;
using Newtonsoft.Json;
using TWS_Localizing;

namespace TWS_Models.Tools
{
    /// <summary>
    /// The client's settings on this computer, kept as JSON in the user's application data folder.
    /// </summary>
    public class CSettings
    {
        static readonly string FilePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "TWS", "settings.json");
        static readonly Lazy<CSettings> _instance = new Lazy<CSettings>(load);

        public static CSettings Instance => _instance.Value;

        public Culture Culture { get; set; }

        static CSettings load()
        {
            if (File.Exists(FilePath))
                return JsonConvert.DeserializeObject<CSettings>(File.ReadAllText(FilePath)) ?? new CSettings();
            return new CSettings();
        }

        public void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(this, Formatting.Indented));
        }
    }

    public static class AsyncHelpers
    {
        /// <summary>
        /// Waits for the task on a pool thread, so a caller on the UI thread does not deadlock on it.
        /// </summary>
        public static T RunSync<T>(Func<Task<T>> task)
        {
            return Task.Run(task).GetAwaiter().GetResult();
        }
    }
}
