/*
 * Lists synchronization modes; Undefined is zero, so it is the enum's default.
 */
namespace Lornevia.FormsAndControls.CommonWpfForms {
    public enum SynchronizationModeEnum {
        Undefined = 0,
        Standalone = 1,
        Master = 2,
        Slave = 3
    }
}
