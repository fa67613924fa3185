/*
 * Holds the tool's settings as static properties shared across the application and persists them
 * to an XML file in the per-user application data folder. LoadSettings first moves files over from
 * an older folder. It then resets every property to its default and overlays whatever the file
 * supplies, while SaveSettings writes all properties back. The four credential-like values stay in
 * SecureString form in memory and are stored as Base64 text produced by Windows data protection.
 * Lists are stored as single strings joined with |||.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using System.Xml.Linq;

namespace GalneTor {
    public class Settings {
        public static SecureString SIMSUsername { get; set; }
        public static SecureString SIMSPassword { get; set; }
        public static SecureString CALROLIASysname { get; set; }
        public static SecureString PESAPIKey { get; set; }
        public static List<string> yearGroups { get; set; }
        public static bool importParents { get; set; }
        public static bool parentalResponsibilityOnly { get; set; }
        public static List<string> priority { get; set; }
        public static bool transferRooms { get; set; }
        public static bool transferEmails { get; set; }
        public static List<string> subjects { get; set; }
        public static List<string> userDefinedGroups { get; set; }
        public static bool allTeachersForClass { get; set; }
        public static int namesIndex { get; set; }
        public static bool includePreAdmissions { get; set; }
        public static bool includeGuestStudents { get; set; }
        public static bool includeCourtOrder { get; set; }

        /// <summary>
        /// Defaults are applied before reading, so a missing, unreadable or malformed file leaves
        /// every property at its default. Only I/O and XML parse errors are swallowed here; a bad
        /// value inside a readable file still throws from the parsing overload.
        /// </summary>
        public static void LoadSettings() {
            MoveSettingsToVeldeTra();
            LoadDefaultSettings();
            XDocument settingsXML = null;
            try {
                settingsXML = XDocument.Load(SettingsFile);
            } catch (IOException) { } catch (System.Xml.XmlException) { }
            if (settingsXML != null) {
                LoadSettings(settingsXML);
            }
        }

        /// <summary>
        /// Moves every file from the older folder into the current one, keeping relative subfolder
        /// paths and overwriting existing files. Both paths drop the version segment of
        /// UserAppDataPath, and the old one also swaps in the former product and company names, so
        /// Old\sub\a.xml lands at New\sub\a.xml.
        /// </summary>
        public static void MoveSettingsToVeldeTra() {
            string oldPath = Application.UserAppDataPath.Replace(Application.ProductVersion, "").Replace(Application.ProductName, "Parents Evening System SIMS Extract Tool").Replace(Application.CompanyName, "Contoso Corporation");
            string newPath = Application.UserAppDataPath.Replace(Application.ProductVersion, "");
            if (Directory.Exists(oldPath)) {
                foreach (var file in Directory.GetFiles(oldPath, "*.*", SearchOption.AllDirectories)) {
                    var destFile = file.Replace(oldPath, newPath);
                    if (File.Exists(destFile)) File.Delete(destFile);
                    File.Move(file, destFile);
                }
            }
        }

        /// <summary>
        /// These values must match the fallbacks passed to GetSetting in the XML overload,
        /// otherwise a missing element and a missing file would give different results.
        /// </summary>
        public static void LoadDefaultSettings() {
            SIMSUsername = ToSecureString("");
            SIMSPassword = ToSecureString("");
            CALROLIASysname = ToSecureString("");
            PESAPIKey = ToSecureString("");
            yearGroups = new List<string>();
            importParents = true;
            parentalResponsibilityOnly = false;
            priority = new List<string>();
            priority.Add("1");
            priority.Add("2");
            transferRooms = false;
            transferEmails = true;
            subjects = new List<string>();
            userDefinedGroups = new List<string>();
            allTeachersForClass = true;
            namesIndex = 0;
            includePreAdmissions = false;
            includeGuestStudents = false;
            includeCourtOrder = false;
        }

        /// <summary>
        /// Each element is read independently, so a file lacking some elements still loads.
        /// Convert.ToBoolean and Convert.ToInt32 throw on text they cannot parse, which stops
        /// loading partway with earlier properties already replaced.
        /// </summary>
        private static void LoadSettings(XDocument doc) {
            SIMSUsername = DecryptString(GetSetting(doc, "SIMSUsername", ""));
            SIMSPassword = DecryptString(GetSetting(doc, "SIMSPassword", ""));
            CALROLIASysname = DecryptString(GetSetting(doc, "CALROLIASysname", ""));
            PESAPIKey = DecryptString(GetSetting(doc, "PESAPIKey", ""));
            // Splitting on ||| drops empty pieces, so an empty element gives an empty list and
            // a|||b||| yields [a, b].
            yearGroups = GetSetting(doc, "yearGroups", "").Split(new[] { "|||" }, StringSplitOptions.RemoveEmptyEntries).ToList();
            importParents = Convert.ToBoolean(GetSetting(doc, "importParents", "true"));
            parentalResponsibilityOnly = Convert.ToBoolean(GetSetting(doc, "parentalResponsibilityOnly", "false"));
            // A missing priority element falls back to 1|||2, giving the list [1, 2].
            priority = GetSetting(doc, "priority", "1|||2").Split(new[] { "|||" }, StringSplitOptions.RemoveEmptyEntries).ToList();
            transferRooms = Convert.ToBoolean(GetSetting(doc, "transferRooms", "false"));
            transferEmails = Convert.ToBoolean(GetSetting(doc, "transferEmails", "true"));
            subjects = GetSetting(doc, "subjects", "").Split(new[] { "|||" }, StringSplitOptions.RemoveEmptyEntries).ToList();
            userDefinedGroups = GetSetting(doc, "userDefinedGroups", "").Split(new[] { "|||" }, StringSplitOptions.RemoveEmptyEntries).ToList();
            allTeachersForClass = Convert.ToBoolean(GetSetting(doc, "allTeachersForClass", "true"));
            namesIndex = Convert.ToInt32(GetSetting(doc, "namesIndex", "0"));
            includePreAdmissions = Convert.ToBoolean(GetSetting(doc, "includePreAdmissions", "false"));
            includeGuestStudents = Convert.ToBoolean(GetSetting(doc, "includeGuestStudents", "false"));
            includeCourtOrder = Convert.ToBoolean(GetSetting(doc, "includeCourtOrder", "false"));
        }

        private static string GetSetting(XDocument doc, string elementName, string defaultValue) {
            // An element that is present returns its text even when empty; only an absent element
            // gets the default, so an empty stored boolean reaches Convert.ToBoolean and throws.
            var element = doc.Root.Element(elementName);
            if (element == null) return defaultValue;
            return element.Value;
        }

        /// <summary>
        /// Rebuilds the whole file from the current properties, writing booleans and the integer as
        /// text that Convert parses back on load. Only IOException is caught and logged, so other
        /// failures propagate to the caller.
        /// </summary>
        public static void SaveSettings() {
            XDocument doc = new XDocument(
                new XElement("settings",
                    new XElement("SIMSUsername", EncryptString(SIMSUsername)),
                    new XElement("SIMSPassword", EncryptString(SIMSPassword)),
                    new XElement("CALROLIASysname", EncryptString(CALROLIASysname)),
                    new XElement("PESAPIKey", EncryptString(PESAPIKey)),
                    new XElement("yearGroups", String.Join("|||", yearGroups)),
                    new XElement("importParents", importParents),
                    new XElement("parentalResponsibilityOnly", parentalResponsibilityOnly),
                    new XElement("priority", String.Join("|||", priority)),
                    new XElement("transferRooms", transferRooms),
                    new XElement("transferEmails", transferEmails),
                    new XElement("subjects", String.Join("|||", subjects)),
                    new XElement("userDefinedGroups", String.Join("|||", userDefinedGroups)),
                    new XElement("allTeachersForClass", allTeachersForClass),
                    new XElement("namesIndex", namesIndex),
                    new XElement("includePreAdmissions", includePreAdmissions),
                    new XElement("includeGuestStudents", includeGuestStudents),
                    new XElement("includeCourtOrder", includeCourtOrder)
                )
            );
            try {
                doc.Save(SettingsFile);
            } catch (IOException e) {
                Main.logEntry("Error saving settings: " + e.Message);
            }
        }

        private static string SettingsFile {
            get {
                // Stripping the version keeps the file at one path across upgrades, in the same
                // folder that MoveSettingsToVeldeTra moves files into.
                return Path.Combine(Application.UserAppDataPath.Replace(Application.ProductVersion, ""), "settings.xml");
            }
        }

        /// <summary>
        /// The same bytes must be supplied to Protect and Unprotect; changing them makes previously
        /// saved values undecryptable, which DecryptString turns into empty values.
        /// </summary>
        private static byte[] entropy = Encoding.Unicode.GetBytes("ENTROPY_PLACEHOLDER");

        public static string EncryptString(SecureString input) {
            // Encrypts the UTF-16 bytes of the plain text for the current Windows user, and the
            // result is returned as Base64 so it can sit in an XML element.
            byte[] encryptedData = ProtectedData.Protect(
                Encoding.Unicode.GetBytes(ToInsecureString(input)),
                entropy,
                DataProtectionScope.CurrentUser);
            return Convert.ToBase64String(encryptedData);
        }

        /// <summary>
        /// Tries user-scoped decryption first, then machine-scoped. If both fail, including on bad
        /// Base64, it returns an empty SecureString that, unlike the result of ToSecureString, is
        /// not read-only.
        /// </summary>
        public static SecureString DecryptString(string encryptedData) {
            try {
                byte[] decryptedData = ProtectedData.Unprotect(
                    Convert.FromBase64String(encryptedData),
                    entropy,
                    DataProtectionScope.CurrentUser);
                return ToSecureString(Encoding.Unicode.GetString(decryptedData));
            } catch {
                try {
                    byte[] decryptedData = ProtectedData.Unprotect(
                        Convert.FromBase64String(encryptedData),
                        entropy,
                        DataProtectionScope.LocalMachine);
                    return ToSecureString(Encoding.Unicode.GetString(decryptedData));
                } catch { }
                return new SecureString();
            }
        }

        public static SecureString ToSecureString(string input) {
            SecureString secure = new SecureString();
            foreach (char c in input) {
                secure.AppendChar(c);
            }
            // Once read-only, the instance can't be changed, so a new value means building a new
            // instance, as LoadSettings does.
            secure.MakeReadOnly();
            return secure;
        }

        public static string ToInsecureString(SecureString input) {
            string returnValue = string.Empty;
            // A null input gives an empty string; otherwise the BSTR copy is zeroed and freed in
            // finally even if the conversion throws.
            if (input != null) {
                IntPtr ptr = System.Runtime.InteropServices.Marshal.SecureStringToBSTR(input);
                try {
                    returnValue = System.Runtime.InteropServices.Marshal.PtrToStringBSTR(ptr);
                } finally {
                    System.Runtime.InteropServices.Marshal.ZeroFreeBSTR(ptr);
                }
            }
            return returnValue;
        }
    }
}
