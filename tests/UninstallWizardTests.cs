/*
 * Installs a package by opening the form with its path, then walks the uninstall wizard in a
 * second form and checks that the game folder is back as it was. Uninstall is chosen by checking
 * rbUninstall before the intro page's Next handler runs. The second test takes the same path on a
 * game with nothing installed and reads the warning shown instead of a list.
 */
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using RailSim_Package_Manager;
using Xunit;

namespace PackageManager.Tests
{
    public class UninstallWizardTests
    {
        [Fact]
        public void UninstallWizardRemovesThePackageAndRestoresWhatItReplaced()
        {
            using (Game game = new Game())
            {
                game.Write("Content/Shared.txt", "from the game\n");
                Ui.Open(Rpk.Standard(Path.Combine(game.Root, "Route1.rpk"))).Dispose();
                using (Form1 form = Ui.Open())
                {
                    Ui.Get<RadioButton>(form, "rbUninstall").Checked = true;
                    Ui.Click(form, "NextIntroClick");
                    // The uninstall folder box already holds the game folder without any typing.
                    Assert.Equal(game.Folder, Ui.Text(form, "uninstallDirectoryLabelInstall"));
                    Ui.Click(form, "NextUChooseDirectoryClick");
                    CheckedListBox list = Ui.Get<CheckedListBox>(form, "uninstallPackagesListBox");
                    Assert.Single(list.Items);
                    // The list's key-press handler is called with a plain letter before the item
                    // is checked, as a key press on the list would arrive. After the check, Next
                    // is enabled.
                    typeof(Form1).GetMethod("chooseUPackageEnter", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { list, new KeyPressEventArgs('a') });
                    list.SetItemChecked(0, true);
                    Assert.True(Ui.Enabled(form, "nextUBrowsePackages"));
                    Ui.Click(form, "NextUBrowsePackagesClick");
                    Ui.Click(form, "UninstallClick");
                    Ui.Click(form, "NextuUninstallationClick");
                    Assert.True(Ui.Visible(form, "SuccesfullInstallPanel"));
                    Assert.Equal("Uninstallation succesful!", Ui.Text(form, "finishedInfo2"));
                }

                // Uninstalling restores Shared.txt from its .bak and deletes the backup. It
                // removes the route folder and the route's record while the stock route stays, and
                // PackageUninstallInfo goes once its last log is gone.
                Assert.Equal("from the game\n", game.Read("Content/Shared.txt"));
                Assert.False(File.Exists(game.File("Content/Shared.txt.bak")));
                Assert.False(Directory.Exists(game.File("Content/Routes/" + Rpk.Route)));
                string routes = game.Read("Content/Routes.xml");
                Assert.DoesNotContain(Rpk.Route, routes);
                Assert.Contains(Rpk.StockRoute, routes);
                Assert.False(Directory.Exists(game.File("PackageUninstallInfo")));
            }
        }

        [Fact]
        public void UninstallListWarnsWhenNoPackageIsInstalled()
        {
            using (Game game = new Game())
            using (Form1 form = Ui.Open())
            {
                Ui.Get<RadioButton>(form, "rbUninstall").Checked = true;
                Ui.Click(form, "NextIntroClick");
                Ui.Click(form, "NextUChooseDirectoryClick");
                // With no logs, the list and its Next button are both disabled.
                Assert.Equal("You have no RailSim packages currently installed", Ui.Text(form, "noPackagesInstalledWarning"));
                Assert.False(Ui.Enabled(form, "uninstallPackagesListBox"));
                Assert.False(Ui.Enabled(form, "nextUBrowsePackages"));
            }
        }
    }
}
