/*
 * Fixes how GetFormatStringForNumber builds a format: one "0" per integer digit, a point, then one
 * "0" per fractional digit.
 */
using Quabetro.Visualization;
using Xunit;

namespace SolleNix.Tests
{
    public class NumberFormatTests
    {
        [Fact]
        public void FormatHasOneZeroPerDigitOnEachSideOfThePoint()
        {
            Assert.Equal("00.000", new SolleNixUtils().GetFormatStringForNumber(2, 3));
        }

        [Fact]
        public void ZeroOrNegativeCountsAddNoDigits()
        {
            var utils = new SolleNixUtils();

            Assert.Equal(".", utils.GetFormatStringForNumber(0, 0));
            // A count of -1 adds no zeros, which leaves ".00".
            Assert.Equal(".00", utils.GetFormatStringForNumber(-1, 2));
            Assert.Equal("000.", utils.GetFormatStringForNumber(3, -4));
        }
    }
}
