// Plain stand-in for the host's state manager: a state (setting) is a file holding the parameter
// server's values, in a user folder and a factory folder under the host's data root; on a client,
// the server's states lie in a server folder.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Lornevia.CommonAndInterfaces.Interop.Parameter;
using Lornevia.CommonAndInterfaces.Interop.StateManager;

namespace Lornevia.Services
{
    public class StateManager : IStateFileManager2, IStateManagerAcc, IParameterProvider
    {
        private const string Extension = ".set";
        private ParameterServer server;
        private string applicationPrefix;
        private string settingFileDir;
        private string factoryFileDir;
        private string userFolder;
        private string factoryFolder;
        private string lastActivatedState = "";
        private string lastActivatedServerState = "";

        /// <param name="server">The parameter server whose values make the state</param>
        /// <param name="applicationPrefix">The prefix of the parameters, with its trailing '/'</param>
        /// <param name="dataRoot">The host's data root</param>
        /// <param name="settingFileDir">The user folder, relative to the data root</param>
        /// <param name="factoryFileDir">The factory folder, relative to the data root</param>
        public StateManager(ParameterServer server, string applicationPrefix, string dataRoot, string settingFileDir, string factoryFileDir)
        {
            this.server = server;
            this.applicationPrefix = applicationPrefix;
            this.settingFileDir = settingFileDir;
            this.factoryFileDir = factoryFileDir;
            this.userFolder = Path.Combine(dataRoot, settingFileDir);
            this.factoryFolder = Path.Combine(dataRoot, factoryFileDir);
        }

        /// <summary>
        /// The server's folder of states; set on a client connected to a server.
        /// </summary>
        public string ServerFolder { get; set; }

        private bool Client
        {
            get { return this.ServerFolder != null; }
        }

        #region IParameterProvider Members

        public object GetParameter(string parameterName)
        {
            switch (parameterName)
            {
                case "SettingFileExt": return Extension;
                case "SettingFileDir": return this.settingFileDir;
                case "FactoryFileDir": return this.factoryFileDir;
                case "Client": return this.Client;
            }

            return null;
        }

        #endregion

        #region IStateFileManager2 Members

        public void EnumListOfUserStates(ref object enumerator)
        {
            enumerator = StateFiles(this.userFolder);
        }

        public void EnumListOfDefaultStates(ref object enumerator)
        {
            enumerator = StateFiles(this.factoryFolder);
        }

        public void SaveCurrentStateAs(string stateName, int flags)
        {
            this.Save(Path.Combine(this.userFolder, stateName));
        }

        public void SaveCurrentServerStateAs(string stateName, int flags)
        {
            this.Save(Path.Combine(this.ServerFolder, stateName));
        }

        /// <summary>
        /// Loads the values of a user or factory state into the parameter server.
        /// </summary>
        public void ActivateState(string stateName, bool silent, object parameter, bool restart)
        {
            string path = Path.Combine(this.userFolder, stateName);

            if (!File.Exists(path))
            {
                path = Path.Combine(this.factoryFolder, stateName);
            }

            foreach (string line in File.ReadAllLines(path))
            {
                int errorCode;
                string[] parts = line.Split('\t');
                object value = Convert.ChangeType(parts[2], (TypeCode)Enum.Parse(typeof(TypeCode), parts[1]), CultureInfo.InvariantCulture);
                this.server.SetParameter_r(parts[0], value, out errorCode);
            }

            this.lastActivatedState = stateName;
            this.PublishLastActivated();
        }

        /// <summary>
        /// Activates a state of the server's folder; a non-zero return code when it has none.
        /// </summary>
        public void ActivateServerState(string stateName, bool silent, object parameter, bool restart, ref int returnCode)
        {
            returnCode = File.Exists(Path.Combine(this.ServerFolder, stateName)) ? 0 : 1;

            if (returnCode == 0)
            {
                this.lastActivatedServerState = stateName;
                this.PublishLastActivated();
            }
        }

        #endregion

        #region IStateManagerAcc Members

        /// <summary>
        /// On a client, "server;client".
        /// </summary>
        public void GetNameOfLastActivatedState(out string stateName)
        {
            stateName = this.Client ? this.lastActivatedServerState + ";" + this.lastActivatedState : this.lastActivatedState;
        }

        #endregion

        private static List<string> StateFiles(string folder)
        {
            List<string> names = new List<string>();

            if (Directory.Exists(folder))
            {
                foreach (string file in Directory.GetFiles(folder, "*" + Extension))
                {
                    names.Add(Path.GetFileName(file));
                }
            }

            return names;
        }

        /// <summary>
        /// Writes the parameter server's values, but for the state manager's own, one a line:
        /// name, type and value, separated by tabs.
        /// </summary>
        private void Save(string path)
        {
            List<string> lines = new List<string>();

            foreach (KeyValuePair<string, object> parameter in this.server.Values)
            {
                IConvertible value = parameter.Value as IConvertible;

                if (value != null && !parameter.Key.StartsWith(this.applicationPrefix + "StateManager/"))
                {
                    lines.Add(parameter.Key + "\t" + value.GetTypeCode() + "\t" + value.ToString(CultureInfo.InvariantCulture));
                }
            }

            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllLines(path, lines);
        }

        private void PublishLastActivated()
        {
            int errorCode;
            string names;
            this.GetNameOfLastActivatedState(out names);
            this.server.SetParameter_r(this.applicationPrefix + "StateManager/LastActivatedStateNames", names, out errorCode);
        }
    }
}
