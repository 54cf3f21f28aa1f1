using Xunit;

namespace Ixtelin.UpdateNInstallManagerUI.Tests
{
    public class LocalizationTests
    {
        [Fact]
        public void Localize_ReplacesTheStatusWordWithItsEmbeddedText()
        {
            Assert.Equal("Step 2: Nothing to do", Localization.Localize("Step 2: NothingToDo"));
        }

        [Fact]
        public void Localize_TranslatesOnlyTheFirstListedWordFound()
        {
            // DownloadFailed is listed before NothingToDo, whatever their order in the text.
            Assert.Equal("NothingToDo after Download failed", Localization.Localize("NothingToDo after DownloadFailed"));
            // DownloadFailed and InstallationFailed are taken whole, not as the word Failed.
            Assert.Equal("Installation failed", Localization.Localize("InstallationFailed"));
        }

        [Fact]
        public void Localize_ReturnsNullWhereNoListedWordStandsCaseSensitively()
        {
            Assert.Null(Localization.Localize("Starting"));
            Assert.Null(Localization.Localize("nothingtodo"));
        }
    }
}
