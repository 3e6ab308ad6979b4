/*
 * Keeps, for each message type, a list of actions paired with the recipient that registered them.
 * Send, Register and Unregister all take the same lock around the shared dictionary. Messages are
 * keyed by the compile-time TMessage, so sending a derived message as its base type reaches only
 * actions registered for the base type.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zenlelio.WELVIREL.PiWeb.UI.Messaging
{
    /// <summary>
    /// A plain messenger: <see cref="Send{TMessage}"/> calls the actions registered for the message type,
    /// in the order they were registered.
    /// </summary>
    public class Messenger : IMessenger
    {
        #region methods

        /// <inheritdoc />
        public void Send<TMessage>(TMessage message)
        {
            // The actions are copied under the lock and called outside it, so an action may register
            // or unregister without deadlocking.
            Action<TMessage>[] actions;
            lock (_Lock)
            {
                if (!_Registrations.TryGetValue(typeof(TMessage), out var registrations))
                {
                    return;
                }

                // The cast holds because Register files each action only under the
                // typeof(TMessage) of its own action type.
                actions = registrations.Select(r => (Action<TMessage>)r.Value).ToArray();
            }

            foreach (var action in actions)
            {
                action(message);
            }
        }

        /// <inheritdoc />
        public void Register<TMessage>(object recipient, Action<TMessage> action)
        {
            if (recipient == null)
            {
                throw new ArgumentNullException(nameof(recipient));
            }

            if (action == null)
            {
                throw new ArgumentNullException(nameof(action));
            }

            lock (_Lock)
            {
                if (!_Registrations.TryGetValue(typeof(TMessage), out var registrations))
                {
                    registrations = new List<KeyValuePair<object, Delegate>>();
                    // The list stays in the dictionary even after Unregister empties it; Send then
                    // finds it and calls nothing.
                    _Registrations.Add(typeof(TMessage), registrations);
                }

                // Duplicates are kept, so a recipient registered twice is called twice per
                // message.
                registrations.Add(new KeyValuePair<object, Delegate>(recipient, action));
            }
        }

        /// <inheritdoc />
        public void Unregister<TMessage>(object recipient)
        {
            lock (_Lock)
            {
                if (_Registrations.TryGetValue(typeof(TMessage), out var registrations))
                {
                    // Recipients are matched by identity, so an overridden Equals has no effect
                    // here. One call removes every entry of that recipient.
                    registrations.RemoveAll(r => ReferenceEquals(r.Key, recipient));
                }
            }
        }

        #endregion

        #region private fields

        private readonly object _Lock = new object();
        private readonly Dictionary<Type, List<KeyValuePair<object, Delegate>>> _Registrations = new Dictionary<Type, List<KeyValuePair<object, Delegate>>>();

        #endregion
    }
}
