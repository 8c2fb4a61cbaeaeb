namespace Lornevia.FormsAndControls
{
    using System.Collections.Generic;
    using Lornevia.CommonAndInterfaces.Interop.StatusMessageManagement;

    /// <summary>
    /// Hands out reusable MessageViewModels and takes them back. A view model is handed out to one
    /// user at a time, and one that is already back in the pool is not taken back again.
    /// </summary>
    public static class MessagePool
    {
        /// <summary>
        /// The view models that are not handed out.
        /// </summary>
        private static Stack<MessageViewModel> free = new Stack<MessageViewModel>();

        /// <summary>
        /// Hands out a view model showing the message, reused when one is free.
        /// </summary>
        /// <param name="message">The message to show</param>
        /// <returns>The view model</returns>
        public static MessageViewModel GetMessage(IStatusMessage3 message)
        {
            MessageViewModel viewModel = free.Count > 0 ? free.Pop() : new MessageViewModel();
            viewModel.Message = message;
            return viewModel;
        }

        /// <summary>
        /// Takes a view model back, cleared for its next message.
        /// </summary>
        /// <param name="viewModel">The view model that is no longer used</param>
        public static void ReleaseMessage(MessageViewModel viewModel)
        {
            if (!free.Contains(viewModel))
            {
                viewModel.Reset();
                free.Push(viewModel);
            }
        }
    }
}
