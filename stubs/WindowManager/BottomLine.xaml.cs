// Stand-in for the host's window manager: OK and Apply accept the form's changes (OK then
// closes), Cancel closes.
using System.Windows;
using System.Windows.Controls;

namespace Lornevia.ScreenManagement.WindowManager.FormBase
{
    public partial class BottomLine : UserControl
    {
        public BottomLine()
        {
            InitializeComponent();
        }

        private FormBaseViewModel ViewModel
        {
            get { return (FormBaseViewModel)this.DataContext; }
        }

        private void Ok_Click(object sender, RoutedEventArgs e)
        {
            if (this.ViewModel.Accept())
            {
                Window.GetWindow(this).Close();
            }
        }

        private void Apply_Click(object sender, RoutedEventArgs e)
        {
            this.ViewModel.Accept();
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            Window.GetWindow(this).Close();
        }
    }
}
