using System;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Ioc;
using Telvirex.TWS.GenericClass;
using TWS_Logger;
using TWS_Models;
using TWS_Models.Interfaces;
using TWS_WebManager;

namespace DaldaLia.ViewModels.Main
{
    /// <summary>
    /// The user's shortcut keys: shown in their own window when the ShortcutKeysExternal parameter is
    /// set. OnClose tells whoever registered keys (Closed) that the client closes.
    /// </summary>
    public class CShortcutKeys
    {
        public event EventHandler Closed;

        public bool IsExternal => CParameters.Instance.ShortcutKeysExternal.TypedValue;

        public void OnClose() => Closed?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// Downloads of the user's sounds into the Downloads folder.
    /// </summary>
    public class CSound
    {
        public async Task DownloadMedia(string guid)
        {
            var result = await CWebServicesManager.Instance.Audio.SELDAREX_GetMediaContentAsync(guid);
            if (!result.Ok)
            {
                CLogger.Warn("Download of media {0}: {1}", guid, result.ErrorMessage);
                return;
            }
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "Downloads");
            Directory.CreateDirectory(folder);
            File.WriteAllBytes(Path.Combine(folder, guid), result.Result);
        }
    }

    /// <summary>
    /// The call actions of the client's screens. Command_ActionCall sends a call (a connection, or a call
    /// waiting in a queue) to a number through the softphone.
    /// </summary>
    public class CActions
    {
        public static CActions Instance { get; } = new CActions();

        RelayCommand<Tuple<object, string>> _command_ActionCall;
        public ICommand Command_ActionCall => _command_ActionCall ?? (_command_ActionCall = new RelayCommand<Tuple<object, string>>(onActionCall));

        void onActionCall(Tuple<object, string> call)
        {
            if (!SimpleIoc.Default.IsRegistered<ISoftphone>())
            {
                CLogger.Warn("No softphone to send the call to {0}", call.Item2);
                return;
            }
            ISoftphone softphone = SimpleIoc.Default.GetInstance<ISoftphone>();
            if (call.Item1 is CGenericQueueConnection queued)
                softphone.DivertCallFromQueue(queued.m_deviceNumber, call.Item2, queued);
            else if (call.Item1 is CGenericConnection connection)
                softphone.DivertCall(connection.m_connectionId, connection.m_deviceNumber, call.Item2);
        }
    }

    public static class CActionsExtensions
    {
        /// <summary>
        /// A call dropped on a number: the command is run with the call and that number.
        /// </summary>
        public static void DropActionCall(this CGenericConnection connection, ICommand command, string number)
        {
            command.Execute(Tuple.Create<object, string>(connection, number));
        }

        public static void DropActionCall(this CGenericQueueConnection connection, ICommand command, string number)
        {
            command.Execute(Tuple.Create<object, string>(connection, number));
        }
    }
}
