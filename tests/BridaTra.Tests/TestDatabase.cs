using System;
using System.Diagnostics;
using System.IO;

namespace BridaTra.Tests
{
    /// <summary>
    /// A fresh database at the configured DBPath (test-run/BridaTra.db in the test output folder, where
    /// xunit runs), made from src/schema.sql (copied there) by sqlite3 as tools/start.sh makes it, plus
    /// the given rows.
    /// </summary>
    public static class TestDatabase
    {
        public static AccessDbConnector Create(string rows = "")
        {
            OCRSettings.LoadSettings();
            string path = OCRSettings.settings.DBPath;
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.Delete(path);
            ProcessStartInfo info = new ProcessStartInfo("sqlite3", "-bail " + path);
            info.UseShellExecute = false;
            info.RedirectStandardInput = true;
            using (Process sqlite = Process.Start(info))
            {
                sqlite.StandardInput.Write(File.ReadAllText("schema.sql") + rows);
                sqlite.StandardInput.Close();
                sqlite.WaitForExit();
                if (sqlite.ExitCode != 0)
                    throw new InvalidOperationException("sqlite3 could not make the test database");
            }
            AccessDbConnector con = new AccessDbConnector();
            con.ConnectToDatabase();
            return con;
        }
    }
}
