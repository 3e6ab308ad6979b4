using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Zenlelio.WELVIREL.PiWeb.UI.Messaging;

namespace Zenlelio.WELVIREL.PiWeb.UI.Mvvm
{
    /// <summary>
    /// Base class of view models: raises <see cref="PropertyChanged"/> and holds an optional messenger.
    /// </summary>
    public abstract class ViewModelBase : INotifyPropertyChanged
    {
        #region construction and destruction

        /// <summary>
        /// Creates a view model without a messenger.
        /// </summary>
        protected ViewModelBase()
        {
        }

        /// <summary>
        /// Creates a view model that uses the given messenger.
        /// </summary>
        /// <param name="messenger">The messenger of the view model.</param>
        protected ViewModelBase(IMessenger messenger)
        {
            MessengerInstance = messenger;
        }

        #endregion

        #region events

        /// <inheritdoc />
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region properties

        /// <summary>
        /// The messenger of the view model; null when none was given.
        /// </summary>
        protected IMessenger MessengerInstance { get; }

        #endregion

        #region methods

        /// <summary>
        /// Sets the field and raises <see cref="PropertyChanged"/> when the value changes.
        /// </summary>
        /// <typeparam name="T">The type of the property.</typeparam>
        /// <param name="field">The field behind the property.</param>
        /// <param name="value">The new value.</param>
        /// <param name="propertyName">The name of the property; the caller's name by default.</param>
        /// <returns>true when the value changed.</returns>
        protected bool Set<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
            {
                return false;
            }

            field = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            return true;
        }

        #endregion
    }
}
