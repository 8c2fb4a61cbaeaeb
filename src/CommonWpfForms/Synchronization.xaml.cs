using Lornevia.ScreenManagement.WindowManager.FormBase;

namespace Lornevia.FormsAndControls.CommonWpfForms
{
	/// <summary>
	/// The synchronization form: the mode, the delay and the port of the synchronization.
	/// </summary>
	public partial class Synchronization : FormBase2
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="Synchronization"/> class.
		/// </summary>
		public Synchronization()
			: base()
		{
			InitializeComponent();
			base.ViewModel = new SynchronizationViewModel();
			formBottomLine.Content = base.ViewModel;
		}
	}
}
