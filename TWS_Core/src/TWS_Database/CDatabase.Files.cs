using System.IO;
using System.Threading.Tasks;
using TWS_Context;

namespace TWS_Database
{
    /// <summary>
    /// The file store: files kept under the data path (DataPath/files), each by its name, as
    /// Controllers.User.GetFile reads them.
    /// </summary>
    public partial class CDatabase
    {
        public static string FilesPath => Path.Combine(CContext.DataPath, "files");

        /// <summary>
        /// Stores the stream as the file of that name (replacing one of the same name).
        /// </summary>
        public async Task SaveFile(Stream stream, string name)
        {
            Directory.CreateDirectory(FilesPath);
            using (var file = File.Create(Path.Combine(FilesPath, Path.GetFileName(name))))
                await stream.CopyToAsync(file);
        }

        /// <summary>
        /// Stores a file of this machine under its name.
        /// </summary>
        public void AddFile(string fileName)
        {
            using (var stream = File.OpenRead(fileName))
                SaveFile(stream, fileName).Wait();
        }
    }
}
