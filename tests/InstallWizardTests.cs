/*
 * Drives Form1's install wizard through its private handlers and text boxes, in the order a user
 * would click, against a game folder that Game builds in a temporary folder. Ui.Click calls a
 * named handler by reflection with the form as sender. Ui.Type sets a text box's Text, so each
 * page's check runs as it would on typing. The first test installs a package, then goes round the
 * wizard again to see that package refused and a different one allowed. The other two feed bad
 * paths and folders to the package and folder pages and read back the warning each one shows.
 */
using System.IO;
using RailSim_Package_Manager;
using Xunit;

namespace PackageManager.Tests
{
    public class InstallWizardTests
    {
        [Fact]
        public void InstallWizardInstallsThePackageThenBlocksItAsInstalledButNotTheNextOne()
        {
            using (Game game = new Game())
            using (Form1 form = Ui.Open())
            {
                // Rpk.Standard writes a package with one route, two scenarios, a replacement for
                // Content\Shared.txt, a scenery file and a Blueprints.pak, then returns its path.
                string rpk = Rpk.Standard(Path.Combine(game.Root, "Route1.rpk"));
                Ui.Click(form, "NextIntroClick");
                Ui.Type(form, "sourceLabelChooseFile", rpk);
                Ui.Click(form, "NextIChoosePackageClick");
                Ui.Type(form, "installDirectoryLabelInstall", game.Folder);
                // The game folder must pass the folder page's checks, enabling its Next button,
                // before that page's handler runs.
                Assert.True(Ui.Enabled(form, "nextIChooseDirectory"));
                Ui.Click(form, "NextIChooseDirectoryClick");
                // The confirm page shows only the package's file name, not the full path typed on
                // the package page.
                Assert.Equal("Route1.rpk", Ui.Text(form, "confirmInstallationFile"));
                Ui.Click(form, "InstallClick");
                Ui.Click(form, "NextiInstallationClick");

                Assert.True(Ui.Visible(form, "SuccesfullInstallPanel"));
                Assert.Equal("Route1.rpk", Ui.Text(form, "finishedInfo1"));
                Assert.Equal("has been succesfully installed!", Ui.Text(form, "finishedInfo2"));
                // The install is checked on disk: the route ID merged into Routes.xml, the second
                // scenario in the route's Scenarios.bin, and the scenery file extracted under the
                // route folder.
                Assert.Contains(Rpk.Route, game.Read("Content/Routes.xml"));
                Assert.Contains(Rpk.Scenario2, game.Read("Content/Routes/" + Rpk.Route + "/Scenarios.bin"));
                Assert.True(File.Exists(game.File("Content/Routes/" + Rpk.Route + "/Scenery/tree.txt")));

                Ui.Click(form, "returnToStartClick");
                Ui.Click(form, "NextIntroClick");
                Ui.Type(form, "sourceLabelChooseFile", rpk);
                Ui.Click(form, "NextIChoosePackageClick");
                // No folder is typed on this second pass before the confirm page is reached.
                Ui.Click(form, "NextIChooseDirectoryClick");
                // A package that is already installed is named as such on the confirm page, and
                // Install is disabled.
                Assert.Equal("THIS PACKAGE IS ALREADY INSTALLED. PLEASE UNINSTALL IT FIRST", Ui.Text(form, "CurrentInstallingFile"));
                Assert.False(Ui.Enabled(form, "install"));

                // Going back two pages and choosing a package with another name, holding only
                // Content\Extra.txt, enables Install again, so the block applies to the installed
                // package and not to the whole wizard.
                Ui.Click(form, "PreviousiInstallationClick");
                Ui.Click(form, "PreviousIChooseDirectoryClick");
                Ui.Type(form, "sourceLabelChooseFile", Rpk.Make(Path.Combine(game.Root, "Extra.rpk"), "\\Content\\Extra.txt", "extra\n"));
                Ui.Click(form, "NextIChoosePackageClick");
                Ui.Click(form, "NextIChooseDirectoryClick");
                Assert.True(Ui.Enabled(form, "install"));
            }
        }

        [Fact]
        public void PackagePageNamesWhatIsWrongWithThePath()
        {
            using (Game game = new Game())
            using (Form1 form = Ui.Open())
            {
                Ui.Click(form, "NextIntroClick");
                string zip = Rpk.Make(Path.Combine(game.Root, "Route1.zip"), "\\Content\\a.txt", "a");
                // Each row pairs a path typed into the package box with the exact warning
                // expected. The zip row names a real archive with a .zip ending, so only its
                // extension is wrong.
                string[,] cases =
                {
                    { Path.Combine(game.Root, "Missing.rpk"), "File does not exist" },
                    { "", "Please select a file" },
                    { zip, "File must be a (*.rpk) file. Please select a different file" },
                };
                // After each path the warning changes and Next stays disabled, so setting Text
                // alone runs the page's check.
                for (int i = 0; i < cases.GetLength(0); i++)
                {
                    Ui.Type(form, "sourceLabelChooseFile", cases[i, 0]);
                    Assert.Equal(cases[i, 1], Ui.Text(form, "notRPKWarning"));
                    Assert.False(Ui.Enabled(form, "nextIChoosePackage"));
                }
            }
        }

        [Fact]
        public void FolderPageNamesWhatIsWrongWithTheFolder()
        {
            using (Game game = new Game())
            using (Form1 form = Ui.Open())
            {
                Ui.Click(form, "NextIntroClick");
                // The empty folder exists but holds no game, so it must get a different message
                // from the missing one.
                Directory.CreateDirectory(Path.Combine(game.Root, "empty"));
                Ui.Type(form, "installDirectoryLabelInstall", Path.Combine(game.Root, "missing"));
                Assert.Equal("The folder below does not exist on your system", Ui.Text(form, "informationLabeliChooseDirectory"));
                Ui.Type(form, "installDirectoryLabelInstall", Path.Combine(game.Root, "empty"));
                Assert.Equal("RailSim not found in this Directory", Ui.Text(form, "informationLabeliChooseDirectory"));

                // A Routes.xml whose only record carries the scenario tag instead of a route tag
                // is reported as corrupt, even though it is well-formed XML.
                game.Write("Content/Routes.xml", Rpk.RecordSet(Rpk.Record("cScenarioProperties", Rpk.Route)));
                Ui.Type(form, "installDirectoryLabelInstall", game.Folder);
                Assert.Equal("RailSim Directory has corrupt Routes.XML - Reinstall Rail Simulator", Ui.Text(form, "informationLabeliChooseDirectory"));
                Assert.False(Ui.Enabled(form, "nextIChooseDirectory"));

                // An empty record set passes the corruption check, so making the file read-only
                // leads to the cannot-install message instead.
                game.Write("Content/Routes.xml", Rpk.RecordSet(""));
                File.SetAttributes(game.File("Content/Routes.xml"), FileAttributes.ReadOnly);
                // WinForms raises TextChanged only when Text actually changes, so the box is
                // emptied first and the same folder typed next is checked again.
                Ui.Type(form, "installDirectoryLabelInstall", "");
                Ui.Type(form, "installDirectoryLabelInstall", game.Folder);
                Assert.Equal("Cannot install to this folder", Ui.Text(form, "informationLabeliChooseDirectory"));
                Assert.False(Ui.Enabled(form, "nextIChooseDirectory"));
            }
        }
    }
}
