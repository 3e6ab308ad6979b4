// Stand-in for the Microsoft.Xaml.Behaviors.Wpf package (not served by the package registry here):
// a behavior for objects of type T.

using System.Windows;

namespace Microsoft.Xaml.Behaviors
{
    /// <summary>
    /// A behavior for objects of type <typeparamref name="T"/>.
    /// </summary>
    /// <typeparam name="T">The type of the object the behavior is attached to.</typeparam>
    public abstract class Behavior<T> : Behavior where T : DependencyObject
    {
        #region properties

        /// <summary>
        /// The object the behavior is attached to; null while it is not attached.
        /// </summary>
        protected new T AssociatedObject => (T)base.AssociatedObject;

        #endregion
    }
}
