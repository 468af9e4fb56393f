/*
 * Checks what the program does on start for each kind of argument: none, an unknown one,
 * -Uninstall, package paths and -NoButtons. Some tests build Form1 in the test process through
 * Ui.Open, which passes the arguments and shows the form. Others run the built program as a
 * separate process and check only its exit code and the files it wrote. Tests run one at a time
 * because every Game in a run uses the same root path and sets the process-wide
 * MONO_REGISTRY_PATH.
 */
using System.IO;
using RailSim_Package_Manager;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PackageManager.Tests
{
    public class StartTests
    {
        [Fact]
        public void NoArgumentOpensOnTheIntroductionPage()
        {
            using (Form1 form = Ui.Open())
            {
                Assert.True(Ui.Visible(form, "IntroductionPanel"));
                Assert.False(Ui.Visible(form, "InstallChoosePackagePanel"));
                Assert.False(Ui.Visible(form, "UninstallBrowsePackagesPanel"));
                Assert.Equal("RailSim Package Manager", form.Text);
            }
        }

        [Fact]
        public void AnArgumentThatIsNeitherAPackageNorAFlagExitsWithCode6()
        {
            // A path to a missing .rpk, and -Silent with no package after it, both end with exit
            // code 6.
            Assert.Equal(6, Game.RunProgram("no-such-file.rpk"));
            Assert.Equal(6, Game.RunProgram("-Silent"));
        }

        [Fact]
        public void UninstallFlagOpensOnTheRegistryFoldersInstalledPackages()
        {
            using (Game game = new Game())
            {
                // Opening the form with a package path installs it at once. Disposing the form
                // right away leaves the log that the -Uninstall list reads.
                Ui.Open(Rpk.Standard(Path.Combine(game.Root, "Route1.rpk"))).Dispose();
                using (Form1 form = Ui.Open("-Uninstall"))
                {
                    Assert.False(Ui.Visible(form, "IntroductionPanel"));
                    Assert.True(Ui.Visible(form, "UninstallBrowsePackagesPanel"));
                    var list = Ui.Get<System.Windows.Forms.CheckedListBox>(form, "uninstallPackagesListBox");
                    // The list holds FileInfo items for the .inf logs, one per installed package,
                    // and Next stays disabled while none is checked.
                    Assert.Equal("Route1.inf", Assert.IsType<FileInfo>(Assert.Single(list.Items)).Name);
                    Assert.False(Ui.Enabled(form, "nextUBrowsePackages"));
                }
            }
        }

        [Fact]
        public void PackagePathsInstallAtOnceAndCreateRoutesXmlWhereThereIsNone()
        {
            using (Game game = new Game())
            {
                // With Routes.xml deleted, the install must create it with the new route and leave
                // no file ending in Routes.xml anywhere under Content/Routes.
                File.Delete(game.File("Content/Routes.xml"));
                using (Form1 form = Ui.Open(Rpk.Standard(Path.Combine(game.Root, "Route1.rpk"))))
                {
                    Assert.True(Ui.Visible(form, "InstallationPanel"));
                    Assert.Equal("Installation Complete", Ui.Text(form, "CurrentInstallingFile"));
                    Assert.True(Ui.Enabled(form, "nextiInstallation"));
                }
                Assert.Contains(Rpk.Route, game.Read("Content/Routes.xml"));
                Assert.Empty(Directory.GetFiles(game.File("Content/Routes"), "*Routes.xml", SearchOption.AllDirectories));
                // The log starts with the route count and ID, so route lines come first.
                Assert.StartsWith("IDNO 1\nID " + Rpk.Route, game.Read("PackageUninstallInfo/Route1.inf"));
            }
        }

        [Fact]
        public void PackagePathsInstallGoesOnWhenRoutesXmlCannotBeWritten()
        {
            using (Game game = new Game())
            {
                string routes = game.File("Content/Routes.xml");
                // chattr +i makes Routes.xml immutable, which blocks writes even for root. The
                // finally block clears the flag, because Dispose only resets ordinary attributes
                // before it deletes the folder.
                Assert.Equal(0, Game.Run("chattr", "+i \"" + routes + "\""));
                try
                {
                    using (Form1 form = Ui.Open(Rpk.Standard(Path.Combine(game.Root, "Route1.rpk"))))
                    {
                        Assert.Equal("Installation Complete", Ui.Text(form, "CurrentInstallingFile"));
                    }
                }
                finally
                {
                    Game.Run("chattr", "-i \"" + routes + "\"");
                }
                // The install still completes: Routes.xml lacks the route, but the route's files
                // are extracted.
                Assert.DoesNotContain(Rpk.Route, game.Read("Content/Routes.xml"));
                Assert.Equal("tree\n", game.Read("Content/Routes/" + Rpk.Route + "/Scenery/tree.txt"));
            }
        }

        [Fact]
        public void NoButtonsInstallsEveryPackageAndExits()
        {
            using (Game game = new Game())
            {
                string first = Rpk.Standard(Path.Combine(game.Root, "Route1.rpk"));
                string second = Rpk.Make(Path.Combine(game.Root, "Extra.rpk"), "\\Content\\Extra.txt", "extra\n");
                // Both quoted paths follow -NoButtons, and exit code 0 with both logs present
                // shows that each package was installed in one run.
                Assert.Equal(0, Game.RunProgram("-NoButtons \"" + first + "\" \"" + second + "\""));
                Assert.True(File.Exists(game.File("PackageUninstallInfo/Route1.inf")));
                Assert.True(File.Exists(game.File("PackageUninstallInfo/Extra.inf")));
                Assert.Equal("extra\n", game.Read("Content/Extra.txt"));
                Assert.Contains(Rpk.Route, game.Read("Content/Routes.xml"));
            }
        }
    }
}
