// Stand-in for the host's window manager: a command model owns a routed command, and a view
// attaches it to an element (CommandBinder.Model), which then binds the command to the model's
// OnQueryEnabled and OnExecute.
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace Lornevia.ScreenManagement.WindowManager.CommandUtilities
{
    public abstract class CommandModel
    {
        private RoutedCommand command = new RoutedCommand();

        public RoutedCommand Command
        {
            get { return this.command; }
        }

        public virtual void OnQueryEnabled(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
            e.Handled = true;
        }

        public abstract void OnExecute(object sender, ExecutedRoutedEventArgs e);
    }

    /// <summary>
    /// Attaches a command model to an element: the element gets the model's command binding, and
    /// a button also gets its command.
    /// </summary>
    public static class CommandBinder
    {
        public static readonly DependencyProperty ModelProperty = DependencyProperty.RegisterAttached(
            "Model", typeof(CommandModel), typeof(CommandBinder), new PropertyMetadata(null, OnModelChanged));

        public static CommandModel GetModel(DependencyObject element)
        {
            return (CommandModel)element.GetValue(ModelProperty);
        }

        public static void SetModel(DependencyObject element, CommandModel model)
        {
            element.SetValue(ModelProperty, model);
        }

        private static void OnModelChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            UIElement element = (UIElement)d;
            CommandModel model = (CommandModel)e.NewValue;
            element.CommandBindings.Clear();

            if (model != null)
            {
                element.CommandBindings.Add(new CommandBinding(model.Command, model.OnExecute, model.OnQueryEnabled));

                if (element is ButtonBase)
                {
                    ((ButtonBase)element).Command = model.Command;
                }
            }
        }
    }
}
