// Stand-in for the BelsaVia program (BelsaVia_max.exe): only the members that ZalraVex calls through
// reflection. Its databases are text files in the program's folder: the scripts applied to each, and
// the saved version.
using System;
using System.IO;
using System.IO.Compression;
using System.Windows.Forms;

namespace BelsaVia
{
    /// <summary>
    /// Imitates the program with files in its own folder: BeallitasokOlvas must run first, since it
    /// sets the folder; each update script's text is appended to adatbazis.sql or maintenance.sql;
    /// the database counts as fresh when the version file holds this assembly's version; a full
    /// backup zips adatbazis.sql.
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.Run(new Form { Text = "BelsaVia " + typeof(Program).Assembly.GetName().Version });
        }
    }

    public static class Beallitasok
    {
        internal static string Mappa;
        private static string _szerver;

        public static void BeallitasokOlvas()
        {
            Mappa = AppDomain.CurrentDomain.BaseDirectory;
            _szerver = new Ini.IniFile(Path.Combine(Mappa, "belsavia.ini")).IniReadValue("belsavia", "szerver");
        }

        public static bool IsLocalhost()
        {
            return _szerver == "localhost" || _szerver == "127.0.0.1";
        }
    }

    public class Maintenance
    {
        private static string Adatbazis => Path.Combine(Beallitasok.Mappa, "maintenance.sql");

        public void CreateMaintenanceDatabase()
        {
            if (File.Exists(Adatbazis))
            {
                throw new InvalidOperationException("The maintenance database already exists");
            }
            File.WriteAllText(Adatbazis, "");
        }

        public void AdatbazisFrissites(string sqlFile)
        {
            File.AppendAllText(Adatbazis, File.ReadAllText(sqlFile));
        }
    }

    public static class DBCore
    {
        internal static string Adatbazis;

        public static Maintenance Maintenance { get; } = new Maintenance();

        public static void AdatbazisCsatlakozas()
        {
            Adatbazis = Path.Combine(Beallitasok.Mappa, "adatbazis.sql");
            File.AppendAllText(Adatbazis, "");
        }

        public static bool IsDatabaseFresh()
        {
            return File.Exists(Adattar.VerzioFajl) &&
                File.ReadAllText(Adattar.VerzioFajl) == typeof(DBCore).Assembly.GetName().Version.ToString();
        }

        public static void AdatbazisFrissites(string sqlFile)
        {
            File.AppendAllText(Adatbazis, File.ReadAllText(sqlFile));
        }
    }

    public static class Adattar
    {
        internal static string VerzioFajl => Path.Combine(Beallitasok.Mappa, "adatbazis_verzio.txt");

        public static void SaveDefaultVerzio(Version verzio)
        {
            File.WriteAllText(VerzioFajl, verzio.ToString());
        }

        public static void AdatbazisMentesTeljes(string zipFile)
        {
            using (var zip = ZipFile.Open(zipFile, ZipArchiveMode.Create))
            {
                zip.CreateEntryFromFile(DBCore.Adatbazis, "adatbazis.sql");
            }
        }

        public static void AdatbazisBezar()
        {
            DBCore.Adatbazis = null;
        }
    }
}
