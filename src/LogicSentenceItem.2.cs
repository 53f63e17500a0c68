using C2Common;
using C2Common.EnumExtensions;
using ER.Shared.Settings.Filters;

namespace EVVEREL.LogicSentenceControl
{
    /// <summary>
    /// Builds a sentence row from a Filter.
    /// </summary>
    public interface IFilterConverter
    {
        LogicSentenceItem ConvertToSentenceItem(Filter filter);
    }

    #region EnumInsertDirection

    /// <summary>
    /// Where a new row goes relative to an existing one.
    /// </summary>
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
