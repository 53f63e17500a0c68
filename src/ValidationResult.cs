/*
 * Holds the outcome of checking a row's value. Success comes from the parameterless constructor;
 * an error has a type and a message.
 */
using System;
using C2Common;

namespace EVVEREL.LogicSentenceControl
{
    public class ValidationResult
    {
        public bool Valid { get; }

        public string ErrorMessage { get; }

        public ValidationErrorType ErrorType { get; }

        public ValidationResult()
        {
            Valid = true;
        }

        /// <summary>
        /// Public callers can report only value errors, because the typed constructor is internal.
        /// </summary>
        public ValidationResult(string strInvalidValueErrorMsg)
        {
            Ensure.ParamNotNullOrEmpty(strInvalidValueErrorMsg, "strInvalidValueErrorMsg");

            ErrorType = ValidationErrorType.ValueInvalid;
            ErrorMessage = strInvalidValueErrorMsg;
        }

        internal ValidationResult(ValidationErrorType type, string strErrorMessage)
        {
            Ensure.ParamNotNullOrEmpty(strErrorMessage, "strErrorMessage");

            // None is reserved for success, so an error result must name a real type.
            if (type == ValidationErrorType.None)
            {
                throw new ArgumentException("Error type has to be defined.");
            }

            ErrorMessage = strErrorMessage;
            ErrorType = type;
        }

        public enum ValidationErrorType
        {
            None,
            FieldNotDefined,
            OperatorNotDefined,
            ValueInvalid,
        }
    }
}
