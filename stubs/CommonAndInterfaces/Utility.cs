// Stand-in for the host's common library: its utilities (enumerators, service lookup, processes,
// the program's folder) and its message log.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

namespace Lornevia.CommonAndInterfaces.Utility
{
    /// <summary>
    /// Enumerates the strings that a server handed out as an enumerator object.
    /// </summary>
    public class ComEnumString : IEnumerable<string>
    {
        private IEnumerable<string> strings;

        public ComEnumString(object enumerator)
        {
            this.strings = enumerator as IEnumerable<string>;
        }

        /// <summary>
        /// True when the server handed out an enumerator of strings.
        /// </summary>
        public bool IsOK()
        {
            return this.strings != null;
        }

        public IEnumerator<string> GetEnumerator()
        {
            return (this.strings ?? new string[0]).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
    }

    /// <summary>
    /// Enumerates the objects that a server handed out as an enumerator object.
    /// </summary>
    public class ComEnumUnknown : IEnumerable
    {
        private IEnumerable objects;

        public ComEnumUnknown(object enumerator)
        {
            this.objects = enumerator as IEnumerable ?? new object[0];
        }

        public IEnumerator GetEnumerator()
        {
            return this.objects.GetEnumerator();
        }
    }

    /// <summary>
    /// Finds a service through an object that is the service or provides it.
    /// </summary>
    public static class ServiceLocator
    {
        public static T LocateService<T>(object provider) where T : class
        {
            T service = provider as T;
            IServiceProvider serviceProvider = provider as IServiceProvider;

            if (service == null && serviceProvider != null)
            {
                service = serviceProvider.GetService(typeof(T)) as T;
            }

            return service;
        }
    }

    /// <summary>
    /// Starts other programs.
    /// </summary>
    public static class ProcessUtilities
    {
        public static bool RunApplication(string path, string arguments, ProcessWindowStyle windowStyle, bool useShellExecute)
        {
            ProcessStartInfo startInfo = new ProcessStartInfo(path, arguments);
            startInfo.WindowStyle = windowStyle;
            startInfo.UseShellExecute = useShellExecute;

            return Process.Start(startInfo) != null;
        }

        /// <summary>
        /// The Windows folder, with its trailing separator.
        /// </summary>
        public static string WindowsPath()
        {
            return Environment.GetFolderPath(Environment.SpecialFolder.Windows) + Path.DirectorySeparatorChar;
        }
    }

    /// <summary>
    /// Facts about the running program.
    /// </summary>
    public static class ApplicationProperties
    {
        /// <summary>
        /// The folder of the program, without a trailing separator.
        /// </summary>
        public static string ApplicationRootPath
        {
            get { return AppContext.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar); }
        }
    }
}

namespace Lornevia.CommonAndInterfaces.Utility.Logging
{
    public enum MessageType
    {
        DEBUG,
        WARNING,
        ERROR
    }

    /// <summary>
    /// The program's message log; here each entry goes to the trace listeners.
    /// </summary>
    public static class MsgLog
    {
        public static void LogDebugMessage(string text)
        {
            Write(MessageType.DEBUG, text);
        }

        public static void LogErrorMessage(string text)
        {
            Write(MessageType.ERROR, text);
        }

        public static void LogWarningMessageByID(string id, string text, string extra)
        {
            Write(MessageType.WARNING, id + ": " + text + " " + extra);
        }

        public static void LogExMessage(string text, Exception exception, MessageType type, bool withStack)
        {
            Write(type, text + ": " + (withStack ? exception.ToString() : exception.Message));
        }

        private static void Write(MessageType type, string text)
        {
            Trace.WriteLine(DateTime.Now.ToString("HH:mm:ss.fff") + " " + type + " " + text);
        }
    }
}
