using System.Windows;
using Lornevia.ScreenManagement.WindowManager.FormBase;

namespace Lornevia.FormsAndControls
{
	/// <summary>
	/// The replay form: the raw files to replay, in order, and whether to loop them.
	/// </summary>
	public partial class ReplayDialog : FormBase2
	{
		private ReplayDialogViewModel viewModel = new ReplayDialogViewModel();

		/// <summary>
		/// Initializes a new instance of the <see cref="ReplayDialog"/> class.
		/// </summary>
		public ReplayDialog()
			: base()
		{
			InitializeComponent();
			base.ViewModel = this.viewModel;
			formBottomLine.Content = base.ViewModel;
		}

		private void AddFile_Click(object sender, RoutedEventArgs e)
		{
			this.viewModel.AddFile();
		}

		/// <summary>
		/// Removes the files selected in the list.
		/// </summary>
		private void RemoveFile_Click(object sender, RoutedEventArgs e)
		{
			this.viewModel.RemoveFile(fileListView.SelectedItems);
		}

		/// <summary>
		/// Moves the files selected in the list up one step.
		/// </summary>
		private void FileUp_Click(object sender, RoutedEventArgs e)
		{
			this.viewModel.FileUp(fileListView.SelectedItems);
		}

		/// <summary>
		/// Moves the files selected in the list down one step.
		/// </summary>
		private void FileDown_Click(object sender, RoutedEventArgs e)
		{
			this.viewModel.FileDown(fileListView.SelectedItems);
		}
	}
}
