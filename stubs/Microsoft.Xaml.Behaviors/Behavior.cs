// Stand-in for the Microsoft.Xaml.Behaviors.Wpf package (not served by the package registry here):
// the non-generic base of the behaviors held in a BehaviorCollection.

using System;
using System.Windows;
using System.Windows.Media.Animation;

namespace Microsoft.Xaml.Behaviors
{
    /// <summary>
    /// Base of the behaviors that are attached to an object through <see cref="Interaction.GetBehaviors"/>.
    /// Being a Freezable inside a Freezable collection, a behavior takes the inheritance context (and so the
    /// data context for bindings) of the object it is attached to.
    /// </summary>
    public abstract class Behavior : Animatable
    {
        #region properties

        /// <summary>
        /// The object the behavior is attached to; null while it is not attached.
        /// </summary>
        protected DependencyObject AssociatedObject { get; private set; }

        #endregion

        #region methods

        /// <summary>
        /// Called after the behavior is attached to <see cref="AssociatedObject"/>.
        /// </summary>
        protected virtual void OnAttached()
        {
        }

        /// <summary>
        /// Called before the behavior is detached from <see cref="AssociatedObject"/>.
        /// </summary>
        protected virtual void OnDetaching()
        {
        }

        /// <summary>
        /// Attaches the behavior to the object.
        /// </summary>
        internal void Attach(DependencyObject dependencyObject)
        {
            AssociatedObject = dependencyObject;
            OnAttached();
        }

        /// <summary>
        /// Detaches the behavior from its object.
        /// </summary>
        internal void Detach()
        {
            OnDetaching();
            AssociatedObject = null;
        }

        #endregion

        #region methods overriding

        /// <inheritdoc />
        protected override Freezable CreateInstanceCore()
        {
            return (Freezable)Activator.CreateInstance(GetType());
        }

        #endregion
    }
}
