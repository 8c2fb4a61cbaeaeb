using Lornevia.ScreenManagement.WindowManager.FormBase;

namespace Lornevia.FormsAndControls
{
	/// <summary>
	/// The user settings form: the user and factory settings, and the commands on them.
	/// </summary>
	public partial class UserSettingsView : FormBase2
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="UserSettingsView"/> class.
		/// </summary>
		public UserSettingsView()
			: base()
		{
			InitializeComponent();
			base.ViewModel = new UserSettingViewModel();
			formBottomLine.Content = base.ViewModel;
		}
	}
}
