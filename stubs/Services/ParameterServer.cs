// Plain stand-in for the host's parameter server: values by path, as its creator defines them, and
// subscribers told of the current value and of each change. Through Site it also leads to the
// host's other services.
using System;
using System.Collections.Generic;
using Lornevia.CommonAndInterfaces.Interop.Parameter2;

namespace Lornevia.Services
{
    public class ParameterServer : IParameterServerDN, IServiceProvider
    {
        private Dictionary<string, object> values = new Dictionary<string, object>();
        private Dictionary<int, KeyValuePair<string, IParameterSubscriber2>> subscriptions = new Dictionary<int, KeyValuePair<string, IParameterSubscriber2>>();
        private int lastCookie;

        /// <summary>
        /// The host's service provider.
        /// </summary>
        public IServiceProvider Site { get; set; }

        /// <summary>
        /// The parameters and their values.
        /// </summary>
        public IReadOnlyDictionary<string, object> Values
        {
            get { return this.values; }
        }

        /// <summary>
        /// Makes a parameter with its first value; only defined parameters can be read or written.
        /// </summary>
        public void Define(string name, object value)
        {
            this.values[name] = value;
        }

        public void GetParameter_r(string parameterName, out object value, out int errorCode)
        {
            errorCode = this.values.TryGetValue(parameterName, out value) ? 0 : 1;
        }

        public void SetParameter_r(string parameterName, object value, out int errorCode)
        {
            errorCode = 1;

            if (this.values.ContainsKey(parameterName))
            {
                errorCode = 0;
                this.values[parameterName] = value;

                foreach (KeyValuePair<int, KeyValuePair<string, IParameterSubscriber2>> subscription in new List<KeyValuePair<int, KeyValuePair<string, IParameterSubscriber2>>>(this.subscriptions))
                {
                    if (subscription.Value.Key == parameterName)
                    {
                        subscription.Value.Value.NotifyValueChanged(subscription.Key, value, (ulong)DateTime.Now.ToFileTime(), null);
                    }
                }
            }
        }

        public void Subscribe_r(string parameterName, IParameterSubscriber2 subscriber, out int cookie, out int errorCode)
        {
            cookie = 0;
            errorCode = 1;

            if (this.values.ContainsKey(parameterName))
            {
                errorCode = 0;
                cookie = ++this.lastCookie;
                this.subscriptions[cookie] = new KeyValuePair<string, IParameterSubscriber2>(parameterName, subscriber);
                subscriber.NotifyValueChanged(cookie, this.values[parameterName], (ulong)DateTime.Now.ToFileTime(), null);
            }
        }

        public void Unsubscribe_r(int cookie, out int errorCode)
        {
            errorCode = this.subscriptions.Remove(cookie) ? 0 : 1;
        }

        public object GetService(Type serviceType)
        {
            return this.Site == null ? null : this.Site.GetService(serviceType);
        }
    }

    /// <summary>
    /// A component whose parameters live on the parameter server under its own path.
    /// </summary>
    public class ServerBackedComponent : IParameterProviderDN
    {
        public ServerBackedComponent(ParameterServer server, string path)
        {
            this.Server = server;
            this.Path = path;
        }

        protected ParameterServer Server { get; private set; }

        /// <summary>
        /// The path of its parameters, with the application prefix and a trailing '/'.
        /// </summary>
        protected string Path { get; private set; }

        public virtual void GetParameter_r(string parameterName, out object value, out int errorCode)
        {
            this.Server.GetParameter_r(this.Path + parameterName, out value, out errorCode);
        }

        public void SetParameter_r(string parameterName, object value, out int errorCode)
        {
            this.Server.SetParameter_r(this.Path + parameterName, value, out errorCode);
        }
    }
}
