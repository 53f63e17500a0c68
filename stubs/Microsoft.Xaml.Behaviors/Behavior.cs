// Stand-in for the Microsoft.Xaml.Behaviors library: only the members this project calls.
using System;
using System.Windows;

namespace Microsoft.Xaml.Behaviors
{
    /// <summary>
    /// A Freezable, so that in the collection set on its element it gets that element's DataContext
    /// for its bindings.
    /// </summary>
    public abstract class Behavior : Freezable
    {
        internal abstract void Attach(DependencyObject associatedObject);

        protected override Freezable CreateInstanceCore()
        {
            return (Freezable)Activator.CreateInstance(GetType());
        }
    }

    /// <summary>
    /// Adds behaviour to an element of type T; OnAttached runs once AssociatedObject is set.
    /// </summary>
    public abstract class Behavior<T> : Behavior where T : DependencyObject
    {
        protected T AssociatedObject { get; private set; }

        internal override void Attach(DependencyObject associatedObject)
        {
            AssociatedObject = (T)associatedObject;
            OnAttached();
        }

        protected virtual void OnAttached()
        {
        }
    }
}
