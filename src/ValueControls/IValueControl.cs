using System.Collections.Generic;

namespace EVVEREL.LogicSentenceControl.ValueControls
{
    /// <summary>
    /// Provides a value (input) control for a expression.
    /// </summary>
    public interface IValueControl
    {
        /// <summary>
        /// Checks whether the string contains usable data to be used in an expression.
        /// </summary>
        /// <param name="value">The data to check for usability</param>
        /// <returns>true if the argument contains usable data</returns>
        bool Validate(object value);
    }

    /// <summary>
    /// Provides a value (input) control for a expression where alternative is to provide
    /// value from pre-selected predifined list of options.
    /// </summary>
    public interface IValueControlOptions : IValueControl
    {
        /// <summary>
        /// ValueControlOptionsVM calls this once and calls ToString on every entry, so entries must
        /// not be null.
        /// </summary>
        List<object> GetOptions();

        /// <summary>
        /// ValueControlOptionsVM reads this on every get of IsEditable. ValueControlCustomVM reads
        /// the matching property only once.
        /// </summary>
        bool IsManualEditAllowed { get; }
    }

    /// <summary>
    /// Provides a custom value (input) control for a expression.
    /// </summary>
    public interface IValueControlCustom : IValueControl
    {
        /// <summary>
        /// Opens a dialog to edit the value. 
        /// </summary>
        /// <param name="value">The current value.</param>
        /// <returns>Updated value.</returns>
        object Edit(object value);

        /// <summary>
        /// Text to show on the button to invoke custom control. 
        /// </summary>
        string ButtonCaption { get; }

        /// <summary>
        /// Whether a manually entered value is allowed. 
        /// </summary>
        bool IsManualEditAllowed { get; }
    }
}
