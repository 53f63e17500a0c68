/*
 * Abstract base for a named field that a sentence row can test; each subclass supplies the
 * operators it allows. Two fields count as the same when their names match ignoring case, and ==,
 * Equals and GetHashCode all follow that one rule, so fields behave the same in comparisons, lists
 * and hash-based collections.
 */
using System;
using System.Collections.Generic;
using C2Common;

namespace EVVEREL.LogicSentenceControl
{
    public abstract class Field
    {
        public string Name { get; }
        public string Description { get; }

        public abstract IEnumerable<Operator> Operators { get; }

        /// <summary>
        /// When true, the fields context menu adds a separator right after this field.
        /// </summary>
        public bool SepareteFromNext { get; set; }

        public Field(string strName, string strDescription)
        {
            // Name must be non-empty because equality and hashing rest on it; Description is not
            // checked and may be null.
            Ensure.ParamNotNullOrEmpty(strName, "strName");
            Name = strName;
            Description = strDescription;
        }
        
        public static bool operator ==(Field left, Field right)
        {
            if (object.ReferenceEquals(left, right))
            {
                return true;
            }

            if (object.ReferenceEquals(left, null) || object.ReferenceEquals(right, null))
            {
                return false;
            }

            // Example: fields named "Price" and "PRICE" are equal even when they are different
            // instances of different subclasses.
            return string.Compare(left.Name, right.Name, StringComparison.OrdinalIgnoreCase) == 0;
        }

        public static bool operator !=(Field left, Field right)
        {
            return !(left == right);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            Field other = obj as Field;
            if (object.ReferenceEquals(null, other))
            {
                return false;
            }

            return this == other;
        }

        /// <summary>
        /// Hashes the Name the way equality compares it, so equal fields hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            return StringComparer.OrdinalIgnoreCase.GetHashCode(Name);
        }
    }
}
