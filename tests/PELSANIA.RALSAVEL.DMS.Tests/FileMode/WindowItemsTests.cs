using Xunit;

namespace PELSANIA.RALSAVEL.DMS.Tests.FileMode
{
    public class WindowItemsTests
    {
        [Fact]
        public void CloseFromTheApplicationMenuEndsTheProgram()
        {
            using (var folder = new TestFolder())
            using (var window = new FileModeMainWindow(folder))
            {
                window.Click("Koniec pracy");
                Assert.True(window.WaitClosed());
            }
        }
    }
}
