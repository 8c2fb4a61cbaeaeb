// The example: does the host's part for one form of the library and no more. It makes the
// stand-in services of stubs/Services, its data under its own output folder, and opens the form
// its first argument names.
using System;
using System.IO;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Lornevia.CommonAndInterfaces.Interop.Parameter2;
using Lornevia.CommonAndInterfaces.Interop.SounderOperationManagement;
using Lornevia.CommonAndInterfaces.Interop.StateManager;
using Lornevia.CommonAndInterfaces.Interop.StatusMessageManagement;
using Lornevia.CommonAndInterfaces.Interop.TransceiverManagement;
using Lornevia.CommonAndInterfaces.ManagedInterfaces;
using Lornevia.FormsAndControls;
using Lornevia.FormsAndControls.CommonWpfForms;
using Lornevia.FormsAndControls.CommonWpfForms.SnapShotAdministrator;
using Lornevia.ScreenManagement.WindowManager.FormBase;
using Lornevia.Services;

namespace Lornevia.FormsExample
{
    public static class Program
    {
        /// <summary>
        /// The prefix the forms subscribe their parameters under.
        /// </summary>
        private const string Prefix = "local/";

        /// <summary>
        /// Opens the form named by the first argument: UserSettings (then Client, for a client
        /// station connected to a server), StatusMessages (then a StatusMessageType), Replay,
        /// Synchronization, TransceiverInstallation or SnapShots.
        /// </summary>
        [STAThread]
        public static int Main(string[] args)
        {
            // With no argument the user settings form opens. The names below are matched exactly,
            // so "replay" falls through to the usage message.
            string formName = args.Length > 0 ? args[0] : "UserSettings";
            // The data lies beside the executable, so the state files and screen copies written by
            // one run are found again by the next.
            string dataRoot = Path.Combine(AppContext.BaseDirectory, "ExampleData");
            HostServiceProvider host = new HostServiceProvider(AppContext.BaseDirectory, dataRoot);
            // The Client argument counts only after UserSettings. After StatusMessages the second
            // argument is read as a message type instead.
            bool client = formName == "UserSettings" && args.Length > 1 && args[1] == "Client";
            ParameterServer server = new ParameterServer();
            server.Site = host;
            // The parameters are defined before the managers below are made, so everything under
            // Prefix already exists when those managers are built with this server.
            DefineParameters(server, dataRoot, client);

            // Every service is registered before any form starts. The forms reach them through the
            // host, and all of them are made whichever form opens, so the state manager's
            // first-run files are written on every kind of run.
            host.AddService(typeof(IParameterServerDN), server);
            host.AddService(typeof(IStateFileManager2), CreateStateManager(server, dataRoot, client));
            host.AddService(typeof(IStatusMessageLogger), CreateLogger());
            host.AddService(typeof(ITransceiverManager), CreateTransceiverManager(server));
            // The prefix here matches the OperationControl parameters defined in DefineParameters.
            host.AddService(typeof(ISounderOperationControl), new SounderOperationControl(server, Prefix + "OperationControl/"));
            host.AddService(typeof(ILanguageManager), new LanguageManager());
            host.AddService(typeof(IOptionsManager), new OptionsManager("GPT_Control"));

            // Application.Run shows the window, blocks until it closes and returns the exit code
            // that Main passes on.
            Application application = new Application();

            switch (formName)
            {
                case "UserSettings":
                    return Run(application, new UserSettingsView(), host);
                case "StatusMessages":
                    // An unknown type name makes Enum.Parse throw before any window opens.
                    StatusMessageType type = args.Length > 1 ? Enum.Parse<StatusMessageType>(args[1]) : StatusMessageType.Warning;
                    return Run(application, new StatusMessageViewer(), host, type);
                case "Replay":
                    return Run(application, new ReplayDialog(), host);
                case "Synchronization":
                    return Run(application, new Synchronization(), host);
                case "TransceiverInstallation":
                    return Run(application, new TransceiverInstallation(), host);
                case "SnapShots":
                    // The panel lists the copies in the snapshot folder, so one is written first.
                    // DefineParameters has already created the folder, which GetFiles needs.
                    MakeScreenCopy(Path.Combine(dataRoot, "ScreenCopies"));
                    // The snapshot panel is not a FormBase2, so it is hosted in a plain Window and
                    // gets the host through AcquireServices, not through Start.
                    IComponentInfo panel = new SnapShotAdm();
                    Window window = new Window { Title = "Screen copies", Content = panel, Width = 800, Height = 600 };
                    panel.AcquireServices(host);
                    // The panel holds the services only while its window is open.
                    window.Closed += delegate { panel.ReleaseServices(); };
                    return application.Run(window);
            }

            // Reached only when no case matched. No window is shown, and 1 tells the caller that
            // the name was wrong.
            Console.Error.WriteLine("Unknown form '" + formName + "': UserSettings [Client], StatusMessages [type], Replay, Synchronization, TransceiverInstallation or SnapShots.");
            return 1;
        }

        /// <summary>
        /// Starts the form through the window manager, as the host does, and shows it.
        /// </summary>
        private static int Run(Application application, FormBase2 form, IServiceProvider host, params object[] parameters)
        {
            // Start gets the host, and the parameters come after it. That array is empty for every
            // form except StatusMessages, which gets its message type.
            form.ViewModel.Start(host, parameters);
            return application.Run(form);
        }

        /// <summary>
        /// The parameters that the forms subscribe; on a client, the server is connected.
        /// </summary>
        private static void DefineParameters(ParameterServer server, string dataRoot, bool client)
        {
            string screenCopies = Path.Combine(dataRoot, "ScreenCopies");
            // CreateDirectory does nothing when the folder already exists.
            Directory.CreateDirectory(screenCopies);

            server.Define(Prefix + "StateManager/LastActivatedStateNames", "");
            // Only the client run marks the server as connected.
            server.Define(Prefix + "StateManager/ServerConnected", client ? 1 : 0);
            server.Define(Prefix + "StatusMessageLogger/MuteAllMessageSound", 0);
            server.Define(Prefix + "StatusMessageLogger/NoMessageDialogPopup", 0);
            server.Define(Prefix + "OperationControl/MainOperation", "Normal");
            server.Define(Prefix + "OperationControl/FileLoop", 0);
            server.Define(Prefix + "OperationControl/ReplayFile", "");
            server.Define(Prefix + "AcousticDeviceSynchroniser/SyncDelay", 0);
            server.Define(Prefix + "AcousticDeviceSynchroniser/SyncPort", "None");
            server.Define(Prefix + "AcousticDeviceSynchroniser/SyncMode", 1);
            // The ports are one comma-separated string, ending in a comma like the address list
            // below.
            server.Define(Prefix + "SensorIOControl/HWPortManager/AvailablePorts", "Serial ttyS0,Serial ttyS1,Lan eth0,");
            server.Define(Prefix + "TransceiverMgr/ExternalTrig", 0);
            server.Define(Prefix + "TransceiverMgr/CommunicationMode", 0);
            server.Define(Prefix + "TransceiverMgr/LocalIP", "127.0.0.1");
            server.Define(Prefix + "TransceiverMgr/RemoteIP", "127.0.0.1");
            server.Define(Prefix + "TransceiverMgr/ReinitializeCommunication", 0);
            server.Define(Prefix + "RemoteCommandDispatcher/AvailableIPAddresses", "127.0.0.1,");
            // The same folder that MakeScreenCopy fills.
            server.Define(Prefix + "WindowManager/SnapShotFolder", screenCopies);
        }

        /// <summary>
        /// Puts a screen copy, a grey ramp with its thumbnail embedded, in the folder of screen
        /// copies when it has none: the panel lists each copy by its thumbnail.
        /// </summary>
        private static void MakeScreenCopy(string screenCopies)
        {
            // Any .jpg already in the folder counts, so a copy written by an earlier run, or
            // placed there by hand, stops a new one being made.
            if (Directory.GetFiles(screenCopies, "*.jpg").Length == 0)
            {
                // One byte per pixel, since the format is Gray8, so the stride given below is the
                // width, 320.
                byte[] pixels = new byte[320 * 240];

                for (int index = 0; index < pixels.Length; index++)
                {
                    // Column plus row, scaled so the far corner is white. Index 0 gives 0. The
                    // last index, 76799, is column 319, row 239, and (319 + 239) * 255 / 558 =
                    // 255.
                    pixels[index] = (byte)((index % 320 + index / 320) * 255 / 558);
                }

                BitmapSource source = BitmapSource.Create(320, 240, 96, 96, PixelFormats.Gray8, null, pixels, 320);
                // A quarter of each side, giving an 80 by 60 thumbnail.
                BitmapSource thumbnail = new TransformedBitmap(source, new ScaleTransform(0.25, 0.25));
                JpegBitmapEncoder encoder = new JpegBitmapEncoder();
                // This BitmapFrame.Create overload embeds the second bitmap as the frame's
                // thumbnail.
                encoder.Frames.Add(BitmapFrame.Create(source, thumbnail, null, null));

                // The using block closes the file once Save returns.
                using (FileStream file = File.Create(Path.Combine(screenCopies, "Example screen copy.jpg")))
                {
                    encoder.Save(file);
                }
            }
        }

        /// <summary>
        /// A state manager whose user and factory folders hold a setting each the first time; on a
        /// client, the server's states lie in a folder of their own.
        /// </summary>
        private static StateManager CreateStateManager(ParameterServer server, string dataRoot, bool client)
        {
            StateManager stateManager = new StateManager(server, Prefix, dataRoot, "Settings", "FactorySettings");

            if (client)
            {
                // Only a client gets a folder for the server's states.
                stateManager.ServerFolder = Path.Combine(dataRoot, "ServerSettings");
            }

            string factoryFolder = Path.Combine(dataRoot, "FactorySettings");

            // A missing factory folder marks the first run. It is created only after the user
            // setting is saved, so later runs skip this block.
            if (!Directory.Exists(factoryFolder))
            {
                stateManager.SaveCurrentStateAs("User 1.set", 1);
                Directory.CreateDirectory(factoryFolder);
                // The copy relies on SaveCurrentStateAs having written User 1.set into the
                // Settings folder under dataRoot. The destination cannot exist yet, because its
                // folder was just created.
                File.Copy(Path.Combine(dataRoot, "Settings", "User 1.set"), Path.Combine(factoryFolder, "Factory default.set"));
            }

            return stateManager;
        }

        /// <summary>
        /// A logger already holding five messages, one of them from a remote application, all
        /// stamped with the time the program starts. The list forms pick these up when they open.
        /// </summary>
        private static StatusMessageLogger CreateLogger()
        {
            StatusMessageLogger logger = new StatusMessageLogger();
            // StatusMessage takes the type as an int, hence the cast.
            logger.LogMessage(new StatusMessage((int)StatusMessageType.Error, "TransceiverMgr", "Transceiver not answering", DateTime.Now));
            logger.LogMessage(new StatusMessage((int)StatusMessageType.SystemAlarm, "SensorIOControl", "Serial port ttyS1 closed", DateTime.Now));
            logger.LogMessage(new StatusMessage((int)StatusMessageType.Warning, "StateManager", "Setting saved with default name", DateTime.Now));
            logger.LogMessage(new RemoteStatusMessage(new RemoteApplication("Remote sounder"), (int)StatusMessageType.Warning, "OperationControl", "Ping rate reduced", DateTime.Now));
            logger.LogMessage(new StatusMessage((int)StatusMessageType.Information, "OperationControl", "Replay started", DateTime.Now));
            return logger;
        }

        /// <summary>
        /// A transceiver manager that finds two transceivers, of one and of two channels.
        /// </summary>
        private static TransceiverManager CreateTransceiverManager(ParameterServer server)
        {
            TransceiverManager manager = new TransceiverManager(server, Prefix + "TransceiverMgr/", "2.1");
            // The name of each channel ends with its transceiver's ethernet address. The
            // two-channel transceiver adds a -1 and a -2 suffix to tell its channels apart.
            manager.AddTransceiver(new AvailableTransceiver("GPT", "1", "127.0.10.1", "00:00:5e:00:53:01", "1.0", "Scientific", "Available",
                new StandInChannel("GPT 38 kHz 00:00:5e:00:53:01", 38000, 1, "None", 2000, 0)));
            manager.AddTransceiver(new AvailableTransceiver("WBT", "2", "127.0.10.2", "00:00:5e:00:53:02", "2.0", "Scientific", "Available",
                new StandInChannel("WBT 120 kHz 00:00:5e:00:53:02-1", 120000, 1, "None", 250, 0),
                new StandInChannel("WBT 200 kHz 00:00:5e:00:53:02-2", 200000, 0, "None", 150, 0)));
            return manager;
        }
    }
}
