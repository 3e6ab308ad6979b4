// Stand-in for the CPI.DirectoryServices distinguished-name library (not served by the package registry
// here): parses a distinguished name into its parts and compares names part by part.

using System;
using System.Collections.Generic;
using System.Text;

namespace CPI.DirectoryServices
{
    /// <summary>
    /// A distinguished name such as <c>CN=PC01.corp.local</c> or <c>E=a@b.c, CN=Doe\, John, DC=corp</c>:
    /// <c>type=value</c> parts separated by commas. A comma escaped with a backslash, or inside a
    /// double-quoted value, belongs to the value.
    /// </summary>
    public class DN
    {
        #region construction and destruction

        /// <summary>
        /// Parses a distinguished name.
        /// </summary>
        /// <param name="dn">The distinguished name.</param>
        /// <exception cref="ArgumentNullException"><paramref name="dn"/> is null.</exception>
        /// <exception cref="ArgumentException">The name is malformed: an empty part, a part without '=',
        /// an empty type, an unterminated quote or a trailing backslash.</exception>
        public DN(string dn)
        {
            if (dn == null)
            {
                throw new ArgumentNullException(nameof(dn));
            }

            var type = new StringBuilder();
            var value = new StringBuilder();
            var inValue = false;
            var inQuotes = false;

            for (var i = 0; i < dn.Length; i++)
            {
                var c = dn[i];

                if (c == '\\')
                {
                    if (i + 1 >= dn.Length)
                    {
                        throw new ArgumentException("The distinguished name ends with a backslash.", nameof(dn));
                    }

                    (inValue ? value : type).Append(dn[++i]);
                }
                else if (inQuotes)
                {
                    if (c == '"')
                    {
                        inQuotes = false;
                    }
                    else
                    {
                        value.Append(c);
                    }
                }
                else if (c == ',')
                {
                    AddPart(type, value, inValue);
                    type.Clear();
                    value.Clear();
                    inValue = false;
                }
                else if (!inValue)
                {
                    if (c == '=')
                    {
                        inValue = true;
                    }
                    else
                    {
                        type.Append(c);
                    }
                }
                else if (c == '"')
                {
                    inQuotes = true;
                }
                else
                {
                    value.Append(c);
                }
            }

            if (inQuotes)
            {
                throw new ArgumentException("The distinguished name has an unterminated quote.", nameof(dn));
            }

            AddPart(type, value, inValue);
        }

        #endregion

        #region methods overriding

        /// <summary>
        /// Tells whether the object is a distinguished name with the same parts in the same order; types
        /// and values are compared ignoring case.
        /// </summary>
        /// <param name="obj">The object to compare with; null compares unequal.</param>
        public override bool Equals(object obj)
        {
            if (!(obj is DN other) || other._Parts.Count != _Parts.Count)
            {
                return false;
            }

            for (var i = 0; i < _Parts.Count; i++)
            {
                if (!StringComparer.OrdinalIgnoreCase.Equals(_Parts[i].Key, other._Parts[i].Key) ||
                    !StringComparer.OrdinalIgnoreCase.Equals(_Parts[i].Value, other._Parts[i].Value))
                {
                    return false;
                }
            }

            return true;
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            var hash = 17;
            foreach (var part in _Parts)
            {
                hash = hash * 31 + StringComparer.OrdinalIgnoreCase.GetHashCode(part.Key);
                hash = hash * 31 + StringComparer.OrdinalIgnoreCase.GetHashCode(part.Value);
            }

            return hash;
        }

        #endregion

        #region private methods

        private void AddPart(StringBuilder type, StringBuilder value, bool hasValue)
        {
            // A part without '=' is also what an empty part (two commas in a row, or an empty name) gives.
            if (!hasValue)
            {
                throw new ArgumentException("A part of the distinguished name has no '='.");
            }

            var partType = type.ToString().Trim();
            if (partType.Length == 0)
            {
                throw new ArgumentException("A part of the distinguished name has an empty type.");
            }

            _Parts.Add(new KeyValuePair<string, string>(partType, value.ToString().Trim()));
        }

        #endregion

        #region private fields

        private readonly List<KeyValuePair<string, string>> _Parts = new List<KeyValuePair<string, string>>();

        #endregion
    }
}
