using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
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
            using (Form1 form = new Form1(new string[0], false))
            {
                form.Show();
                Assert.True(Get<Panel>(form, "IntroductionPanel").Visible);
                Assert.False(Get<Panel>(form, "InstallChoosePackagePanel").Visible);
                Assert.False(Get<Panel>(form, "UninstallBrowsePackagesPanel").Visible);
                Assert.Equal("RailSim Package Manager", form.Text);
            }
        }

        [Fact]
        public void AnArgumentThatIsNeitherAPackageNorAFlagExitsWithCode6()
        {
            ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + typeof(Form1).Assembly.Location + "\" no-such-file.rpk");
            start.UseShellExecute = false;
            start.RedirectStandardOutput = true;
            using (Process process = Process.Start(start))
            {
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                Assert.Contains("FATAL_INVALID_ARGS", output);
                Assert.Equal(6, process.ExitCode);
            }
        }

        internal static T Get<T>(Form1 form, string field)
        {
            return (T)typeof(Form1).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }
    }
}
