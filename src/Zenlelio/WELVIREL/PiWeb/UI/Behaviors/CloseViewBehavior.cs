using System.Windows;
using Zenlelio.WELVIREL.PiWeb.UI.Messaging;

namespace Zenlelio.WELVIREL.PiWeb.UI.Behaviors
{
    /// <summary>
    /// Closes the window it is attached to when a <see cref="CloseViewMessage"/> arrives, by setting the
    /// window's dialog result to the message's.
    /// </summary>
    public class CloseViewBehavior : MessengerBehaviorBase<Window>
    {
        #region methods overriding

        /// <inheritdoc />
        protected override void RegisterMessages(IMessenger messenger)
        {
            messenger.Register<CloseViewMessage>(this, OnCloseViewMessage);
        }

        /// <inheritdoc />
        protected override void UnregisterMessages(IMessenger messenger)
        {
            messenger.Unregister<CloseViewMessage>(this);
        }

        #endregion

        #region private methods

        private void OnCloseViewMessage(CloseViewMessage message)
        {
            // Setting the dialog result of a window shown as a dialog closes it.
            if (AssociatedObject != null)
            {
                AssociatedObject.DialogResult = message.DialogResult;
            }
        }

        #endregion
    }
}
