/*
 * Checks that the undo step count falls back to its default of 20 when the test configuration
 * leaves it unset.
 */
using ElvoZa.QuickTableMaker.Client.BLayer;
using Xunit;

namespace ElvoZa.QuickTableMaker.Client.Tests
{
    public class ConfigureManagerTests
    {
        [Fact]
        public void RevertStepCount_WhenMissingFromTheConfig_KeepsItsDefault()
        {
            // tests/App.config has no RevertStepCount; undo keeps 20 steps.
            Assert.Equal(20, ConfigureManager.RevertStepCountValue);
        }
    }
}
