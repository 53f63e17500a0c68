/*
 * Abstract base for a comparison operator offered for a field; subclasses turn a field and value
 * into a filter through GetAsFilter. An operator may carry a value control, which means the row
 * needs a value; without one, the row's Value may stay null. Like fields, operators are equal when
 * their names match ignoring case, and ==, Equals and GetHashCode keep that rule consistent.
 */
using System;
using EVVEREL.LogicSentenceControl.Properties;
using EVVEREL.LogicSentenceControl.ValueControls;
using C2Common;
using ER.Shared.Settings.Filters;

namespace EVVEREL.LogicSentenceControl
{
    public abstract class Operator
    {
        public IValueControl ValueControl { get; }

        public string Name { get; }

        public Operator(string strName, IValueControl valueControl)
        {
            Ensure.ParamNotNullOrEmpty(strName, "strName");
            Ensure.ParamNotNull(valueControl, "valueControl");

            Name = strName;
            ValueControl = valueControl;
        }

        /// <summary>
        /// Use this form for operators that take no value. ValueControl stays null, so
        /// LogicSentenceItem.Valid does not demand a value.
        /// </summary>
        public Operator(string strName)
        {
            Ensure.ParamNotNullOrEmpty(strName, "strName");

            Name = strName;
            ValueControl = null;
        }

        public override string ToString()
        {
            return Name;
        }

        public abstract Filter GetAsFilter(Field field, object value);

        /// <summary>
        /// The default check only rejects a missing value, and subclasses may override it. Success
        /// is returned as the parameterless result, whose Valid is true.
        /// </summary>
        public virtual ValidationResult ValidateValueControl(object value)
        {
            if (value == null)
            {
                // Uses the internal constructor so the error carries the ValueInvalid type.
                return new ValidationResult(ValidationResult.ValidationErrorType.ValueInvalid, Resources.IDS_ERR_NO_VALUE_DEFINED);
            }

            return new ValidationResult();
        }

        public static bool operator ==(Operator left, Operator right)
        {
            if (object.ReferenceEquals(left, right))
            {
                return true;
            }

            if (object.ReferenceEquals(left, null) || object.ReferenceEquals(right, null))
            {
                return false;
            }

            // Example: "Equals" and "equals" match, so two separate instances are interchangeable
            // in Contains or as dictionary keys.
            return string.Compare(left.Name, right.Name, StringComparison.OrdinalIgnoreCase) == 0;
        }

        public static bool operator !=(Operator left, Operator right)
        {
            return !(left == right);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            Operator other = obj as Operator;
            if(object.ReferenceEquals(null, other))
            {
                return false;
            }

            return this == other;
        }

        /// <summary>
        /// Hashes the Name the way equality compares it, so equal operators hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            return StringComparer.OrdinalIgnoreCase.GetHashCode(Name);
        }
    }
}
