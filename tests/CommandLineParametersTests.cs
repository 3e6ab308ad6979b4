/*
 * Checks that a command line string is split into named parameters.
 */
using Xunit;
using Zenlelio.WELVIREL.PiWeb.Common.CommandLine;

namespace Zenlelio.WELVIREL.PiWeb.LicensingClient.Tests
{
    public class CommandLineParametersTests
    {
        [Fact]
        public void Parameters_AreReadWithValuesQuotesAndAnyCase()
        {
            // Only tokens starting with - or / are parameters; the program path and the bare word
            // are not. The value follows = or :, and the quoted token keeps its space.
            var parameters = new CommandLineParameters("/usr/bin/Program.exe WELVIREL_PiWeb_Planner2 -AllowedLicense=A;B /nomagicfile \"-Name:with space\"");

            // Names are looked up in any case.
            Assert.Equal("A;B", parameters["allowedlicense"]);
            Assert.True(parameters.Contains("NoMagicFile"));
            Assert.Equal("with space", parameters["name"]);
            Assert.False(parameters.Contains("usr/bin/Program.exe"));
            Assert.False(parameters.Contains("WELVIREL_PiWeb_Planner2"));
            // An absent parameter gives null, not an exception.
            Assert.Null(parameters["nolicensecertificates"]);
        }
    }
}
