/*
 * UmgebungsInfo names Windows 7 for version 6.1 and gives an empty name for 10.0; Info on the test
 * system also gives an empty name.
 */
using Sollavex.Support;
using Xunit;

namespace Sollavex.Tests
{
    public class SupportTests
    {
        [Fact]
        public void BetriebsystemNameNurFürBekannteVersionen()
        {
            Assert.Equal("Windows 7", new UmgebungsInfo("6.1").BetriebsystemName);
            Assert.Equal("", new UmgebungsInfo("10.0").BetriebsystemName);
            Assert.Equal("", new Info().UmgebungsInfos.BetriebsystemName);
        }
    }
}
