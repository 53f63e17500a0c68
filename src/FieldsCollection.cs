/*
 * Holds a named list of fields plus nested sub-collections, forming a tree that the fields menu
 * shows as submenus. GetAllFields flattens that tree into one list.
 */
using System.Collections.Generic;
using C2Common;

namespace EVVEREL.LogicSentenceControl
{
    public class FieldsCollection : List<Field>
    {
        public string Name { get; }

        public List<FieldsCollection> SubContainer { get; } = new List<FieldsCollection>();

        public FieldsCollection(string strName, IEnumerable<Field> fields)
        {
            Ensure.ParamNotNull(fields, "fields");

            // Name is not checked and may be null; the menu uses it as the submenu header.
            Name = strName;

            AddRange(fields);
        }

        public List<Field> GetAllFields()
        {
            return GetRecursive(this);
        }

        private List<Field> GetRecursive(FieldsCollection fieldsCollection)
        {
            List<Field> _list = new List<Field>();
            foreach (var container in fieldsCollection.SubContainer)
            {
                _list.AddRange(GetRecursive(container));
            }

            // Depth-first: the fields of sub-collections come before this collection's own fields.
            // A root with field X and a child holding Y gives Y, X.
            _list.AddRange(fieldsCollection);

            return _list;
        }
    }
}
