#region File header

// ABSTRACT
// Strings are often fix length and their location are included in the 
// object (often) by their format. This is a string layout attribute 
// object that allows us to place custom attributes on the property 
// of our object that indicates the start & end characters of the 
// actual string in the bigger resulting string.

#endregion File header

#region namespaces

using System;
using System.Diagnostics.CodeAnalysis;

#endregion namespaces

namespace TALDANEX.ParserUtils
{
    /// <summary>
    /// Strings are often fix length and their location are included in the
    /// object (often) by their format. This is a string layout attribute
    /// object that allows us to place custom attributes on the property
    /// of our object that indicates the start & end characters of the
    /// actual string in the bigger resulting string.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = false)]
    [SuppressMessage("Microsoft.Design", "CA1019:DefineAccessorsForAttributeArguments",
        Justification = "Property arguments assumed thread-safe as they can only be changed by code.")]
    public sealed class StringLayoutAttribute : Attribute
    {
        /// <summary>
        /// Start position in the string
        /// </summary>
        private int _startPosition;

        /// <summary>
        /// End position in the string
        /// </summary>
        private int _endPosition;

        /// <summary>
        /// Initializes a new instance of the
        /// <see cref="StringLayoutAttribute"/> class.
        /// </summary>
        /// <param name="startPosition">The start position.</param>
        /// <param name="endPosition">The end position.</param>
        public StringLayoutAttribute(int startPosition, int endPosition)
        {
            // Positions are zero-based and inclusive, so the field width is End - Start + 1. For
            // example, (10, 19) covers ten characters and (3, 3) covers one.
            if (startPosition >= 0 && endPosition >= startPosition)
            {
                _startPosition = startPosition;
                _endPosition = endPosition;
            }
            else
            {
                throw new ArgumentException("StartPosition must be > 0 and EndPosition " +
                                            "must be greater than or equal to StartPosition");
            }
        }

        /// <summary>
        /// Gets or sets the start position.
        /// </summary>
        /// <value>The start position.</value>
        public int StartPosition
        {
            get
            {
                return _startPosition;
            }
            set
            {
                // These setters accept any value. Only the constructor checks the range.
                _startPosition = value;
            }
        }

        /// <summary>
        /// Gets or sets the end position.
        /// </summary>
        /// <value>The end position.</value>
        public int EndPosition
        {
            get
            {
                return _endPosition;
            }
            set
            {
                _endPosition = value;
            }
        }
    }
}
