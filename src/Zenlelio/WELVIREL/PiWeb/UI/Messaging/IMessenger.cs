using System;

namespace Zenlelio.WELVIREL.PiWeb.UI.Messaging
{
    /// <summary>
    /// Passes messages from senders to the recipients registered for the message type.
    /// </summary>
    public interface IMessenger
    {
        #region methods

        /// <summary>
        /// Sends a message to every recipient registered for <typeparamref name="TMessage"/>.
        /// </summary>
        /// <typeparam name="TMessage">The type of the message.</typeparam>
        /// <param name="message">The message to send.</param>
        void Send<TMessage>(TMessage message);

        /// <summary>
        /// Registers an action of a recipient for messages of type <typeparamref name="TMessage"/>.
        /// </summary>
        /// <typeparam name="TMessage">The type of the message.</typeparam>
        /// <param name="recipient">The recipient the action belongs to.</param>
        /// <param name="action">The action called for each message sent.</param>
        void Register<TMessage>(object recipient, Action<TMessage> action);

        /// <summary>
        /// Removes every action the recipient registered for messages of type <typeparamref name="TMessage"/>.
        /// </summary>
        /// <typeparam name="TMessage">The type of the message.</typeparam>
        /// <param name="recipient">The recipient to unregister.</param>
        void Unregister<TMessage>(object recipient);

        #endregion
    }
}
