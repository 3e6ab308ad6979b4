// Stand-in for the Microsoft.Xaml.Behaviors.Wpf package (not served by the package registry here):
// access to the behaviors of an object.

using System.Windows;

namespace Microsoft.Xaml.Behaviors
{
    /// <summary>
    /// Gives the behaviors of an object.
    /// </summary>
    public static class Interaction
    {
        #region dependency properties

        /// <summary>
        /// Holds the behaviors of an object. As the value of a property of the object, the collection
        /// takes the object as inheritance context and passes it on to its behaviors.
        /// </summary>
        private static readonly DependencyProperty BehaviorsProperty = DependencyProperty.RegisterAttached(
            "Behaviors",
            typeof(BehaviorCollection),
            typeof(Interaction),
            new PropertyMetadata(null));

        #endregion

        #region methods

        /// <summary>
        /// Gets the behaviors of the object, creating the collection on first use; a behavior added to it
        /// is attached to the object.
        /// </summary>
        /// <param name="obj">The object whose behaviors are wanted.</param>
        /// <returns>The behaviors of the object.</returns>
        public static BehaviorCollection GetBehaviors(DependencyObject obj)
        {
            var behaviors = (BehaviorCollection)obj.GetValue(BehaviorsProperty);
            if (behaviors == null)
            {
                behaviors = new BehaviorCollection();
                obj.SetValue(BehaviorsProperty, behaviors);
                behaviors.Attach(obj);
            }

            return behaviors;
        }

        #endregion
    }
}
