/*
 * Calls Form1's private static ValidRouteXML through reflection on three packages, written to a
 * temporary folder that is removed afterwards, whatever the outcome.
 */
using System.IO;
using System.Reflection;
using RailSim_Package_Manager;
using Xunit;

namespace PackageManager.Tests
{
    public class ValidRouteXmlTests
    {
        private static bool Valid(string rpk)
        {
            MethodInfo check = typeof(Form1).GetMethod("ValidRouteXML", BindingFlags.NonPublic | BindingFlags.Static);
            // The method takes a FileInfo for the package and returns whether its route entry
            // passes.
            return (bool)check.Invoke(null, new object[] { new FileInfo(rpk) });
        }

        [Fact]
        public void RouteFragmentMustFitTheSchemaAndThePackageMustBeAZip()
        {
            string folder = Path.Combine(Path.GetTempPath(), "pm-tests-valid-" + System.Diagnostics.Process.GetCurrentProcess().Id);
            Directory.CreateDirectory(folder);
            try
            {
                string good = Rpk.Make(Path.Combine(folder, "good.rpk"), "\\Content\\Routes\\Route.xml", Rpk.Fragment(Rpk.Record("cRouteProperties", Rpk.Route), Rpk.Route));
                // This package differs from the good one only in the record's tag,
                // cScenarioProperties instead of cRouteProperties, so the schema check must reject
                // it. text.rpk is not a zip at all and must return false rather than throw.
                string bad = Rpk.Make(Path.Combine(folder, "bad.rpk"), "\\Content\\Routes\\Route.xml", Rpk.Fragment(Rpk.Record("cScenarioProperties", Rpk.Route), Rpk.Route));
                string notZip = Path.Combine(folder, "text.rpk");
                File.WriteAllText(notZip, "this is not a zip archive");

                Assert.True(Valid(good));
                Assert.False(Valid(bad));
                Assert.False(Valid(notZip));
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }
    }
}
