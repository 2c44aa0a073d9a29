/*
 * A Windows Forms updater that reads installation settings from an ini file, compares the
 * installed executable's version with an online version file and, on request, swaps in a newly
 * downloaded executable and updates the database. The click handler runs the precondition and
 * version checks on the UI thread. It then hands the downloads, the file swap and the database
 * work to a BackgroundWorker, whose progress messages are appended to the status box. The database
 * work is done by reflection against types in the newly copied executable, loaded into a separate
 * AppDomain. Numbered SQL scripts collected during download are kept in _sqlUpdateFiles and
 * replayed in order after a full backup.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Resources;
using System.IO;
using System.Net;
using System.Reflection;
using System.Diagnostics;
using Microsoft.Win32;

namespace ZalraVex
{
    public partial class BelsaViaUForm : Form
    {

        /// <summary>
        /// Starts with a backslash so it can be appended directly to Application.StartupPath or
        /// TempDir; the same value is also appended to the download base address.
        /// </summary>
        private const string BELSAVIA_EXE = "\\" + "BelsaVia_max.exe";
        private const string IONIC_ZIP = "Ionic.Zip.dll";

        private const string ZARAS_EXE = "Zaras.exe";
        private const string SQL_UPDATE_MAIN = "SQL_update_main.sql";

        /// <summary>
        /// Base update address; the constructor appends the ring name to it, so a ring of stable
        /// gives the base address followed by stable.
        /// </summary>
        public const string WEBSITE = "http://updates.example/update/";
        public const string WEBSITE_DEV = "http://updates.example/update/dev/";

        /// <summary>
        /// Working folder under the application directory, shared by the version check, the
        /// download and the cleanup steps; CreateTempDirIfNotExists wipes and recreates it.
        /// </summary>
        private static readonly string TempDir = Application.StartupPath + "\\" + "temp" + "\\";

        /// <summary>
        /// Local paths of the numbered SQL scripts found by DownloadingFiles, in ascending number
        /// order; the database step runs them in that order.
        /// </summary>
        private readonly List<string> _sqlUpdateFiles = new List<string>();
        private bool _frissitesreJogosult = true;
        /// <summary>
        /// Optional libraries: DownloadingFiles skips any that fail to download and copies the rest
        /// over the copies in the application folder.
        /// </summary>
        private readonly string[] FILELIST = new string[] { "Newtonsoft.Json.dll", "Npgsql.dll", "HtmlAgilityPack.dll", "EPPlus.dll", "DataMatrix.net.dll", "System.Threading.Tasks.Extensions.dll", "System.Runtime.CompilerServices.Unsafe.dll", "Zen.Barcode.Core.dll", "System.ValueTuple.dll", "SHA3.Net.dll", "BouncyCastle.Crypto.dll", "PdfiumViewer.dll", "pdfium.dll" };

        private System.ComponentModel.BackgroundWorker bgw;
        /// <summary>
        /// Set by the constructor from the executable path; in DEV mode the ring is forced to dev
        /// and the database step goes on past the fresh-database shortcut.
        /// </summary>
        private bool DEV = true;
        /// <summary>
        /// Update channel read from the ini file and appended to WEBSITE to build the update
        /// address.
        /// </summary>
        public string ring = "";
        private string _adoszam;

        public BelsaViaUForm()
        {

            // Any occurrence of _dev anywhere in the full path of the running executable, folder
            // names included, switches on DEV mode.
            if (System.Diagnostics.Process.GetCurrentProcess().MainModule.FileName.Contains("_dev"))
            {
                DEV = true;
            }
            else
            {
                DEV = false;
            }
            InitializeComponent();


            string installationPath = Application.StartupPath;
            _txbInstallationPath.Text = installationPath;

            // The ini file takes precedence; the system-directory file is read only when the ini
            // file is absent, and its first two lines supply the key and the number, in that
            // order.
            if (File.Exists(installationPath + "\\" + "belsavia.ini"))
            {
                Ini.IniFile belsaviaIni;
                belsaviaIni = new Ini.IniFile(installationPath + "\\" + "belsavia.ini");
                _adoszam = belsaviaIni.IniReadValue("belsavia", "adoszam");
                _txbTermekkulcs.Text = belsaviaIni.IniReadValue("belsavia", "regkulcs");
                // Shown as host:port; IniReadValue returns an empty string for a missing key, so
                // the box can show a bare colon.
                _txtSzerver.Text = belsaviaIni.IniReadValue("belsavia", "szerver") + ":" + belsaviaIni.IniReadValue("belsavia", "port");
                ring = belsaviaIni.IniReadValue("belsavia", "ring");
            }
            else if (File.Exists(System.Environment.SystemDirectory + "\\scadoqw.dll"))
            {
                using (System.IO.StreamReader file = new System.IO.StreamReader(System.Environment.SystemDirectory + "\\scadoqw.dll"))
                {
                    _txbTermekkulcs.Text = file.ReadLine();
                    _adoszam = file.ReadLine();
                }

            }

            // When neither source exists, the key box keeps its empty default text, so this check
            // also covers that case.
            if (_adoszam == "" || _txbTermekkulcs.Text == "")
            {
                MessageBox.Show("Hiányzik a(z) " + "belsavia.ini" + " fájl! Próbálja meg előbb elindítani az BelsaVia programot, vagy futtassa újra a telepítőt!", "Hiba a frissítő indításakor", MessageBoxButtons.OK, MessageBoxIcon.Error);
                // Close cannot be called from the constructor, so closing is deferred to the Load
                // event; the early return leaves the rest of the form unconfigured.
                Load += delegate
                {
                    Close();
                };
                return;
            }

            _frissitesreJogosult = true;

            _txbAdoszam.Text = _adoszam;

            _btnFrissit.Enabled = _frissitesreJogosult;
            _ckbFrissitesreJogosult.Checked = _frissitesreJogosult;
            if (!_frissitesreJogosult)
            {
                _ckbFrissitesreJogosult.ForeColor = System.Drawing.Color.Red;

            }
            else
            {
                _ckbFrissitesreJogosult.ForeColor = System.Drawing.Color.Black;
            }

            // This overrides any ring read from the ini file, so a development build always points
            // at the dev channel.
            if (this.DEV)
            {
                this.ring = "dev";
            }

            // CheckVersionInformation and DownloadingFiles add a trailing slash when it is
            // missing, so none is needed here.
            _txbWeblap.Text = WEBSITE + this.ring;

            this.Focus();
            this.BringToFront();


        }

        /// <summary>
        /// Runs the checks that need dialogs on the UI thread, then starts the background update;
        /// every early exit re-enables only the update button.
        /// </summary>
        private void BtnFrissitClick(object sender, EventArgs e)
        {
            // Both buttons stay disabled while the update runs; BgwRunWorkerCompleted re-enables
            // only the start button, and only on success.
            _btnFrissit.Enabled = _btnProgramInditasa.Enabled = false;
            txbStatus.Text = string.Empty;

            // Returns -1 when the main executable is missing, -2 when a matching process is
            // running, and 0 otherwise; 0 falls through the switch.
            var error = IsEverythingFilledAndCorrect();

            switch (error)
            {
                case -1:
                    MessageBox.Show("Nincs a helyén az BelsaVia indító file-ja!");
                    _btnFrissit.Enabled = true;
                    return;

                case -2:
                    MessageBox.Show("A frissítő futó BelsaVia alkalmazást észlelt! " +
                        "Kérjük zárja be mielőtt megkezdi a frissítést!");
                    _btnFrissit.Enabled = true;
                    return;
            }

            var updatesNeeded = false;
            try
            {
                // This call wipes and recreates TempDir and leaves verzio.txt in it; download,
                // parse and version-read errors all land in the catch below.
                updatesNeeded = CheckVersionInformation(_txbWeblap.Text);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Hibásak a letöltött információk! " + ex.Message, "Hiba a frissítés során", MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                _btnFrissit.Enabled = true;
                return;
            }

            // The question is asked only when the online version is not newer; answering Yes runs
            // the full update anyway.
            if (!updatesNeeded && MessageBox.Show("Az Ön verzióját nem szükséges frissíteni!\n" +
                "Biztos benne, hogy futtatni szeretné a frissítőt?", "BelsaVia frissítő",
                MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
            {
                _btnFrissit.Enabled = true;
                Directory.Delete(TempDir, true);
                return;
            }

            txbStatus.Text += "Alap adatok helyessége rendben" + Environment.NewLine;
            progressBar1.Value = 15;

            // A new worker is built for each click; DoWork runs off the UI thread, while progress
            // and completion handlers run back on it.
            bgw = new System.ComponentModel.BackgroundWorker();
            bgw.WorkerReportsProgress = true;
            bgw.DoWork += new System.ComponentModel.DoWorkEventHandler(bgw_DoWork);
            bgw.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(BgwProgressChanged);
            bgw.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(BgwRunWorkerCompleted);
            bgw.RunWorkerAsync();

        }

        private void BgwRunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {


            // Result is true only when bgw_DoWork reaches its end; an early return leaves it null
            // or false, and in those cases neither button is re-enabled here.
            if (e.Error == null && e.Result is bool && (bool)e.Result)
            {
                txbStatus.Text += "KÉSZ" + Environment.NewLine;

                MessageBox.Show("A frissítés sikeresen befejeződött, a program használatra kész!",
                    "A frissítés befejeződött", MessageBoxButtons.OK, MessageBoxIcon.Information);
                _btnProgramInditasa.Enabled = true;
            }
        }

        private void BgwProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
        {
            // The final report at 100 carries no message, so only the bar moves for it.
            if (e.ProgressPercentage != 100)
            {
                txbStatus.AppendText((string)e.UserState);
            }
            progressBar1.Value = e.ProgressPercentage;
        }

        /// <summary>
        /// Files are swapped before the database step because that step reflects into the newly
        /// copied executable. Progress runs 20 to 40 while downloading, 50 to 70 for the database
        /// and 80 to 100 for cleanup; a report at 0 carries a failure message.
        /// </summary>
        private void bgw_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            try
            {
                // Returning here leaves Result unset, which the completion handler treats as
                // failure.
                if (!FileokFrissitese()) { return; }

                bgw.ReportProgress(50, "Adatbázis frissítés megkezdése..." + Environment.NewLine);
                if (!AdatbazisFrissitesEsKliensVerzioBeallitas())
                {

                    e.Result = false;
                    bgw.ReportProgress(0, "HIBA, az adatbázisfrissítés nem tudott helyesen lefutni" + Environment.NewLine);
                    return;
                }

                bgw.ReportProgress(80, "Utolsó lépés, ideiglenes file-ok törlése...");

                // Leftover temp files do not fail the update, so a delete error is ignored.
                try
                {
                    Directory.Delete(TempDir, true);
                }
                catch (Exception ex1)
                {

                }
                bgw.ReportProgress(95, "	OK" + Environment.NewLine);

                bgw.ReportProgress(100);

                e.Result = true;
            }
            catch (Exception ex)
            {
                bgw.ReportProgress(0, "HIBA, a frissítés nem tudott helyesen lefutni: " + ex.Message + Environment.NewLine);
            }

        }

        /// <summary>
        /// Downloads into a fresh TempDir, then renames the current executable to a versioned
        /// backup and copies the new one into place. A download error shows its message and returns
        /// false before any file in the application folder is renamed or replaced.
        /// </summary>
        private bool FileokFrissitese()
        {
            if (Directory.Exists(TempDir))
            {
                Directory.Delete(TempDir, true);
            }
            try
            {
                bgw.ReportProgress(20, "File-ok letöltésenek megkezdése...");
                DownloadingFiles(_txbWeblap.Text);
                bgw.ReportProgress(40, "	OK" + Environment.NewLine);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return false;
            }

            Version v = AssemblyName.GetAssemblyName(Application.StartupPath + BELSAVIA_EXE).Version;
            string backupFiename = Application.StartupPath + BELSAVIA_EXE + "_" + v.ToString();
            if (File.Exists(backupFiename))
            {
                File.Delete(backupFiename);
            }
            File.Move(Application.StartupPath + BELSAVIA_EXE, backupFiename);

            File.Copy(TempDir + BELSAVIA_EXE, Application.StartupPath + BELSAVIA_EXE);
            return true;
        }

        /// <summary>
        /// Loads the installed executable into a new AppDomain and drives its settings, database
        /// and maintenance types by reflection. Returns false after showing a message on any
        /// uncaught failure; the finally block then tries to unload the domain and close the
        /// database.
        /// </summary>
        private bool AdatbazisFrissitesEsKliensVerzioBeallitas()
        {

            AppDomain domain = null;
            Type typeAdattar = null;
            Type typeDB = null;
            Type typeMaintenance = null;
            Type typeBeallitasok = null;
            object objMaintenance = null;
            Version version = null;
            try
            {
                // The executable path doubles as the friendly name of the domain.
                domain = AppDomain.CreateDomain(Application.StartupPath + BELSAVIA_EXE);
                AssemblyName assemblyName = AssemblyName.GetAssemblyName(Application.StartupPath + BELSAVIA_EXE);
                domain.Load(assemblyName);

                // Null when no loaded assembly matches, in which case the calls below throw and
                // the outer catch reports it.
                Assembly assembly = GetAssemblyByName(domain, "BelsaVia_max");

                typeBeallitasok = assembly.GetType("BelsaVia.Beallitasok");
                typeAdattar = assembly.GetType("BelsaVia.Adattar");
                typeDB = assembly.GetType("BelsaVia.DBCore");
                typeMaintenance = assembly.GetType("BelsaVia.Maintenance");
                version = assemblyName.Version;

                var methodBeallitasokOlvas = typeBeallitasok.GetMethod("BeallitasokOlvas");
                // Static settings loader, invoked before any database member is touched.
                methodBeallitasokOlvas.Invoke(null, null);

                try
                {

                    bgw.ReportProgress(61, "	Main adatbázis ellenőrzése...");

                    // Static property on the database type holding the maintenance object, kept in
                    // objMaintenance for the AdatbazisFrissites call later.
                    objMaintenance = typeDB.GetProperty("Maintenance").GetValue(null, null);
                    typeMaintenance.GetMethod("CreateMaintenanceDatabase").Invoke(objMaintenance, null);
                }
                catch (Exception ex)
                {

                    // Reflection wraps the callee's exception, so the message is checked on
                    // InnerException; a failure saying the database already exists is accepted,
                    // and anything else is rethrown.
                    if (ex.InnerException == null || !ex.InnerException.Message.Contains("already exists"))
                    {
                        throw ex;
                    }

                }
                bgw.ReportProgress(61, "	OK" + Environment.NewLine);


                bgw.ReportProgress(61, "	Adatbázis csatlakozás...");
                var methodDBCoreConnect =
                    typeDB.GetMethod("AdatbazisCsatlakozas", new Type[] { });
                try
                {
                    methodDBCoreConnect.Invoke(null, null);
                }
                catch (Exception ex)
                {


                    // After the first failed attempt, up to three retries follow 5 seconds apart;
                    // the third failed retry rethrows, so there are at most four attempts and
                    // about 15 seconds of waiting.
                    for (int i = 0; i < 3; i++)
                    {
                        System.Threading.Thread.Sleep(5000);
                        try
                        {
                            methodDBCoreConnect.Invoke(null, null);
                            break;
                        }
                        catch
                        {
                            if (i == 2) throw;
                        }

                    }

                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Az adatbázis frissítés nem futott le! " + ex.Message);
                return false;
            }



            bgw.ReportProgress(61, "	OK..." + Environment.NewLine);

            try
            {

                var methodMaintenanceAdatbazisFrissites =
                    typeMaintenance.GetMethod("AdatbazisFrissites");
                // The main SQL script is always applied through the maintenance object, before the
                // freshness check and whatever its outcome.
                methodMaintenanceAdatbazisFrissites.Invoke(objMaintenance, new object[] { Path.Combine(TempDir, SQL_UPDATE_MAIN) });

                bgw.ReportProgress(62, "	Adatbázis verzió ellenőrzése...");

                var methodIsFresh = typeDB.GetMethod("IsDatabaseFresh");
                var databaseIsFresh = (bool)methodIsFresh.Invoke(null, null);

                // A fresh database only needs the client version stored; outside DEV mode that
                // ends the step successfully.
                if (databaseIsFresh)
                {
                    bgw.ReportProgress(63, "	Adatbázisa friss, adatbázis frissítése nem szükséges..." + Environment.NewLine);

                    KliensVerzioBeallitasa(typeAdattar, version);
                    if (!DEV)
                    {
                        return true;
                    }

                }



                // Full migrations run only where IsLocalhost reports true; otherwise the step
                // fails with a message.
                if (!(bool)typeBeallitasok.GetMethod("IsLocalhost").Invoke(null, null))
                {
                    bgw.ReportProgress(0, "Nem szervergép, adatbázis frissítése szükséges, futtassa először a frissítőt a szerveren!");
                    return false;
                }

                bgw.ReportProgress(64, "	Adatbázis frissítés szükséges..." + Environment.NewLine);

                bgw.ReportProgress(65, "	Adatbázis mentése...");

                MethodInfo methodAdatbazisMentesTeljes = typeAdattar.GetMethod("AdatbazisMentesTeljes",
                            new[] { typeof(string) });
                // Dots, slashes and colons are removed from the culture-formatted short date and
                // time so they can sit in a file name; two runs in the same minute produce the
                // same name.
                string updateFilename = Application.StartupPath + "\\" + "update_" +
                    DateTime.Now.ToShortDateString().Replace(".", "").Replace("/", "") +
                    "_" + DateTime.Now.ToShortTimeString().Replace(":", "") + ".zip";
                methodAdatbazisMentesTeljes.Invoke(null, new object[] { updateFilename });

                bgw.ReportProgress(65, "	OK" + Environment.NewLine);

                bgw.ReportProgress(70, "	Adatbázis frissítése...");
                var methodAdatbazisFrissites =
                    typeDB.GetMethod("AdatbazisFrissites", new Type[] { typeof(string)});

                // Scripts run in the ascending order they were collected; the first one that
                // throws aborts the rest, and the catch below returns false.
                foreach (var updateFile in _sqlUpdateFiles)
                {
                    methodAdatbazisFrissites.Invoke(null, new object[] { updateFile });
                }

                bgw.ReportProgress(70, "	OK" + Environment.NewLine);

                KliensVerzioBeallitasa(typeAdattar, version);






                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Az adatbázis frissítés nem futott le!" + ex.Message);
                MessageBox.Show(ex.StackTrace);
                if (ex.InnerException != null)
                {
                    MessageBox.Show(ex.InnerException.Message);
                }


                return false;
            }
            finally
            {
                // Any exception here is discarded, including one from unloading, which also skips
                // the close call after it.
                try
                {
                    AppDomain.Unload(domain);

                    var methodAdatbazisBezar = typeAdattar.GetMethod("AdatbazisBezar");
                    methodAdatbazisBezar.Invoke(null, null);
                } catch (Exception ex)
                {

                }
            }
        }

        /// <summary>
        /// Stores the executable's version through the data type; a failure is only reported as a
        /// progress line and never fails the update.
        /// </summary>
        private void KliensVerzioBeallitasa(Type adattar, Version version)
        {
            try
            {
                bgw.ReportProgress(63, "	Kliens verzió beállítása...");
                adattar.GetMethod("SaveDefaultVerzio").Invoke(null,
                    new object[] { version });
                bgw.ReportProgress(63, "	OK" + Environment.NewLine);
            }
            catch (Exception ex)
            {
                bgw.ReportProgress(63, "	NEM SIKERÜLT. " + Environment.NewLine);
            }
        }
        /// <summary>
        /// Returns the last assembly whose full name contains the given text as a plain substring,
        /// or null when none does.
        /// </summary>
        private static Assembly GetAssemblyByName(AppDomain ad, string name)
        {
            Assembly[] asList = ad.GetAssemblies();
            Assembly retAs = null;

            foreach (Assembly asInAd in asList)
            {
                if (asInAd.FullName.Contains(name))
                {
                    retAs = asInAd;
                }
            }
            return retAs;
        }

        /// <summary>
        /// Version check that builds its address from the ini file's ring instead of the form's
        /// state, so it can be called without a form.
        /// </summary>
        public static Boolean checkVersionInformation()
        {
            var belsaviaIni = new Ini.IniFile(Application.StartupPath + "\\" + "belsavia.ini");

            string ring = belsaviaIni.IniReadValue("belsavia", "ring");
            return CheckVersionInformation(BelsaViaUForm.WEBSITE + "/" + ring);
        }


        public static bool CheckVersionInformation(string website)
        {
            try
            {
                CreateTempDirIfNotExists();
                var wc = new WebClient();
                wc.DownloadFile(website + (!website.EndsWith("/") ? "/" : string.Empty) + "verzio.txt", TempDir + "verzio.txt");

                using (var sr = new StreamReader(TempDir + "verzio.txt"))
                {
                    var online = new Version(sr.ReadLine());
                    var local = AssemblyName.GetAssemblyName(Application.StartupPath + BELSAVIA_EXE).Version;
                    if (local.CompareTo(online) < 0)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            catch (Exception)
            {

                throw;

            }
        }

        /// <summary>
        /// Fetches the executable and the main SQL script into TempDir, refreshes the optional
        /// libraries in the application folder and collects the numbered SQL scripts. Failure on
        /// the executable, the main script or Ionic.Zip.dll propagates to the caller.
        /// </summary>
        private void DownloadingFiles(string website)
        {
            CreateTempDirIfNotExists();

            var webSiteWithSlash = website + (!website.EndsWith("/") ? "/" : string.Empty);

            var wc = new WebClient();

            wc.DownloadFile(webSiteWithSlash + BELSAVIA_EXE, TempDir + BELSAVIA_EXE);

            wc.DownloadFile(webSiteWithSlash + SQL_UPDATE_MAIN, Path.Combine(TempDir,SQL_UPDATE_MAIN));

            for (int i = 0; i < FILELIST.Length; i++)
            {
                try
                {
                    wc.DownloadFile(webSiteWithSlash + FILELIST[i], Path.Combine(TempDir, FILELIST[i]));
                }catch(Exception ex)
                {
                    continue;
                }

                // Overwrites the existing copy; reached only when the download above succeeded.
                File.Copy(Path.Combine(TempDir, FILELIST[i]), Path.Combine(Application.StartupPath, FILELIST[i]), true);
            }

            // Unlike the other libraries, this one goes straight into the application folder, and
            // a failed download throws.
            wc.DownloadFile(webSiteWithSlash + IONIC_ZIP, Path.Combine(Application.StartupPath, IONIC_ZIP));


            // Scripts are probed from 2 upward and the first missing number ends the search, so a
            // gap hides every later script; at most 298 are fetched.
            for (var i = 2; i < 300; i++)
            {
                try
                {
                    var sqlUpdateFile = webSiteWithSlash + "SQL_update" + i + ".sql";
                    wc.DownloadFile(sqlUpdateFile, TempDir + "SQL_update" + i + ".sql");
                    _sqlUpdateFiles.Add(TempDir + "SQL_update" + i + ".sql");
                }
                catch (Exception ex)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Whatever the name suggests, it always deletes any existing folder with its contents
        /// before recreating it empty.
        /// </summary>
        private static void CreateTempDirIfNotExists()
        {
            if (Directory.Exists(TempDir))
            {
                Directory.Delete(TempDir, true);
            }

            Directory.CreateDirectory(TempDir);
        }

        private static int IsEverythingFilledAndCorrect()
        {

            if (!File.Exists(Application.StartupPath + BELSAVIA_EXE))
            {
                return -1;
            }

            if (MarFutEgyPeldany())
            {
                return -2;
            }

            return 0;
        }
        /// <summary>
        /// Starts a hidden process and reads its standard error to the end before waiting, so a
        /// full error pipe cannot block the child; returns the exited process.
        /// </summary>
        private static Process RunProcess(string fileToRun, string arguments)
        {
            var procStartInfo = new ProcessStartInfo
            {
                Arguments = arguments,
                FileName = fileToRun,
                UseShellExecute = false,
                RedirectStandardError = true,
                CreateNoWindow = true
            };

            var proc = new Process { StartInfo = procStartInfo };
            proc.Start();
            proc.StandardError.ReadToEnd();
            proc.WaitForExit();
            return proc;
        }
        /// <summary>
        /// True when any running process name contains BelsaVia; the comparison is case-sensitive.
        /// </summary>
        private static bool MarFutEgyPeldany()
        {

            var processByName = new List<Process>();
            var processList = Process.GetProcesses();
            foreach (var process in processList)
            {
                if (process.ProcessName.Contains("BelsaVia"))
                    processByName.Add(process);
            }

            if (processByName.Count > 0)
                return true;
            return false;
        }
        /// <summary>
        /// Scans the subkeys of rk for the first whose name or DisplayName contains programName,
        /// ignoring case. With installLocation set it returns that key's InstallLocation value, or
        /// an empty string if absent; otherwise it returns the key's full path. The search stops at
        /// the first match either way.
        /// </summary>
        private static string GetRegistryKeyPath(string programName, RegistryKey rk, bool installLocation)
        {
            var ret = string.Empty;

            foreach (var sk in rk.GetSubKeyNames())
            {
                var isInstallDirAvaiable = false;
                if (sk.ToLower().Contains(programName.ToLower()))
                {
                    isInstallDirAvaiable = true;
                }
                using (var skObj = rk.OpenSubKey(sk))
                {
                    //  Application name is stores under the 'DisplayName' key.
                    var productName = skObj.GetValue("DisplayName");
                    //  In case that the key does not exist we 'skip' the key.
                    if (!isInstallDirAvaiable && (productName == null || !productName.ToString().ToLower().Contains(programName.ToLower())))
                    {
                        continue;
                    }

                    if (installLocation)
                    {
                        var valueNames = new List<string>(skObj.GetValueNames());
                        if (valueNames.Contains("InstallLocation"))
                        {
                            ret = skObj.GetValue("InstallLocation").ToString();
                        }

                        break;
                    }
                    else
                    {
                        ret = skObj.ToString();

                        break;
                    }
                }
            }
            return ret;
        }
        private static void RunBelsaViaExe(string path)
        {
            var proc = new ProcessStartInfo {FileName = path};
            System.Diagnostics.Process.Start(proc);
        }

        /// <summary>
        /// Launches the updated executable and closes the updater.
        /// </summary>
        private void BtnProgramInditasaClick(object sender, EventArgs e)
        {
            _btnFrissit.Enabled = false;

            RunBelsaViaExe(Application.StartupPath + BELSAVIA_EXE);
            this.Close();
        }

        /// <summary>
        /// Resets the box to the field value, so clicks cannot change it; the reset raises this
        /// event once more, but that second call finds nothing to change.
        /// </summary>
        private void CkbFrissitesreJogosultCheckedChanged(object sender, EventArgs e)
        {
            _ckbFrissitesreJogosult.Checked = _frissitesreJogosult;
        }
    }
}
