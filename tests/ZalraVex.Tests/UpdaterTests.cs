/*
 * Tests the ZalraVex updater window, BelsaViaUForm, against a local update site and a folder
 * prepared as a BelsaVia installation. The Site fixture is shared by all tests of the class. It
 * starts a Python server and makes it the default web proxy, so requests that use the default
 * proxy go to it. Before each test the constructor removes what earlier tests left and puts back
 * the stub executable and sample ini. Run shows the form in its own message loop, acts on it once
 * and answers message boxes, and the tests read its private controls by reflection.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace ZalraVex.Tests
{
    // The update-site stand-in on a free port of 127.0.0.1, which is this process's HTTP proxy too.
    public sealed class Site : IDisposable
    {
        public readonly string Url;
        private readonly Process _server;

        public Site()
        {
            // Port 0 lets the system pick a free port. The listener is stopped at once so that the
            // server can bind that port itself.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            // The server gets its content folder and port as arguments. The working directory is
            // the test program's folder, so the relative stubs paths resolve there.
            _server = Process.Start(new ProcessStartInfo("python3", "stubs/site.py stubs/site " + port)
            {
                UseShellExecute = false,
                WorkingDirectory = Application.StartupPath
            });
            Url = "http://127.0.0.1:" + port + "/update/stable";
            // Makes every request through the default proxy reach this server, whatever host its
            // URL names.
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + port);
            // Polls up to 100 times, 100 ms apart (about ten seconds), until the server accepts a
            // connection. If it never does, the constructor still returns without an error.
            for (var i = 0; i < 100; i++)
            {
                try
                {
                    new TcpClient("127.0.0.1", port).Close();
                    return;
                }
                catch (SocketException)
                {
                    Thread.Sleep(100);
                }
            }
        }

        public void Dispose()
        {
            _server.Kill();
        }
    }

    // In the program's folder, as an installation of the BelsaVia stand-in 1.0.0.0 with the sample belsavia.ini.
    public class UpdaterTests : IClassFixture<Site>
    {
        private static readonly string Dir = Application.StartupPath;
        private static readonly string Exe = Dir + "\\BelsaVia_max.exe";
        private readonly Ini.IniFile _ini = new Ini.IniFile(Dir + "\\belsavia.ini");
        private readonly Site _site;
        /// <summary>
        /// Collects the text of every box answered during one test, across all its Run calls, so a
        /// second Run's box is at index 1.
        /// </summary>
        private readonly List<string> _boxes = new List<string>();
        private BelsaViaUForm _form;

        public UpdaterTests(Site site)
        {
            _site = site;
            foreach (var file in Directory.GetFiles(Dir, "BelsaVia_max.exe*").Concat(Directory.GetFiles(Dir, "update_*.zip"))
                .Concat(Directory.GetFiles(Dir, "*.sql")))
            {
                File.Delete(file);
            }
            File.Delete(Dir + "\\adatbazis_verzio.txt");
            if (Directory.Exists(Dir + "\\temp"))
            {
                Directory.Delete(Dir + "\\temp", true);
            }
            // No overwrite flag is needed, because the loop above has just deleted Exe.
            File.Copy(Dir + "\\stubs\\BelsaVia_max.exe", Exe);
            File.Copy(Dir + "\\stubs\\belsavia.ini", _ini.path, true);
        }

        // Runs the window as Program does: once it shows, act as a click would, from its message loop; each message
        // box is noted and answered, and the window is closed when done holds (or after two minutes).
        // Says whether the window closed by itself.
        private bool Run(Action act, Func<bool> done, DialogResult answer = DialogResult.OK)
        {
            var closedByTest = false;
            var deadline = DateTime.Now.AddMinutes(2);
            // A Windows Forms timer ticks on the thread whose message loop Application.Run starts
            // below, so its handler can touch the form and its boxes directly.
            using (var timer = new System.Windows.Forms.Timer { Interval = 100 })
            {
                timer.Tick += delegate
                {
                    // Any visible open form other than the updater window is taken to be a message
                    // box.
                    var boxes = Application.OpenForms.Cast<Form>().Where(f => f != _form && f.Visible).ToList();
                    // Only boxes without an answer are noted. Setting DialogResult closes a modal
                    // form, so a box still open at the next tick is not counted twice.
                    foreach (var box in boxes.Where(f => f.DialogResult == DialogResult.None))
                    {
                        // Prefers a private msgbox_text field when the box's type has one;
                        // otherwise the box's caption is used.
                        _boxes.Add((string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(box) ?? box.Text);
                        box.DialogResult = answer;
                    }
                    // While a box is open, or before the window is shown, the tick does nothing
                    // more.
                    if (boxes.Count > 0 || _form == null || !_form.Visible)
                    {
                        return;
                    }
                    if (act != null)
                    {
                        // Posting the action rather than calling it keeps a click that opens a
                        // modal box from running inside this tick handler. Clearing act makes
                        // later ticks check done instead.
                        _form.BeginInvoke(act);
                        act = null;
                    }
                    else if (done() || DateTime.Now > deadline)
                    {
                        timer.Stop();
                        closedByTest = true;
                        _form.Close();
                    }
                };
                timer.Start();
                _form = new BelsaViaUForm();
                Application.Run(_form);
            }
            // True when the window closed itself, for example after a missing-key message; false
            // when the test closed it.
            return !closedByTest;
        }

        private T Control<T>(string name)
        {
            // A name with no such private field makes GetField return null, and the call then
            // throws NullReferenceException.
            return (T)typeof(BelsaViaUForm).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(_form);
        }

        private string Status => Control<TextBox>("txbStatus").Text;

        // Clicks Frissít and waits till the update has ended in the background, or stopped at a message before it.
        private void RunUpdate(DialogResult answer = DialogResult.OK)
        {
            // Ends on KÉSZ or HIBA in the status box, or on any box while the status lacks
            // "rendben". That last case covers updates that stop at a question or an error before
            // starting.
            Run(() => Control<Button>("_btnFrissit").PerformClick(),
                () => Status.Contains("KÉSZ") || Status.Contains("HIBA") || _boxes.Count > 0 && !Status.Contains("rendben"), answer);
        }

        private static string Read(string file)
        {
            return File.ReadAllText(Dir + "\\" + file);
        }

        // Under Mono a managed program's process name is the runtime's.
        private static string CommandLine(Process process)
        {
            try
            {
                // A process that has ended before its cmdline is read gives an IOException and
                // counts as "".
                return File.ReadAllText("/proc/" + process.Id + "/cmdline");
            }
            catch (IOException)
            {
                return "";
            }
        }

        private static void InstallSitesVersion()
        {
            File.Delete(Exe);
            File.Copy(Dir + "\\stubs\\site\\update\\stable\\BelsaVia_max.exe", Exe);
        }

        [Fact]
        public void WindowShowsTheInstallationsSettings()
        {
            // An empty action and a done that always holds close the window one tick after it
            // shows, leaving the controls as loaded.
            Run(() => { }, () => true);

            Assert.Equal(Dir, Control<TextBox>("_txbInstallationPath").Text);
            Assert.Equal("localhost:5432", Control<TextBox>("_txtSzerver").Text);
            Assert.Equal("BV-0000-1111-2222", Control<TextBox>("_txbTermekkulcs").Text);
            Assert.Equal("12345678-2-42", Control<TextBox>("_txbAdoszam").Text);
            Assert.Equal(BelsaViaUForm.WEBSITE + "stable", Control<TextBox>("_txbWeblap").Text);
            Assert.True(Control<CheckBox>("_ckbFrissitesreJogosult").Checked);
            Assert.True(Control<Button>("_btnFrissit").Enabled);
        }

        [Fact]
        public void WithoutProductKeyTheWindowSaysSoAndCloses()
        {
            _ini.IniWriteValue("belsavia", "regkulcs", "");

            // The window closes itself after one box when the ini has an empty product key.
            Assert.True(Run(() => { }, () => true));
            Assert.Contains("Hiányzik", Assert.Single(_boxes));

            // Nor belsavia.ini nor the key file in the system directory.
            File.Delete(_ini.path);

            Assert.True(Run(() => { }, () => true));
            Assert.Contains("Hiányzik", _boxes[1]);
        }

        [Fact]
        public void AClickOnTheEntitlementCheckboxLeavesItChecked()
        {
            // The action unchecks the box as a user would; the form is expected to check it again.
            Run(() => Control<CheckBox>("_ckbFrissitesreJogosult").Checked = false, () => true);

            Assert.True(Control<CheckBox>("_ckbFrissitesreJogosult").Checked);
        }

        [Fact]
        public void IniFileWritesAndReadsBack()
        {
            var ini = new Ini.IniFile(Dir + "\\proba.ini");
            // Deleting first means the reads see only these writes. A key never written reads as
            // "".
            File.Delete(ini.path);

            ini.IniWriteValue("belsavia", "port", "5433");
            ini.IniWriteValue("belsavia", "ring", "dev");

            Assert.Equal("5433", ini.IniReadValue("belsavia", "port"));
            Assert.Equal("dev", ini.IniReadValue("belsavia", "ring"));
            Assert.Equal("", ini.IniReadValue("belsavia", "adoszam"));
        }

        [Fact, Trait("Process", "own")]
        public void UpdateInstallsTheSitesVersionAndUpdatesTheDatabase()
        {
            RunUpdate();

            Assert.Contains("KÉSZ", Status);
            Assert.Contains("sikeresen", Assert.Single(_boxes));
            Assert.Equal(new Version(1, 0, 1, 0), AssemblyName.GetAssemblyName(Exe).Version);
            Assert.Equal(new Version(1, 0, 0, 0), AssemblyName.GetAssemblyName(Exe + "_1.0.0.0").Version);
            Assert.Contains("SQL_update_main.sql", Read("maintenance.sql"));
            // The pattern requires SQL_update2.sql to come before SQL_update3.sql, so the scripts
            // must be applied in that order.
            Assert.Matches("SQL_update2.sql(.|\n)*SQL_update3.sql", Read("adatbazis.sql"));
            Assert.Equal("1.0.1.0", Read("adatbazis_verzio.txt"));
            Assert.Single(Directory.GetFiles(Dir, "update_*.zip"));
            Assert.True(Control<Button>("_btnProgramInditasa").Enabled);
        }

        [Fact, Trait("Process", "own")]
        public void UpdateOnAClientMachineAppliesNoUpdateScript()
        {
            _ini.IniWriteValue("belsavia", "szerver", "szervergep");

            RunUpdate();

            Assert.Contains("Nem szervergép", Status);
            Assert.DoesNotContain("SQL_update2", Read("adatbazis.sql"));
        }

        [Fact, Trait("Process", "own")]
        public void UpdateOfAFreshDatabaseAppliesNoUpdateScript()
        {
            File.WriteAllText(Dir + "\\adatbazis_verzio.txt", "1.0.1.0");

            RunUpdate();

            Assert.Contains("Adatbázisa friss", Status);
            Assert.Contains("KÉSZ", Status);
            Assert.DoesNotContain("SQL_update2", Read("adatbazis.sql"));
        }

        [Fact]
        public void UpdateWithoutBelsaViaFetchesNothing()
        {
            File.Delete(Exe);

            RunUpdate();

            Assert.Contains("Nincs a helyén", Assert.Single(_boxes));
            Assert.False(Directory.Exists(Dir + "\\temp"));
        }

        [Fact]
        public void UpdateWhileBelsaViaRunsFetchesNothing()
        {
            var belsavia = Path.Combine(Path.GetTempPath(), "BelsaVia_max");
            // A copy of sleep named BelsaVia_max runs for 60 seconds as a process with the
            // program's name.
            File.Copy("/bin/sleep", belsavia, true);
            using (var running = Process.Start(belsavia, "60"))
            {
                RunUpdate();
                running.Kill();
            }

            Assert.Contains("futó BelsaVia", Assert.Single(_boxes));
            Assert.False(File.Exists(Exe + "_1.0.0.0"));
            Assert.True(Control<Button>("_btnFrissit").Enabled);
        }

        [Fact]
        public void UpdateThatIsNotNeededStopsWhenDeclined()
        {
            InstallSitesVersion();

            // Answering No to the offer to reinstall the same version should leave the folder
            // untouched.
            RunUpdate(DialogResult.No);

            Assert.Contains("nem szükséges", Assert.Single(_boxes));
            Assert.False(File.Exists(Exe + "_1.0.1.0"));
            Assert.True(Control<Button>("_btnFrissit").Enabled);
        }

        [Fact]
        public void UpdateFromASiteWithoutVersionSaysTheInformationIsBad()
        {
            Run(() =>
            {
                // Points the form at an address on the site that has no version information.
                Control<TextBox>("_txbWeblap").Text = _site.Url + "/nincs";
                Control<Button>("_btnFrissit").PerformClick();
            }, () => _boxes.Count > 0);

            Assert.Contains("Hibásak a letöltött információk", Assert.Single(_boxes));
            Assert.Equal(new Version(1, 0, 0, 0), AssemblyName.GetAssemblyName(Exe).Version);
        }

        [Fact]
        public void CheckVersionInformationSaysWhetherTheSiteIsNewer()
        {
            Assert.True(BelsaViaUForm.CheckVersionInformation(_site.Url));

            InstallSitesVersion();

            Assert.False(BelsaViaUForm.CheckVersionInformation(_site.Url));
        }

        [Fact]
        public void checkVersionInformationAsksForTheIniRingAtTheUpdateAddress()
        {
            Assert.True(BelsaViaUForm.checkVersionInformation());

            _ini.IniWriteValue("belsavia", "ring", "dev");

            // With the ring set to dev, the request goes to an address the site does not serve,
            // and a WebException comes through.
            Assert.Throws<WebException>(() => BelsaViaUForm.checkVersionInformation());
        }

        [Fact]
        public void ProgramInditasaStartsBelsaViaAndClosesTheWindow()
        {
            // done never holds, so Run returns true only if the click closes the window before the
            // two-minute deadline.
            Assert.True(Run(() => Control<Button>("_btnProgramInditasa").PerformClick(), () => false));

            Process belsavia = null;
            // Waits up to about ten seconds for the started program. The search uses command lines
            // because under Mono the process name is the runtime's.
            for (var i = 0; i < 100 && belsavia == null; i++)
            {
                Thread.Sleep(100);
                belsavia = Process.GetProcesses().FirstOrDefault(p => CommandLine(p).Contains("BelsaVia_max.exe"));
            }
            Assert.NotNull(belsavia);
            belsavia.Kill();
        }
    }
}
