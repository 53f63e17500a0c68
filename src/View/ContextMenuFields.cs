/*
 * Builds a context menu from a fields collection, with one item per field and a submenu per
 * sub-collection. When an item's command runs, it raises OnFieldSelected with the chosen field.
 */
using System;
using System.Windows.Controls;
using C2Wpf.Common.Mvvm;
using C2Common;

namespace EVVEREL.LogicSentenceControl.View
{
    internal class ContextMenuFields : ContextMenu
    {
        private FieldsCollection m_fields;

        public event EventHandler<FieldSelectedEventArgs> OnFieldSelected;

        public ContextMenuFields(FieldsCollection fields)
        {
            Ensure.ParamNotNull(fields, "fields");

            m_fields = fields;

            Padding = new System.Windows.Thickness(0);
            // A collection's own fields come first, then its sub-collections as nested menus,
            // following the collection tree.
            InitializeMenuItems(m_fields, Items);
        }

        private void InitializeMenuItems(FieldsCollection fieldsCollection, ItemCollection itemsCollection)
        {
            if (itemsCollection == null)
            {
                return;
            }

            foreach (var item in fieldsCollection)
            {
                itemsCollection.Add(CreateMenuItem(item));

                // The separator goes after the flagged field, before the next entry.
                if (item.SepareteFromNext)
                {
                    itemsCollection.Add(new Separator());
                }
            }

            foreach (var subContainer in fieldsCollection.SubContainer)
            {
                MenuItem groupMenuItem = new MenuItem()
                {
                    Header = subContainer.Name
                };

                InitializeMenuItems(subContainer, groupMenuItem.Items);

                itemsCollection.Add(groupMenuItem);
            }
        }

        private MenuItem CreateMenuItem(Field field)
        {
            MenuItem _item = new MenuItem();

            _item.Header = field.Name;

            _item.IsEnabled = true;
            _item.Tag = field;
            // The field is passed as the command parameter, so one handler serves every item.
            _item.Command = new RelayCommand<Field>(OnItemSelect);
            _item.CommandParameter = field;

            return _item;
        }

        private void OnItemSelect(Field field)
        {
            // Nothing happens when no handler is attached.
            OnFieldSelected?.Invoke(this, new FieldSelectedEventArgs(field));
        }
    }
}
