// Stand-in for SIMS .net's CommandReporter.exe: checks the user against StandInSchool/users.xml and
// prints the stored report StandInSchool/<report name>.xml, or a CommandReporterError element.
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace SIMS {
    static class CommandReporter {
        internal static string dataFolder {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "StandInSchool"); }
        }

        static int Main(string[] args) {
            string argument(string name) {
                return args.Where(a => a.StartsWith("/" + name + ":", StringComparison.OrdinalIgnoreCase))
                    .Select(a => a.Substring(name.Length + 2).Trim('"')).FirstOrDefault() ?? "";
            }
            string user = argument("USER"), password = argument("PASSWORD"), report = argument("REPORT");
            bool known = XElement.Load(Path.Combine(dataFolder, "users.xml")).Elements("User")
                .Any(u => (string)u.Attribute("name") == user && (string)u.Attribute("password") == password);
            if (!known) {
                Console.WriteLine(new XElement("CommandReporterError", "Invalid user name or password"));
                return 1;
            }
            string reportFile = Path.Combine(dataFolder, report + ".xml");
            if (report.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0 || !File.Exists(reportFile)) {
                Console.WriteLine(new XElement("CommandReporterError", "Report not found: " + report));
                return 2;
            }
            Console.WriteLine(File.ReadAllText(reportFile));
            return 0;
        }
    }
}
