// Stand-in for the Microsoft.Xaml.Behaviors.Wpf package (not served by the package registry here):
// the collection of the behaviors of one object.

using System.Collections.Specialized;
using System.Windows;

namespace Microsoft.Xaml.Behaviors
{
    /// <summary>
    /// The behaviors of one object; a behavior added to the collection is attached to that object, a
    /// removed one is detached.
    /// </summary>
    public sealed class BehaviorCollection : FreezableCollection<Behavior>
    {
        #region construction and destruction

        /// <summary>
        /// Creates an empty collection, not yet attached to an object.
        /// </summary>
        internal BehaviorCollection()
        {
            ((INotifyCollectionChanged)this).CollectionChanged += OnCollectionChanged;
        }

        #endregion

        #region methods

        /// <summary>
        /// Attaches the collection, and the behaviors in it, to the object.
        /// </summary>
        internal void Attach(DependencyObject dependencyObject)
        {
            _AssociatedObject = dependencyObject;
            foreach (var behavior in this)
            {
                behavior.Attach(dependencyObject);
            }
        }

        #endregion

        #region methods overriding

        /// <inheritdoc />
        protected override Freezable CreateInstanceCore()
        {
            return new BehaviorCollection();
        }

        #endregion

        #region private methods

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (_AssociatedObject == null)
            {
                return;
            }

            if (e.OldItems != null)
            {
                foreach (Behavior behavior in e.OldItems)
                {
                    behavior.Detach();
                }
            }

            if (e.NewItems != null)
            {
                foreach (Behavior behavior in e.NewItems)
                {
                    behavior.Attach(_AssociatedObject);
                }
            }
        }

        #endregion

        #region private fields

        private DependencyObject _AssociatedObject;

        #endregion
    }
}
