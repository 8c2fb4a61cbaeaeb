namespace Lornevia.FormsAndControls
{
    using System.Windows;
    using System.Windows.Input;
    using Lornevia.ScreenManagement.WindowManager.CommandUtilities;
    using Lornevia.CommonAndInterfaces.Utility;
    using System.Windows.Controls;

    /// <summary>
    /// ActivateCommand that sets a command model for handling the execution and query sequences.
    /// </summary>
    public class ActivateCommand : CommandModel
    {
        /// <summary>
        /// The view model whose ActivateSetting does the work when the command executes.
        /// </summary>
        private UserSettingViewModel viewModel;

        /// <summary>
        /// Activate command that uses the UserSettingViewModel to execute it.
        /// </summary>
        /// <param name="viewModel">View model for UserSettingsView</param>
        public ActivateCommand(UserSettingViewModel viewModel)
        {
            this.viewModel = viewModel;
        }

        /// <summary>
        /// When a control is queried for a command, the OnQueryEnabled is called. This 
        /// result of this function validates whether a control connected to this command is
        /// to be enabled or disabled. Force this function always to return true
        /// </summary>
        /// <param name="sender">The object which performs the command</param>
        /// <param name="e">Event arguments containing a flag, <see cref="System.Windows.Input.CanExecuteRoutedEventArgs.CanExecute"/>,
        /// which determine if a control should be enabled, together with a flag, <see cref="System.Windows.RoutedEventArgs.Handled"/>,
        /// which tells other controls whether the result is used or not.</param>
        public override void OnQueryEnabled(object sender, CanExecuteRoutedEventArgs e)
        {
            // Force command always to return true
            e.CanExecute = true;
            // Marked handled so the enabled state is not worked out further along the route; the
            // view model's enable flags control the buttons instead.
            e.Handled = true;
        }

        /// <summary>
        /// The execute function performes the activate command which activates a state in the state manager.
        /// </summary>
        /// <param name="sender">The object which preforms the command</param>
        /// <param name="e">Event object identifying the command which was activated</param>
        public override void OnExecute(object sender, ExecutedRoutedEventArgs e)
        {
            // Activate a state in the state manager
            this.viewModel.ActivateSetting(Window.GetWindow(((Control)sender).Parent), Instantiator.CreateMessageBox());
        }
    }
}
