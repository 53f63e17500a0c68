/*
 * Keeps a DataGrid's multi-row selection and a bound IList in step in both directions. OnAttached
 * hooks the grid's SelectionChanged, and each new SelectedItems value unhooks the old collection,
 * copies the list into the grid, then must implement INotifyCollectionChanged so its changes can
 * be followed. Each copy detaches the handler for the opposite direction while it runs, so a
 * change never echoes back into the side it came from.
 */
using Microsoft.Xaml.Behaviors;
using System;
using System.Windows.Controls;
using System.Windows;
using System.Collections;
using System.Collections.Specialized;

namespace EVVEREL.LogicSentenceControl.Behaviors
{
    public class MultiSelectionDataGridBehavior : Behavior<DataGrid>
    {
        public static DependencyProperty SelectedItemsProperty =
            DependencyProperty.Register("SelectedItems", typeof(IList), typeof(MultiSelectionDataGridBehavior),
                new PropertyMetadata(MySelectedItemsPropertyChanged));

        public IList SelectedItems
        {
            get { return (IList)GetValue(SelectedItemsProperty); }
            set { SetValue(SelectedItemsProperty, value); }
        }

        protected override void OnAttached()
        {
            this.AssociatedObject.SelectionChanged += OnSelectionChanged;
        }

        private static void MySelectedItemsPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var self = (MultiSelectionDataGridBehavior)d;

            if (e.OldValue is INotifyCollectionChanged oldValue)
                oldValue.CollectionChanged -= self.OnSelectedItemsChanged;

            // The grid is refreshed before the type check, so a list without
            // INotifyCollectionChanged is still copied into the grid before the exception is
            // thrown.
            self.UpdateDataGridSelectedItems();

            if (!(self.SelectedItems is INotifyCollectionChanged newValue))
                throw new InvalidOperationException("Bound property must implement INotifyCollectionChanged.");

            newValue.CollectionChanged += self.OnSelectedItemsChanged;
        }

        private void UpdateDataGridSelectedItems()
        {
            if (null == this.AssociatedObject)
            {
                return;
            }

            // Without detaching here, the Clear and Add calls below would raise
            // OnSelectionChanged, which would rewrite the bound list while it is being enumerated.
            this.AssociatedObject.SelectionChanged -= OnSelectionChanged;
            this.AssociatedObject.SelectedItems.Clear();
            foreach (var item in this.SelectedItems)
            {
                this.AssociatedObject.SelectedItems.Add(item);
                this.AssociatedObject.Focus();
            }

            this.AssociatedObject.SelectionChanged += OnSelectionChanged;
        }

        private void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (null == this.SelectedItems)
                return;

            ((INotifyCollectionChanged)this.SelectedItems).CollectionChanged -= this.OnSelectedItemsChanged;

            this.SelectedItems.Clear();
            foreach (var item in this.AssociatedObject.SelectedItems)
            {
                this.SelectedItems.Add(item);
                // Items are scrolled to one after another in selection order, so the last selected
                // row is the one left in view.
                this.AssociatedObject.ScrollIntoView(item);
            }
            
            ((INotifyCollectionChanged)this.SelectedItems).CollectionChanged += this.OnSelectedItemsChanged ;
        }

        private void OnSelectedItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            UpdateDataGridSelectedItems();
        }
    }
    
}
