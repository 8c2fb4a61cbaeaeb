// Stand-in for the host's window manager: its dialogs (message box, text input, IP address input)
// and the factory the forms create them through.
using System.Windows;
using System.Windows.Controls;

namespace Lornevia.CommonAndInterfaces.Utility
{
    public interface IMessageBoxForm
    {
        MessageBoxResult Show(Window owner, string text, string caption, MessageBoxButton button, MessageBoxImage image);
    }

    public interface IInputForm
    {
        string InputCaption { get; set; }
        string InputLabel { get; set; }
        string InputString { get; set; }

        /// <summary>
        /// Shows the input over the owner; true on OK, with InputString set.
        /// </summary>
        bool Show(Window owner, bool readOnly);
    }

    public interface IInputIPAddressForm
    {
        string InputLabel { get; set; }
        string InputString { get; set; }
        bool Show(Window owner, bool readOnly);
    }

    public class MessageBoxForm : IMessageBoxForm
    {
        public MessageBoxResult Show(Window owner, string text, string caption, MessageBoxButton button, MessageBoxImage image)
        {
            if (owner == null)
            {
                return MessageBox.Show(text, caption, button, image);
            }

            return MessageBox.Show(owner, text, caption, button, image);
        }
    }

    /// <summary>
    /// A dialog with a caption, a label and an editable text.
    /// </summary>
    public class InputForm : IInputForm
    {
        public string InputCaption { get; set; }
        public string InputLabel { get; set; }
        public string InputString { get; set; }

        public bool Show(Window owner, bool readOnly)
        {
            TextBox textBox = new TextBox { Text = this.InputString, IsReadOnly = readOnly, MinWidth = 250, Margin = new Thickness(4) };
            Button ok = new Button { Content = "OK", IsDefault = true, MinWidth = 75, Margin = new Thickness(4) };
            Button cancel = new Button { Content = "Cancel", IsCancel = true, MinWidth = 75, Margin = new Thickness(4) };
            StackPanel buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
            StackPanel panel = new StackPanel { Margin = new Thickness(8) };
            buttons.Children.Add(ok);
            buttons.Children.Add(cancel);
            panel.Children.Add(new Label { Content = this.InputLabel });
            panel.Children.Add(textBox);
            panel.Children.Add(buttons);

            Window dialog = new Window
            {
                Title = this.InputCaption,
                Content = panel,
                Owner = owner,
                SizeToContent = SizeToContent.WidthAndHeight,
                ResizeMode = ResizeMode.NoResize,
                WindowStartupLocation = owner == null ? WindowStartupLocation.CenterScreen : WindowStartupLocation.CenterOwner
            };

            ok.IsEnabled = this.IsValid(textBox.Text);
            textBox.TextChanged += delegate { ok.IsEnabled = this.IsValid(textBox.Text); };
            ok.Click += delegate { dialog.DialogResult = true; };
            textBox.Focus();

            if (dialog.ShowDialog() == true)
            {
                this.InputString = textBox.Text;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Whether OK may take the text.
        /// </summary>
        protected virtual bool IsValid(string text)
        {
            return true;
        }
    }

    /// <summary>
    /// An input of an IP address; OK takes only a valid address.
    /// </summary>
    public class InputIPAddressForm : InputForm, IInputIPAddressForm
    {
        public InputIPAddressForm()
        {
            this.InputCaption = "IP address";
        }

        protected override bool IsValid(string text)
        {
            System.Net.IPAddress address;
            return System.Net.IPAddress.TryParse(text, out address);
        }
    }

    public static class Instantiator
    {
        public static IMessageBoxForm CreateMessageBox()
        {
            return new MessageBoxForm();
        }

        public static IInputForm CreateInputForm()
        {
            return new InputForm();
        }

        public static IInputIPAddressForm CreateInputIPAddressForm()
        {
            return new InputIPAddressForm();
        }
    }
}
