// Stand-in for the Microsoft.Xaml.Behaviors library: only the members this project calls.
using System.Windows;

namespace Microsoft.Xaml.Behaviors
{
    /// <summary>
    /// Adds behaviour to an element of type T; OnAttached runs once AssociatedObject is set.
    /// </summary>
    public abstract class Behavior<T> : DependencyObject where T : DependencyObject
    {
        protected T AssociatedObject { get; private set; }

        protected virtual void OnAttached()
        {
        }
    }
}
