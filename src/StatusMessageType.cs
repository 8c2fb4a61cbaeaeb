/*
 * Message type values are distinct single bits, so they can be combined.
 */
using System.Runtime.CompilerServices;

namespace Lornevia.FormsAndControls
{
    public enum StatusMessageType
    {
        None = 0,
        Debug = 1,
        Error = 2,
        SystemAlarm = 4,
        OperationalAlarm = 8,
        Warning = 16,
        Information = 32,
        Maintenance = 64,
        /// <summary>
        /// 127 is 1+2+4+8+16+32+64, every type from Debug to Maintenance.
        /// </summary>
        All = 127
    }
}
