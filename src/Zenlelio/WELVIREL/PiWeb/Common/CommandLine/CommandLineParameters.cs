using System;
using System.Collections.Generic;
using System.Text;

namespace Zenlelio.WELVIREL.PiWeb.Common.CommandLine
{
    /// <summary>
    /// The parameters of a command line: tokens of the form <c>-name</c> or <c>/name</c>, each with an
    /// optional value after <c>=</c> or <c>:</c>. The first token, the program, is skipped; double quotes
    /// group a token and are removed; names ignore case.
    /// </summary>
    public class CommandLineParameters
    {
        #region Private Fields

        private readonly Dictionary<string, string> _Parameters = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        #endregion

        #region Constructors

        /// <summary>
        /// Parses the given command line.
        /// </summary>
        /// <param name="commandLine">The whole command line, beginning with the program.</param>
        public CommandLineParameters(string commandLine)
        {
            var tokens = Tokenize(commandLine ?? string.Empty);
            for (var i = 1; i < tokens.Count; i++)
            {
                var token = tokens[i];
                if (token.Length < 2 || (token[0] != '-' && token[0] != '/'))
                    continue;

                var separator = token.IndexOfAny(new[] { '=', ':' }, 1);
                if (separator < 0)
                    _Parameters[token.Substring(1)] = string.Empty;
                else if (separator > 1)
                    _Parameters[token.Substring(1, separator - 1)] = token.Substring(separator + 1);
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the value of the parameter <paramref name="name"/>: an empty string when it has no value,
        /// <c>null</c> when it is not given.
        /// </summary>
        /// <param name="name">The parameter name, without its leading - or /.</param>
        public string this[string name]
        {
            get
            {
                string value;
                return _Parameters.TryGetValue(name, out value) ? value : null;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Tells whether the parameter <paramref name="name"/> is given.
        /// </summary>
        /// <param name="name">The parameter name, without its leading - or /.</param>
        /// <returns><c>true</c> if the command line holds the parameter.</returns>
        public bool Contains(string name)
        {
            return _Parameters.ContainsKey(name);
        }

        #endregion

        #region Private Methods

        private static List<string> Tokenize(string commandLine)
        {
            var tokens = new List<string>();
            var current = new StringBuilder();
            var inQuotes = false;
            var inToken = false;

            foreach (var c in commandLine)
            {
                if (c == '"')
                {
                    inQuotes = !inQuotes;
                    inToken = true;
                }
                else if (char.IsWhiteSpace(c) && !inQuotes)
                {
                    if (inToken)
                        tokens.Add(current.ToString());
                    current.Clear();
                    inToken = false;
                }
                else
                {
                    current.Append(c);
                    inToken = true;
                }
            }

            if (inToken)
                tokens.Add(current.ToString());

            return tokens;
        }

        #endregion
    }
}
