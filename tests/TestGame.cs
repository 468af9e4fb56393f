using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text;
using ICSharpCode.SharpZipLib.Zip;
using RailSim_Package_Manager;

namespace PackageManager.Tests
{
    /// <summary>
    /// A game folder made by stubs/game/make-game in a temporary folder, which make-game also
    /// records in a registry kept in that folder.
    /// </summary>
    internal sealed class Game : IDisposable
    {
        private static readonly string Stubs = FindStubs();
        public readonly string Root = Path.Combine(Path.GetTempPath(), "pm-tests-" + Process.GetCurrentProcess().Id);
        public readonly string Folder;

        /// <summary>
        /// Every game of a run lies at the same path, because the program keeps the registry value
        /// it read first.
        /// </summary>
        public Game()
        {
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Root, "registry"));
            Folder = Path.Combine(Root, "game");
            Assert0(Run("bash", "\"" + Path.Combine(Stubs, "game", "make-game") + "\" \"" + Folder + "\""));
        }

        public string File(string relative)
        {
            return Path.Combine(Folder, relative);
        }

        public string Read(string relative)
        {
            return System.IO.File.ReadAllText(File(relative));
        }

        public void Write(string relative, string text)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(File(relative)));
            System.IO.File.WriteAllText(File(relative), text);
        }

        /// <summary>Runs the built program, or a copy of it in folder, and returns its exit code.</summary>
        public static int RunProgram(string arguments, string folder = null)
        {
            return Run("mono", "\"" + Path.Combine(folder ?? AppDomain.CurrentDomain.BaseDirectory, "PackageManager.exe") + "\" " + arguments);
        }

        /// <summary>Copies the built program, without serz.exe, into a folder of this game's root.</summary>
        public string CopyProgram()
        {
            string folder = Directory.CreateDirectory(Path.Combine(Root, "program")).FullName;
            foreach (string file in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory))
            {
                if (file.EndsWith(".dll") || Path.GetFileName(file).StartsWith("PackageManager.exe"))
                {
                    System.IO.File.Copy(file, Path.Combine(folder, Path.GetFileName(file)));
                }
            }
            return folder;
        }

        public static int Run(string program, string arguments)
        {
            ProcessStartInfo start = new ProcessStartInfo(program, arguments);
            start.UseShellExecute = false;
            start.RedirectStandardOutput = true;
            using (Process process = Process.Start(start))
            {
                process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return process.ExitCode;
            }
        }

        private static void Assert0(int code)
        {
            if (code != 0)
            {
                throw new InvalidOperationException("make-game failed with code " + code);
            }
        }

        private static string FindStubs()
        {
            DirectoryInfo dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (!Directory.Exists(Path.Combine(dir.FullName, "stubs")))
            {
                dir = dir.Parent;
            }
            return Path.Combine(dir.FullName, "stubs");
        }

        public void Dispose()
        {
            foreach (string file in Directory.GetFiles(Root, "*", SearchOption.AllDirectories))
            {
                System.IO.File.SetAttributes(file, FileAttributes.Normal);
            }
            Directory.Delete(Root, true);
        }
    }

    /// <summary>
    /// Builds .rpk packages in the layout that installPackage reads: entry names with
    /// backslashes, and record entries made of a count byte, a line break, that many IDs each
    /// followed by a line break, then the XML records.
    /// </summary>
    internal static class Rpk
    {
        public const string Route = "11111111-2222-3333-4444-555555555555";
        public const string StockRoute = "00000000-0000-0000-0000-000000000001";
        public const string Scenario1 = "aaaaaaaa-bbbb-cccc-dddd-000000000001";
        public const string Scenario2 = "aaaaaaaa-bbbb-cccc-dddd-000000000002";
        public const string RouteFolder = "\\Content\\Routes\\" + Route;

        /// <summary>A record whose DevString line stands seven lines below its start tag.</summary>
        public static string Record(string tag, string guid)
        {
            return "\t\t<" + tag + " d:id=\"7\">\n\t\t\t<ID>\n\t\t\t\t<cGUID>\n\t\t\t\t\t<UUID>\n"
                + "\t\t\t\t\t\t<e d:type=\"sUInt64\">1</e>\n\t\t\t\t\t\t<e d:type=\"sUInt64\">2</e>\n\t\t\t\t\t</UUID>\n"
                + "\t\t\t\t\t<DevString d:type=\"cDeltaString\">" + guid + "</DevString>\n\t\t\t\t</cGUID>\n\t\t\t</ID>\n"
                + "\t\t</" + tag + ">\n";
        }

        public static string RecordSet(string records)
        {
            return "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n"
                + "<cRecordSet xmlns:d=\"http://www.kuju.com/TnT/2003/Delta\" d:version=\"1.0\" d:id=\"1\">\n"
                + "\t<Record>\n" + records + "\t</Record>\n</cRecordSet>\n";
        }

        public static string Fragment(string records, params string[] ids)
        {
            StringBuilder text = new StringBuilder();
            text.Append((char)ids.Length).Append('\n');
            foreach (string id in ids)
            {
                text.Append(id).Append('\n');
            }
            return text.Append(records).ToString();
        }

        /// <summary>Writes a package from pairs of entry name and entry text.</summary>
        public static string Make(string path, params string[] entries)
        {
            using (ZipOutputStream zip = new ZipOutputStream(File.Create(path)))
            {
                zip.NameTransform = null;
                for (int i = 0; i < entries.Length; i += 2)
                {
                    zip.PutNextEntry(new ZipEntry(entries[i]));
                    byte[] data = Encoding.ASCII.GetBytes(entries[i + 1]);
                    zip.Write(data, 0, data.Length);
                }
            }
            return path;
        }

        /// <summary>
        /// A package with one route, two scenarios, a file that replaces Content\Shared.txt, a
        /// scenery file and a Blueprints.pak.
        /// </summary>
        public static string Standard(string path)
        {
            return Make(path,
                RouteFolder + "\\Route.xml", Fragment(Record("cRouteProperties", Route), Route),
                RouteFolder + "\\ScenarioInfo.xml", Fragment(Record("cScenarioProperties", Scenario1) + Record("cScenarioProperties", Scenario2), Scenario1, Scenario2),
                "\\Content\\Shared.txt", "from the package\n",
                RouteFolder + "\\Scenery\\tree.txt", "tree\n",
                RouteFolder + "\\Blueprints.pak", "pak\n");
        }
    }

    /// <summary>Reaches the form's private fields and handlers as the program's events do.</summary>
    internal static class Ui
    {
        public static Form1 Open(params string[] args)
        {
            Form1 form = new Form1(args, false);
            form.Show();
            return form;
        }

        public static T Get<T>(Form1 form, string field)
        {
            return (T)typeof(Form1).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        public static string Text(Form1 form, string control)
        {
            return Get<System.Windows.Forms.Control>(form, control).Text;
        }

        public static bool Visible(Form1 form, string control)
        {
            return Get<System.Windows.Forms.Control>(form, control).Visible;
        }

        public static bool Enabled(Form1 form, string control)
        {
            return Get<System.Windows.Forms.Control>(form, control).Enabled;
        }

        public static void Click(Form1 form, string handler)
        {
            typeof(Form1).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { form, EventArgs.Empty });
        }

        public static void Type(Form1 form, string box, string text)
        {
            Get<System.Windows.Forms.TextBox>(form, box).Text = text;
        }
    }
}
