/*
 * Event data carrying the field picked from the fields menu, which is never null.
 */
using System;
using C2Common;

namespace EVVEREL.LogicSentenceControl.View
{
    internal class FieldSelectedEventArgs: EventArgs
    {
        public Field FieldSelected { get; }

        public FieldSelectedEventArgs(Field field)
        {
            Ensure.ParamNotNull(field, "field");

            this.FieldSelected = field;
        }
    }
}
