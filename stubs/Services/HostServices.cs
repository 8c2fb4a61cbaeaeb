// Plain stand-ins for the host's service provider (with its installation info), its language
// manager, its options manager and its sounder operation control.
using System;
using System.Collections.Generic;
using Lornevia.CommonAndInterfaces.Interop.ComponentManagement;
using Lornevia.CommonAndInterfaces.Interop.SounderOperationManagement;
using Lornevia.CommonAndInterfaces.ManagedInterfaces;

namespace Lornevia.Services
{
    /// <summary>
    /// The host's services by type, and the folders it is installed in and keeps its data in.
    /// </summary>
    public class HostServiceProvider : IServiceProvider, IInstallationInfo2
    {
        private Dictionary<Type, object> services = new Dictionary<Type, object>();

        public HostServiceProvider(string installationRootCatalog, string applicationDataRootCatalog)
        {
            this.InstallationRootCatalog = installationRootCatalog;
            this.ApplicationDataRootCatalog = applicationDataRootCatalog;
        }

        public string ApplicationDataRootCatalog { get; private set; }
        public string InstallationRootCatalog { get; private set; }

        public void AddService(Type serviceType, object service)
        {
            this.services[serviceType] = service;
        }

        public object GetService(Type serviceType)
        {
            object service;
            this.services.TryGetValue(serviceType, out service);
            return service;
        }
    }

    /// <summary>
    /// Gives each key as its own text: there are no translation tables here, and the language
    /// never changes.
    /// </summary>
    public class LanguageManager : ILanguageManager
    {
        public string GetString(string section, string key)
        {
            return key;
        }

        /// <summary>
        /// Keeps nothing: with one language, no user is ever told of a change.
        /// </summary>
        public void Advice(ILanguageUser user)
        {
        }
    }

    /// <summary>
    /// The options that its creator turns on.
    /// </summary>
    public class OptionsManager : IOptionsManager
    {
        private HashSet<string> options;

        public OptionsManager(params string[] options)
        {
            this.options = new HashSet<string>(options);
        }

        public bool RequestOptionState(string optionName)
        {
            return this.options.Contains(optionName);
        }
    }

    /// <summary>
    /// The sounder's operation control; "MainOperation" lives on the parameter server.
    /// </summary>
    public class SounderOperationControl : ServerBackedComponent, ISounderOperationControl
    {
        public SounderOperationControl(ParameterServer server, string path)
            : base(server, path)
        {
        }
    }
}
