// Stand-in for the host's common library: the parameter proxies through which a form reads and
// edits parameters of the parameter server, and the set that subscribes and commits them together.
using System;
using System.Collections.Generic;
using System.Globalization;
using Lornevia.CommonAndInterfaces.Interop.Parameter2;

namespace Lornevia.CommonAndInterfaces.Utility.Parameter.User
{
    /// <summary>
    /// One parameter of the server as a form sees it: the server's value, and a pending edit until
    /// it is accepted or rejected.
    /// </summary>
    public abstract class ParameterProxy : IParameterSubscriber2
    {
        public enum ChangeType
        {
            /// <summary>An edit made through this proxy.</summary>
            Edit,
            /// <summary>The server's value, told once when the proxy subscribes.</summary>
            Subscribed,
            /// <summary>A change of the server's value made by others.</summary>
            EXTERNAL,
            /// <summary>The server refused a write.</summary>
            ParameterUpdateFalied
        }

        public class ValueChangeEventArgs : EventArgs
        {
            public ChangeType changeType;
            public object parameterValue;

            public ValueChangeEventArgs(ChangeType changeType, object parameterValue)
            {
                this.changeType = changeType;
                this.parameterValue = parameterValue;
            }
        }

        public delegate void ValueChangeEventHandler(object sender, ValueChangeEventArgs args);

        public event ValueChangeEventHandler ValueChangeEvent;

        private string name;
        private string fullName;
        private IParameterServerDN server;
        private int cookie;
        private bool subscribed;
        private object serverValue;
        private object pendingValue;
        private bool pending;

        /// <summary>
        /// True while this proxy writes, so that the server's notice of its own write is not
        /// taken for a change made by others.
        /// </summary>
        private bool writing;

        /// <summary>
        /// Names the parameter, below the prefix that the set subscribes it under.
        /// </summary>
        public ParameterProxy Initialize(string name)
        {
            this.name = name;
            return this;
        }

        /// <summary>
        /// The pending value, else the server's.
        /// </summary>
        protected object Value
        {
            get { return this.pending ? this.pendingValue : this.serverValue; }
        }

        /// <summary>
        /// Commits the pending edit to the server.
        /// </summary>
        public void AcceptChanges()
        {
            if (this.pending)
            {
                this.Write(this.pendingValue);
            }
        }

        /// <summary>
        /// Drops the pending edit.
        /// </summary>
        public void RejectChanges()
        {
            this.pending = false;
        }

        internal void Subscribe(IParameterServerDN server, string prefix)
        {
            int errorCode;
            this.server = server;
            this.fullName = string.IsNullOrEmpty(prefix) ? this.name : prefix + "/" + this.name;
            this.subscribed = false;
            server.Subscribe_r(this.fullName, this, out this.cookie, out errorCode);
        }

        internal void Unsubscribe()
        {
            int errorCode;

            if (this.cookie != 0)
            {
                this.server.Unsubscribe_r(this.cookie, out errorCode);
                this.cookie = 0;
            }
        }

        /// <summary>
        /// Makes the value a pending edit, told as an Edit when it differs from the current one.
        /// </summary>
        protected void Edit(object value)
        {
            if (!object.Equals(value, this.Value))
            {
                this.pendingValue = value;
                this.pending = true;
                this.Raise(ChangeType.Edit, value);
            }
        }

        /// <summary>
        /// Writes the value to the server at once, dropping a pending edit.
        /// </summary>
        protected void Write(object value)
        {
            int errorCode = 1;
            this.pending = false;
            this.writing = true;

            try
            {
                if (this.server != null)
                {
                    this.server.SetParameter_r(this.fullName, value, out errorCode);
                }
            }
            finally
            {
                this.writing = false;
            }

            if (errorCode == 0)
            {
                this.serverValue = value;
            }
            else
            {
                this.Raise(ChangeType.ParameterUpdateFalied, value);
            }
        }

        /// <summary>
        /// The server's value as the proxy's type.
        /// </summary>
        protected abstract object ConvertValue(object value);

        private void Raise(ChangeType changeType, object value)
        {
            ValueChangeEventHandler handler = this.ValueChangeEvent;

            if (handler != null)
            {
                handler(this, new ValueChangeEventArgs(changeType, value));
            }
        }

        #region IParameterSubscriber2 Members

        public void NotifyAttributeChanged(int lCookie, string bstrAttribName, object vAttribValue, object pIUnkParam)
        {
        }

        public void NotifyValueChanged(int lCookie, object vPar, ulong dwlTime, object pIUnkParam)
        {
            if (!this.writing)
            {
                this.serverValue = this.ConvertValue(vPar);
                this.Raise(this.subscribed ? ChangeType.EXTERNAL : ChangeType.Subscribed, this.serverValue);
                this.subscribed = true;
            }
        }

        #endregion
    }

    /// <summary>
    /// A parameter proxy of one value type.
    /// </summary>
    public class ParameterProxy<T> : ParameterProxy
    {
        public T GetValue()
        {
            return (T)(this.Value ?? default(T));
        }

        /// <summary>
        /// A pending edit, written by AcceptChanges.
        /// </summary>
        public void SetValue(T value)
        {
            this.Edit(value);
        }

        /// <summary>
        /// Written to the server at once.
        /// </summary>
        public void Set(T value)
        {
            this.Write(value);
        }

        protected override object ConvertValue(object value)
        {
            return value == null ? null : Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
        }
    }

    public class IntParameterProxy : ParameterProxy<int>
    {
    }

    public class StringParameterProxy : ParameterProxy<string>
    {
    }

    /// <summary>
    /// A string parameter bound to a WPF view; the stand-in tells of changes on the caller's
    /// thread, as the plain proxy does.
    /// </summary>
    public class WpfStringParameter : StringParameterProxy
    {
    }

    /// <summary>
    /// The parameters of one form, subscribed and committed together.
    /// </summary>
    public class ParameterSet
    {
        private IParameterServerDN server;
        private List<ParameterProxy> proxies = new List<ParameterProxy>();

        public ParameterSet(IParameterServerDN server)
        {
            this.server = server;
        }

        public void Add(ParameterProxy proxy)
        {
            this.proxies.Add(proxy);
        }

        /// <summary>
        /// Subscribes each proxy under the prefix; the server then tells each its value.
        /// </summary>
        public void Subscribe(string prefix)
        {
            foreach (ParameterProxy proxy in this.proxies)
            {
                proxy.Subscribe(this.server, prefix);
            }
        }

        public void Unsubscribe()
        {
            foreach (ParameterProxy proxy in this.proxies)
            {
                proxy.Unsubscribe();
            }
        }

        /// <summary>
        /// Commits the pending edits, in the order the proxies were added.
        /// </summary>
        public void AcceptChanges()
        {
            foreach (ParameterProxy proxy in this.proxies)
            {
                proxy.AcceptChanges();
            }
        }
    }
}
