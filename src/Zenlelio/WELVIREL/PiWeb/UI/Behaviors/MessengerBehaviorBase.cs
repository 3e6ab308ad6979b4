using System.Windows;
using Microsoft.Xaml.Behaviors;
using Zenlelio.WELVIREL.PiWeb.UI.Messaging;

namespace Zenlelio.WELVIREL.PiWeb.UI.Behaviors
{
    /// <summary>
    /// A behavior that receives messages through the messenger set in <see cref="MessengerProperty"/>.
    /// </summary>
    /// <typeparam name="T">The type of the object the behavior is attached to.</typeparam>
    public abstract class MessengerBehaviorBase<T> : Behavior<T> where T : DependencyObject
    {
        #region dependency properties

        /// <summary>
        /// The messenger the behavior registers on; when it changes, the behavior unregisters from the
        /// old messenger and registers on the new one.
        /// </summary>
        public static readonly DependencyProperty MessengerProperty = DependencyProperty.Register(
            "Messenger",
            typeof(IMessenger),
            typeof(MessengerBehaviorBase<T>),
            new PropertyMetadata(null, OnMessengerChanged));

        #endregion

        #region properties

        /// <summary>
        /// The messenger the behavior registers on.
        /// </summary>
        public IMessenger Messenger
        {
            get => (IMessenger)GetValue(MessengerProperty);
            set => SetValue(MessengerProperty, value);
        }

        #endregion

        #region methods

        /// <summary>
        /// Registers the behavior's message handlers on the messenger.
        /// </summary>
        /// <param name="messenger">The messenger to register on.</param>
        protected abstract void RegisterMessages(IMessenger messenger);

        /// <summary>
        /// Unregisters the behavior's message handlers from the messenger.
        /// </summary>
        /// <param name="messenger">The messenger to unregister from.</param>
        protected abstract void UnregisterMessages(IMessenger messenger);

        #endregion

        #region private methods

        private static void OnMessengerChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var behavior = (MessengerBehaviorBase<T>)d;

            if (e.OldValue is IMessenger oldMessenger)
            {
                behavior.UnregisterMessages(oldMessenger);
            }

            if (e.NewValue is IMessenger newMessenger)
            {
                behavior.RegisterMessages(newMessenger);
            }
        }

        #endregion
    }
}
