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
using System.Reflection;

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
    public abstract class StringLayoutUtility
    {
        #region Nested Type: TrimInputMode

        /// <summary>
        /// Determines whether to TrimStart or TrimEnd... or both.
        /// </summary>
        public enum TrimInputMode
        {
            /// <summary>
            /// Return what we receive, don't try to trim its start or end.
            /// </summary>
            NoTrim,

            /// <summary>
            /// Trim from both the start and end.
            /// </summary>
            Trim,

            /// <summary>
            /// Just trim from the start.
            /// </summary>
            TrimStart,

            /// <summary>
            /// Just trim from the end.
            /// </summary>
            TrimEnd
        } ;

        #endregion

        #region Private Fields

        /// <summary>
        /// Defines the way the input will be trimmed.
        /// </summary>
        private TrimInputMode _trimInput;

        /// <summary>
        /// The character to use for padding values.
        /// </summary>
        private char _paddingChar = ' ';

        #endregion

        /// <summary>
        /// Determines if the object is valid.
        /// </summary>
        /// <returns></returns>
        public abstract bool IsValid();

        /// <summary>
        /// Gets or sets the force mode.
        /// </summary>
        /// <value>The force mode.</value>
        public TrimInputMode TrimInput
        {
            get
            {
                return _trimInput;
            }
            set
            {
                _trimInput = value;
            }
        }

        /// <summary>
        /// Gets or sets the character used for padding fields to
        /// the length expected when outputting the flat file record.
        /// </summary>
        /// <value>The padding char.</value>
        public char PaddingChar
        {
            get
            {
                return _paddingChar;
            }
            set
            {
                _paddingChar = value;
            }
        }

        /// <summary>
        /// Parses the specified line.
        /// </summary>
        /// <param name="input">The input string.</param>
        public void Parse(string input)
        {
            // Null or empty input leaves every property as it was.
            if (!string.IsNullOrEmpty(input))
            {
                // Only public properties are found. Each one that carries StringLayoutAttribute
                // must be a writable string property, because SetValue is given a string.
                PropertyInfo[] properties = this.GetType().GetProperties();
                foreach (PropertyInfo property in properties)
                {
                    object[] attributes = property.GetCustomAttributes(true);
                    foreach (Attribute attribute in attributes)
                    {
                        StringLayoutAttribute sla = attribute as StringLayoutAttribute;
                        if (sla != null)
                        {
                            string fieldValue = string.Empty;

                            // A field that starts past the end of the input gets an empty string,
                            // and one that runs past the end is cut short. E.g. Start 2, End 5
                            // gives "CDEF" from "ABCDEFG" and "C" from "ABC".
                            if (sla.StartPosition <= input.Length - 1)
                            {
                                // Length = End - Start + 1, limited to what is left of the input
                                fieldValue = input.Substring(sla.StartPosition,
                                                             Math.Min(sla.EndPosition - sla.StartPosition + 1,
                                                                      input.Length - sla.StartPosition));
                            }

                            // NoTrim has no case here, so the text is kept as it was cut.
                            switch (_trimInput)
                            {
                                case TrimInputMode.Trim:
                                    fieldValue = fieldValue.Trim();
                                    break;

                                case TrimInputMode.TrimStart:
                                    fieldValue = fieldValue.TrimStart();
                                    break;

                                case TrimInputMode.TrimEnd:
                                    fieldValue = fieldValue.TrimEnd();
                                    break;
                            }

                            property.SetValue(this, fieldValue, null);

                            // only one of the attributes will be valid for each property.
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Outputs this object in a correctly padded record layout.
        /// </summary>
        /// <returns>Returns a string with properties arranged according
        /// to their start/end position descriptors.</returns>
        public override string ToString()
        {
            string result = string.Empty;
            PropertyInfo[] properties = GetType().GetProperties();
            foreach (PropertyInfo property in properties)
            {
                object[] attributes = property.GetCustomAttributes(false);

                foreach (Attribute attribute in attributes)
                {
                    if (attribute is StringLayoutAttribute)
                    {
                        StringLayoutAttribute sla = (StringLayoutAttribute) attribute;
                        // A null value is written as padding only.
                        string fieldValue = (string) property.GetValue(this, null) ?? string.Empty;

                        // Pads the record out to the field's start so that prefix can be cut from
                        // it.
                        if (sla.StartPosition > 0 && result.Length < sla.StartPosition)
                        {
                            result = result.PadRight(sla.StartPosition, PaddingChar);
                        }

                        string prefix = string.Empty;
                        string suffix = string.Empty;

                        if (sla.StartPosition > 0)
                        {
                            prefix = result.Substring(0, sla.StartPosition);
                        }
                        // Text already placed beyond this field is kept as the suffix, so fields
                        // give the same record in any property order.
                        if (result.Length > (sla.EndPosition + 1))
                        {
                            suffix = result.Substring(sla.EndPosition + 1);
                        }
                        // Short values are padded to the field width, long ones cut to it.
                        if (fieldValue.Length < ((sla.EndPosition - sla.StartPosition) + 1))
                        {
                            fieldValue =
                                fieldValue.PadRight((sla.EndPosition - sla.StartPosition) + 1, PaddingChar);
                        }
                        else
                        {
                            fieldValue = fieldValue.Substring(0, (sla.EndPosition - sla.StartPosition) + 1);
                        }

                        // E.g. field A at (0, 4) = "AB" and field B at (5, 7) = "X" build "AB   X
                        // " with the default space padding.
                        result = prefix + fieldValue + suffix;

                        // only one of the attributes will be valid for each property, 
                        // so drop out of this foreach as soon as we find a match.
                        break;
                    }
                }
            }

            return result;
        }
    }
}
