/*
 * Runs the built PackageManager.exe under mono with -Silent and a package path, then reads the
 * game folder to check what the install left behind. Game.RunProgram returns the process exit
 * code, and the tests pin these codes: 0 for a finished install, 3 for a corrupt Routes.xml, and 2
 * when the game folder or its registry record is gone. Game.Write prepares files before the run,
 * such as an existing Scenarios.bin or a file the package will replace.
 */
using System.IO;
using Xunit;

namespace PackageManager.Tests
{
    public class SilentTests
    {
        [Fact]
        public void SilentInstallMergesRecordsExtractsFilesAndLogsThem()
        {
            using (Game game = new Game())
            {
                // A game file at the path of the package's Content\Shared.txt, which the install
                // must keep as Shared.txt.bak.
                game.Write("Content/Shared.txt", "from the game\n");
                // Scenarios.bin already holds a stock record, and the package's two scenarios must
                // be merged into it rather than written over it.
                game.Write("Content/Routes/" + Rpk.Route + "/Scenarios.bin", Rpk.RecordSet(Rpk.Record("cScenarioProperties", Rpk.StockRoute)));
                string rpk = Rpk.Standard(Path.Combine(game.Root, "Route1.rpk"));

                Assert.Equal(0, Game.RunProgram("-Silent \"" + rpk + "\""));

                string routes = game.Read("Content/Routes.xml");
                Assert.Contains(Rpk.StockRoute, routes);
                Assert.Contains(Rpk.Route, routes);
                string scenarios = game.Read("Content/Routes/" + Rpk.Route + "/Scenarios.bin");
                Assert.Contains(Rpk.StockRoute, scenarios);
                Assert.Contains(Rpk.Scenario1, scenarios);
                Assert.Contains(Rpk.Scenario2, scenarios);
                // Scenarios.xml is only an in-between form of the conversion through serz and must
                // not remain.
                Assert.False(File.Exists(game.File("Content/Routes/" + Rpk.Route + "/Scenarios.xml")));
                Assert.Equal("from the package\n", game.Read("Content/Shared.txt"));
                Assert.Equal("from the game\n", game.Read("Content/Shared.txt.bak"));
                Assert.Equal("tree\n", game.Read("Content/Routes/" + Rpk.Route + "/Scenery/tree.txt"));
                // The package's Blueprints.pak is not extracted.
                Assert.False(File.Exists(game.File("Content/Routes/" + Rpk.Route + "/Blueprints.pak")));
                string log = game.Read("PackageUninstallInfo/Route1.inf");
                // The log gives the count of route IDs, then one ID per line. Scenario lines carry
                // the scenario ID followed by its route ID.
                Assert.Contains("IDNO 1\nID " + Rpk.Route, log);
                Assert.Contains("SCENARIOIDNO 2\nID " + Rpk.Scenario1 + " " + Rpk.Route, log);
            }
        }

        [Fact]
        public void SilentInstallFindsSerzInTheGameFolderWhenItIsNotBesideTheProgram()
        {
            using (Game game = new Game())
            {
                game.Write("Content/Routes/" + Rpk.Route + "/Scenarios.bin", Rpk.RecordSet(Rpk.Record("cScenarioProperties", Rpk.StockRoute)));
                string rpk = Rpk.Standard(Path.Combine(game.Root, "Route1.rpk"));

                // CopyProgram copies only the .dll files and PackageManager.exe, so serz.exe is
                // not beside the copy. The merged Scenarios.bin shows that the conversion still
                // ran.
                Assert.Equal(0, Game.RunProgram("-Silent \"" + rpk + "\"", game.CopyProgram()));

                string scenarios = game.Read("Content/Routes/" + Rpk.Route + "/Scenarios.bin");
                Assert.Contains(Rpk.StockRoute, scenarios);
                Assert.Contains(Rpk.Scenario1, scenarios);
            }
        }

        [Fact]
        public void SilentInstallOfAnEmptyRouteEntryKeepsTheRoutesXmlRecords()
        {
            using (Game game = new Game())
            {
                // Route.xml is an empty entry, so there are no route records to merge. Routes.xml
                // must keep its stock record, and the other entry is still extracted.
                string rpk = Rpk.Make(Path.Combine(game.Root, "Empty.rpk"), Rpk.RouteFolder + "\\Route.xml", "", "\\Content\\Extra.txt", "extra\n");

                Assert.Equal(0, Game.RunProgram("-Silent \"" + rpk + "\""));

                Assert.Contains(Rpk.StockRoute, game.Read("Content/Routes.xml"));
                Assert.Equal("extra\n", game.Read("Content/Extra.txt"));
            }
        }

        [Fact]
        public void SilentInstallFailsOnAMissingGameFolderOrRegistryEntryOrACorruptRoutesXml()
        {
            using (Game game = new Game())
            {
                string rpk = Rpk.Standard(Path.Combine(game.Root, "Route1.rpk"));
                // An unclosed root element makes Routes.xml corrupt, which gives exit code 3.
                game.Write("Content/Routes.xml", "<cRecordSet>");
                Assert.Equal(3, Game.RunProgram("-Silent \"" + rpk + "\""));

                // Deleting the game folder, and then the registry folder as well, each give code
                // 2, so a missing game is told apart from a corrupt one.
                Directory.Delete(game.Folder, true);
                Assert.Equal(2, Game.RunProgram("-Silent \"" + rpk + "\""));

                Directory.Delete(Path.Combine(game.Root, "registry"), true);
                Assert.Equal(2, Game.RunProgram("-Silent \"" + rpk + "\""));
            }
        }
    }
}
