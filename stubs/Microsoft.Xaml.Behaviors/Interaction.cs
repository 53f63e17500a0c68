// Stand-in for the Microsoft.Xaml.Behaviors library: only the members this project calls.
using System.Collections.Specialized;
using System.Windows;

namespace Microsoft.Xaml.Behaviors
{
    /// <summary>
    /// The attached Behaviors collection; each behavior added to it is attached to the element.
    /// </summary>
    public static class Interaction
    {
        // Registered under another name than Behaviors, so that XAML reaches the collection through
        // GetBehaviors, which creates it.
        private static readonly DependencyProperty BehaviorsProperty =
            DependencyProperty.RegisterAttached("BehaviorCollection", typeof(FreezableCollection<Behavior>), typeof(Interaction));

        public static FreezableCollection<Behavior> GetBehaviors(DependencyObject obj)
        {
            var behaviors = (FreezableCollection<Behavior>)obj.GetValue(BehaviorsProperty);
            if (behaviors == null)
            {
                behaviors = new FreezableCollection<Behavior>();
                ((INotifyCollectionChanged)behaviors).CollectionChanged += (sender, e) =>
                {
                    foreach (Behavior behavior in e.NewItems ?? new Behavior[0])
                    {
                        behavior.Attach(obj);
                    }
                };
                obj.SetValue(BehaviorsProperty, behaviors);
            }

            return behaviors;
        }
    }
}
