namespace Zenlelio.WELVIREL.PiWeb.LicensingClient.Infrastructure.PiWeb.Filter
    {
    using System;
    using System.Collections.Generic;

    using Common.CommandLine;
    using Core;

    /// <summary>
    /// Allows only a certain set of license options. These option can be injected using command line arguments.
    /// </summary>
    public class CommandLineLicenseOptionFilter : ILicenseOptionFilter
        {
        #region Constructors

        /// <summary>
        /// Creates a new instance.
        /// </summary>
        /// <param name="parameterName">The parameter containing a set of option by a ';' separated list.
        /// The set of allowed options can contain any arbitrary options.</param>
        /// <exception cref="ArgumentNullException"><paramref name="parameterName"/> is <c>null</c>.</exception>
        /// <exception cref="ArgumentOutOfRangeException"><paramref name="parameterName"/> is empty.</exception>
        public CommandLineLicenseOptionFilter(string parameterName)
            {
            // The constructor reads the command line once. Later changes to the process arguments
            // are not seen by this filter.
            if (parameterName == null)
                {
                throw new ArgumentNullException(nameof(parameterName));
                }

            // Null is rejected above, so this test only catches the empty string.
            if (string.IsNullOrEmpty(parameterName))
                {
                throw new ArgumentOutOfRangeException(nameof(parameterName), "Parameter cannot be empty string.");
                }

            CommandLineParameters commandLineParameters = new CommandLineParameters(Environment.CommandLine);
            if (!commandLineParameters.Contains(parameterName))
                {
                // _IsActive stays false, so AllowOption accepts every option.
                return; // No filter active
                }

            // Retrieve command line value for optionList
            string optionList = commandLineParameters[parameterName];
            // Empty entries are kept and duplicates collapse in the set. For example "A;B;A"
            // allows exactly "A" and "B".
            string[] options = optionList.Split(';');
            foreach (string option in options)
                {
                _AllowedOptions.Add(option);
                }

            _IsActive = true;
            }

        #endregion

        #region Implementation of ILicenseOptionFilter

        /// <inheritdoc cref="ILicenseOptionFilter.AllowOption" />
        public bool AllowOption(string option)
            {
            if (!_IsActive)
                {
                return true; // No filter active.
                }

            // Matching uses the default HashSet comparer, which is exact and case-sensitive.
            return _AllowedOptions.Contains(option);
            }

        #endregion

        #region Fields

        private readonly bool _IsActive;

        private readonly HashSet<string> _AllowedOptions = new HashSet<string>();

        #endregion
        }
    }
