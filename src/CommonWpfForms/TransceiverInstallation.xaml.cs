using System.Windows;
using System.Windows.Controls;

using Lornevia.CommonAndInterfaces.ManagedInterfaces;
using Lornevia.CommonAndInterfaces.Utility;

using Lornevia.ScreenManagement.WindowManager.FormBase;

using Lornevia.ScreenManagement.WindowManager;


namespace Lornevia.FormsAndControls.CommonWpfForms
{
	public partial class TransceiverInstallation : FormBase2
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="TransceiverInstallation"/> class.
		/// </summary>
		public TransceiverInstallation()
			: base()
		{
			InitializeComponent();
			// The view model takes the form itself and must exist before the bottom line content
			// is bound to it.
			base.ViewModel = new TransceiverInstallationViewModel(this);
			// The bottom line control displays the view model as its content.
			formBottomLine.Content = base.ViewModel;
		}

		/// <summary>
		/// Handles the Click event of the Button_Browse control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
		private void Button_Browse_Click(object sender, RoutedEventArgs e)
		{
			((TransceiverInstallationViewModel)ViewModel).Button_Browse_Click(sender, e);
		}

		/// <summary>
		/// Moves the selected transceiver in the list up one step.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
		private void moveTransceiverUp_Click(object sender, RoutedEventArgs e)
		{
			((TransceiverInstallationViewModel)ViewModel).MoveTransceiverUp(sender, e);
		}

		/// <summary>
		/// Moves the selected transceiver in the list down one step.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
		private void moveTransceiverDown_Click(object sender, RoutedEventArgs e)
		{
			((TransceiverInstallationViewModel)ViewModel).MoveTransceiverDown(sender, e);
		}
	}
}
