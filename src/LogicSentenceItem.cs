/*
 * Models one row of a logic sentence: a field, an operator, an optional value and the And/Or
 * connective that joins it to the previous row. Groups derive from this type, so rows and groups
 * share one list. IFilterConverter is the contract for turning a stored filter back into such a
 * row.
 */
using C2Common;
using C2Common.EnumExtensions;
using ER.Shared.Settings.Filters;

namespace EVVEREL.LogicSentenceControl
{
    public class LogicSentenceItem
    {
        public Field Field { get; internal set; }

        public Operator Operator { get; internal set; }

        public object Value { get; internal set; }

        /// <summary>
        /// On a new row this defaults to And, the enum's first member.
        /// </summary>
        public LogicOperator LogicOperator { get; internal set; }

        /// <summary>
        /// Creates the blank row that the manager inserts for a new line. It stays invalid until a
        /// field and an operator are set.
        /// </summary>
        internal LogicSentenceItem()
        {

        }

        /// <summary>
        /// Field and operator are required; value may be null.
        /// </summary>
        public LogicSentenceItem(Field field, Operator opertator, object value)
        {
            Ensure.ParamNotNull(field, "field");
            Ensure.ParamNotNull(opertator, "opertator");

            Field = field;
            Operator = opertator;
            Value = value;
        }

        public override string ToString()
        {
            return string.Format("{0} {1} {2} {3}", this.LogicOperator, this.Field, this.Operator, Value);
        }

        public string RowName { get; internal set; }

        public virtual bool Valid
        {
            get
            {
                if((Field == null) || (Operator == null))
                {
                    return false;
                }

                // A value is required only when the operator has a value control. An operator
                // built without one is valid with a null value.
                if(Operator?.ValueControl != null)
                {
                    return Value != null;
                }

                return true;
            }
        }
    }

    public interface IFilterConverter
    {
        LogicSentenceItem ConvertToSentenceItem(Filter filter);
    }

    #region EnumInsertDirection

    enum EnumInsertDirection
    {
        Above,
        Below
    };
    #endregion

    #region LogicOperatorEnum

    /// <summary>
    /// Logic operators.
    /// </summary>
    public enum LogicOperator
    {
        /// <summary>
        /// Logical And (conjunction).
        /// </summary>
        [EnumDescription("And")]
        And,

        /// <summary>
        /// Logical Or (disjunction).
        /// </summary>
        [EnumDescription("Or")]
        Or,

        /// <summary>
        /// Invalid (not connected to sentence, i.e. first or last item not in group).
        /// </summary>
        [EnumDescription("")]
        None
    }
    #endregion
}
