// Small working replacement for the EasyStorage save library, with only the members the game
// calls: each container is a folder under the user's data folder (XDG_DATA_HOME or
// ~/.local/share here), and each file is written and read there for real.
using System;
using System.IO;
using Microsoft.Xna.Framework;

namespace EasyStorage
{
    public enum Language { English }

    public enum SaveDeviceEventResponse { Nothing, Force }

    public class SaveDeviceEventArgs : EventArgs
    {
        public SaveDeviceEventResponse Response;
    }

    public class FileActionCompletedEventArgs : EventArgs { }

    public delegate void SaveCompletedEventHandler(object sender, FileActionCompletedEventArgs args);

    public static class EasyStorageSettings
    {
        public static Language[] SupportedLanguages;

        public static void SetSupportedLanguages(params Language[] languages)
        {
            SupportedLanguages = languages;
        }
    }

    public interface IAsyncSaveDevice
    {
        bool IsReady { get; }
        event SaveCompletedEventHandler SaveCompleted;
        void SaveAsync(string containerName, string fileName, Action<Stream> saveAction);
        bool FileExists(string containerName, string fileName);
        void Load(string containerName, string fileName, Action<Stream> loadAction);
    }

    /// <summary>
    /// The device is the data folder. A prompt that cannot create it raises DeviceSelectorCanceled,
    /// and a folder that disappears raises DeviceDisconnected; a Force response prompts again on
    /// the next update. The save runs at once, so the file is there when SaveAsync returns.
    /// </summary>
    public class SharedSaveDevice : IGameComponent, IUpdateable, IAsyncSaveDevice
    {
        private readonly string root = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.DoNotVerify);
        private bool promptPending;

        public bool IsReady { get; private set; }
        public event EventHandler<SaveDeviceEventArgs> DeviceSelectorCanceled;
        public event EventHandler<SaveDeviceEventArgs> DeviceDisconnected;
        public event SaveCompletedEventHandler SaveCompleted;

        public bool Enabled { get { return true; } }
        public int UpdateOrder { get { return 0; } }
        public event EventHandler<EventArgs> EnabledChanged { add { } remove { } }
        public event EventHandler<EventArgs> UpdateOrderChanged { add { } remove { } }

        public void Initialize() { }

        public void PromptForDevice()
        {
            promptPending = false;
            try
            {
                Directory.CreateDirectory(root);
                IsReady = true;
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
            {
                SaveDeviceEventArgs args = new SaveDeviceEventArgs();
                if (DeviceSelectorCanceled != null) DeviceSelectorCanceled(this, args);
                promptPending = args.Response == SaveDeviceEventResponse.Force;
            }
        }

        public void Update(GameTime gameTime)
        {
            if (IsReady && !Directory.Exists(root))
            {
                IsReady = false;
                SaveDeviceEventArgs args = new SaveDeviceEventArgs();
                if (DeviceDisconnected != null) DeviceDisconnected(this, args);
                promptPending = args.Response == SaveDeviceEventResponse.Force;
            }
            if (promptPending) PromptForDevice();
        }

        public void SaveAsync(string containerName, string fileName, Action<Stream> saveAction)
        {
            Directory.CreateDirectory(Path.Combine(root, containerName));
            using (Stream stream = File.Create(Path.Combine(root, containerName, fileName)))
                saveAction(stream);
            if (SaveCompleted != null) SaveCompleted(this, new FileActionCompletedEventArgs());
        }

        public bool FileExists(string containerName, string fileName)
        {
            return File.Exists(Path.Combine(root, containerName, fileName));
        }

        public void Load(string containerName, string fileName, Action<Stream> loadAction)
        {
            using (Stream stream = File.OpenRead(Path.Combine(root, containerName, fileName)))
                loadAction(stream);
        }
    }
}
