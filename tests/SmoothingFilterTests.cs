/*
 * Checks that SmoothingFilter returns its inputs unchanged until the window is full, then returns
 * the five-point least-squares value for the window's centre sample. Setting Width or calling
 * Clear starts a new window.
 */
using Rbr.Util;
using Xunit;

namespace Rbr.Telemetry.Tests
{
    public class SmoothingFilterTests
    {
        [Fact]
        public void PassesValuesUntilTheWindowIsFullThenGivesTheLeastSquaresValue()
        {
            var filter = new SmoothingFilter(4);
            Assert.Equal(5, filter.Width);

            foreach (var value in new[] { 1.0, 2.0, 4.0, 8.0 })
                Assert.Equal(value, filter.AppendAndSmooth(value));
            // Gives 137/35 ≈ 3.914, which is near the centre sample 4 and not the newest 16, so
            // the output lags two samples.
            Assert.Equal((-3 * 1 + 12 * 2 + 17 * 4 + 12 * 8 - 3 * 16) / 35.0, filter.AppendAndSmooth(16.0), 9);
            Assert.Equal((-3 * 2 + 12 * 4 + 17 * 8 + 12 * 16 - 3 * 0) / 35.0, filter.AppendAndSmooth(0.0), 9);

            filter.Width = 3; // a new width fills its window anew
            Assert.Equal(1.0, filter.AppendAndSmooth(1.0));
            Assert.Equal(2.0, filter.AppendAndSmooth(2.0));
            // A quadratic fitted through three points passes through all of them, so the
            // three-point value is just the centre sample 2.
            Assert.Equal(2.0, filter.AppendAndSmooth(4.0), 9);

            filter.Clear();
            Assert.Equal(7.0, filter.AppendAndSmooth(7.0));
        }
    }
}
