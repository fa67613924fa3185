/*
 * Writes the date into a one-parameter XML file at a temporary path, starts CommandReporter.exe
 * from the application's base folder with the SIMS username, password, report name and that file's
 * path, and returns whatever the tool writes to standard output. The two public methods differ
 * only in the parameter id they put in that file.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Xml.Linq;

namespace GalneTor {
    /// <summary>
    /// Runs SIMS reports through CommandReporter.exe, which lies in the program's own folder (the
    /// SIMS .net folder), and returns the report XML it prints.
    /// </summary>
    class SIMSReportHelper {
        public static string runSIMSReport(string reportName, DateTime effectiveDate) {
            return runReport(reportName, "EffectiveDate", effectiveDate);
        }

        public static string runSIMSReportContactsPreAdmissions(string reportName, DateTime date) {
            return runReport(reportName, "AdmissionDate", date);
        }

        private static string runReport(string reportName, string parameter, DateTime date) {
            // GetTempFileName creates an empty file on disk, so the finally block deletes it even
            // when saving the file or starting the process throws.
            string paramFile = Path.GetTempFileName();
            try {
                // Only the date part is written, in yyyy-MM-dd form; the time of day is dropped.
                new XElement("ReportParameters",
                    new XElement("Parameter", new XAttribute("id", parameter), date.ToString("yyyy-MM-dd"))
                ).Save(paramFile);
                ProcessStartInfo info = new ProcessStartInfo(
                    Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "CommandReporter.exe"),
                    "/USER:" + Settings.ToInsecureString(Settings.SIMSUsername) + " /PASSWORD:" + Settings.ToInsecureString(Settings.SIMSPassword) +
                    " /REPORT:\"" + reportName + "\" /PARAMFILE:" + paramFile + " /QUIET") {
                    UseShellExecute = false,
                    RedirectStandardOutput = true,
                    CreateNoWindow = true
                };
                using (Process process = Process.Start(info)) {
                    // Standard output is read to the end before WaitForExit, because waiting first
                    // could block if the tool fills the redirected output buffer.
                    string output = process.StandardOutput.ReadToEnd();
                    process.WaitForExit();
                    return output;
                }
            } finally {
                File.Delete(paramFile);
            }
        }
    }
}
