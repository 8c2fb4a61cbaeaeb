using System.Windows;
using Lornevia.ScreenManagement.WindowManager.FormBase;

namespace Lornevia.FormsAndControls
{
	/// <summary>
	/// The status message form: a tab of messages for each message type. Its parameter is the
	/// StatusMessageType whose tab opens.
	/// </summary>
	public partial class StatusMessageViewer : FormBase2
	{
		private StatusMessageViewerViewModel viewModel = new StatusMessageViewerViewModel();

		/// <summary>
		/// Initializes a new instance of the <see cref="StatusMessageViewer"/> class.
		/// </summary>
		public StatusMessageViewer()
			: base()
		{
			InitializeComponent();
			base.ViewModel = this.viewModel;
			formBottomLine.Content = base.ViewModel;
		}

		/// <summary>
		/// Sets the value of the radio button clicked, which its Tag holds.
		/// </summary>
		private void MuteAllMessageSound_Click(object sender, RoutedEventArgs e)
		{
			this.viewModel.MuteAllMessageSound = int.Parse((string)((FrameworkElement)sender).Tag);
		}

		private void NoMessageDialogPopup_Click(object sender, RoutedEventArgs e)
		{
			this.viewModel.NoMessageDialogPopup = int.Parse((string)((FrameworkElement)sender).Tag);
		}
	}
}
