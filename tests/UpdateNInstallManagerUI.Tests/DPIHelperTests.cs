using Xunit;

namespace Ixtelin.UpdateNInstallManagerUI.Tests
{
    public class DPIHelperTests
    {
        [Fact]
        public void MulDiv_ScalesAPixelPositionToWpfUnitsAtTheScreenDpi()
        {
            // 150% (144 dpi): the cursor at pixel 1800 is 1200 WPF units from the left.
            Assert.Equal(1200.0, DPIHelper.MulDiv(1800, 144, 96));
        }
    }
}
