/*
 * Runs a step-by-step wizard over the tab pages. Next first calls leavePage on the current page,
 * which logs in to the booking service or loads SIMS data into SIMSData, and moves forward only if
 * that succeeds; enterPage then fills the new page's grids. Both directions skip the Contacts page
 * when parents are not imported. Entering the Upload page builds the lists to send from the ticked
 * rows, compares them with what the booking service already holds, and shows booked appointments
 * with people who would be removed. Upload sends those lists and saves the ticked selections to
 * Settings, so it depends on the Upload page having been entered first.
 */
using GalneTor.PESmisAPI;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace GalneTor {
    /// <summary>
    /// The main window: a TablessControl of pages walked with Back and Next, from logging in to
    /// the upload.
    /// </summary>
    public partial class Main : Form {
        /// <summary>
        /// Application.UserAppDataPath ends in the product version, so removing that part keeps one
        /// log file in the same folder across versions.
        /// </summary>
        public static string logPath = Path.Combine(Application.UserAppDataPath.Replace(Application.ProductVersion, ""), "log.txt");
        /// <summary>
        /// Set in the constructor when any command-line argument equals "/file", ignoring case.
        /// </summary>
        public static bool importDataFromFile = false;
        // Set while an entry is handed to the booking service, so a failure logged on the way is
        // not sent again.
        private static bool sendingLogEntry = false;

        /// <summary>
        /// Empty until the Contacts page is entered, so it stays empty when parents are not
        /// imported.
        /// </summary>
        private List<ContactGroup> contactGroups = new List<ContactGroup>();
        /// <summary>
        /// These five lists are replaced each time showUpload runs and are read by
        /// buttonUpload_Click; they stay empty until the Upload page has been entered.
        /// </summary>
        internal List<Student> studentsToSend = new List<Student>();
        internal List<Teacher> teachersToSend = new List<Teacher>();
        internal List<Contact> contactsToSend = new List<Contact>();
        internal List<Class> classesToSend = new List<Class>();
        internal List<Group> groupsToSend = new List<Group>();

        static Main() {
            // Calls to the booking service run on the UI thread and block it; with no
            // synchronization context there, Mono's web client does not wait on that thread to
            // finish a call.
            WindowsFormsSynchronizationContext.AutoInstall = false;
        }

        /// <summary>
        /// Settings must be loaded before any control is filled from them. The proxy type always
        /// starts at None and the effective date at today; neither is restored from Settings.
        /// updateButtons runs last so Back starts disabled on the first page.
        /// </summary>
        public Main(string[] args) {
            InitializeComponent();
            importDataFromFile = args.Any(a => a.Equals("/file", StringComparison.OrdinalIgnoreCase));
            Settings.LoadSettings();
            logEntry("GalneTor " + Application.ProductVersion + " started");
            textSIMSUser.Text = Settings.ToInsecureString(Settings.SIMSUsername);
            textSIMSPassword.Text = Settings.ToInsecureString(Settings.SIMSPassword);
            textSysname.Text = Settings.ToInsecureString(Settings.CALROLIASysname);
            textAPIKey.Text = Settings.ToInsecureString(Settings.PESAPIKey);
            comboProxyType.SelectedIndex = 0;
            dateEffective.Value = DateTime.Today;
            comboNames.SelectedIndex = Settings.namesIndex;
            checkPreAdmissions.Checked = Settings.includePreAdmissions;
            checkGuestStudents.Checked = Settings.includeGuestStudents;
            checkImportParents.Checked = Settings.importParents;
            checkParentalResponsibilityOnly.Checked = Settings.parentalResponsibilityOnly;
            checkCourtOrder.Checked = Settings.includeCourtOrder;
            checkTransferRooms.Checked = Settings.transferRooms;
            checkTransferEmails.Checked = Settings.transferEmails;
            checkAllTeachers.Checked = Settings.allTeachersForClass;
            updateButtons();
        }

        /// <summary>
        /// Writes "yyyy-MM-dd HH:mm:ss entry" as one line. Only IOException is swallowed, so a
        /// locked log file does not stop the caller, but other exceptions from the write still
        /// propagate. In debug mode the entry is also sent to the booking service. The finally
        /// block clears the guard even if sending throws.
        /// </summary>
        public static void logEntry(string entry) {
            try {
                File.AppendAllText(logPath, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + entry + Environment.NewLine);
            } catch (IOException) { }
            if (SIMSData.debugMode && !sendingLogEntry) {
                sendingLogEntry = true;
                try {
                    APIHandler.sendMessage(entry);
                } finally {
                    sendingLogEntry = false;
                }
            }
        }

        /// <summary>
        /// If leavePage refuses, the wizard stays on the current page, but the finally block still
        /// restores the cursor and the buttons. Settings.importParents is written when the Options
        /// page is left, which comes before the Contacts page, so the skip matches the box ticked
        /// there. For example, Next from Subjects (index 4) gives 5, which is Contacts; without
        /// parents it becomes 6, Upload. enterPage runs only for the page that is actually shown.
        /// </summary>
        internal void buttonNext_Click(object sender, EventArgs e) {
            Cursor = Cursors.WaitCursor;
            labelMessage.Text = "";
            try {
                if (!leavePage(tabs.SelectedTab)) return;
                int next = tabs.SelectedIndex + 1;
                if (tabs.TabPages[next] == pageContacts && !Settings.importParents) next++;
                tabs.SelectedIndex = next;
                enterPage(tabs.SelectedTab);
            } finally {
                Cursor = Cursors.Default;
                updateButtons();
            }
        }

        /// <summary>
        /// Back never calls leavePage or enterPage, so it keeps the loaded data and selections. It
        /// mirrors Next's skip: from Upload (6) it would reach Contacts (5), so without parents it
        /// lands on Subjects (4).
        /// </summary>
        internal void buttonBack_Click(object sender, EventArgs e) {
            int previous = tabs.SelectedIndex - 1;
            if (tabs.TabPages[previous] == pageContacts && !Settings.importParents) previous--;
            tabs.SelectedIndex = previous;
            updateButtons();
        }

        /// <summary>
        /// Next is disabled on the last page, Upload, which is left only with Back.
        /// </summary>
        private void updateButtons() {
            buttonBack.Enabled = tabs.SelectedIndex > 0;
            buttonNext.Enabled = tabs.SelectedIndex < tabs.TabCount - 1;
        }

        /// <summary>
        /// Only the Log in and Options pages can block moving forward.
        /// </summary>
        private bool leavePage(TabPage page) {
            if (page == pageLogin) return logIn();
            if (page == pageOptions) return loadData();
            return true;
        }

        /// <summary>
        /// Grids are rebound on every entry, so they show lists rebuilt after a reload.
        /// </summary>
        private void enterPage(TabPage page) {
            if (page == pageYears) bind(gridYears, YearGroup.yearGroupList);
            else if (page == pageTeachers) bind(gridTeachers, SIMSData.teachers);
            else if (page == pageSubjects) showSubjects();
            else if (page == pageContacts) showContacts();
            else if (page == pageUpload) showUpload();
        }

        /// <summary>
        /// Clearing DataSource first makes the grid read the list again even when it is handed the
        /// same object. Afterwards only the column bound to "selected" can be edited.
        /// </summary>
        private static void bind(DataGridView grid, object list) {
            grid.DataSource = null;
            grid.DataSource = list;
            foreach (DataGridViewColumn column in grid.Columns) column.ReadOnly = column.DataPropertyName != "selected";
        }

        // A ticked box is written to its row at once, not only when the cell is left.
        private void grid_CurrentCellDirtyStateChanged(object sender, EventArgs e) {
            ((DataGridView)sender).CommitEdit(DataGridViewDataErrorContexts.Commit);
        }

        /// <summary>
        /// The combo index is cast straight to Proxy.ProxyType, so the items None, Auto-detect and
        /// Manual must stay in the order of that enum's values.
        /// </summary>
        private Proxy currentProxy() {
            return new Proxy() {
                proxyType = (Proxy.ProxyType)comboProxyType.SelectedIndex,
                address = textProxyAddress.Text,
                username = textProxyUser.Text,
                password = textProxyPassword.Text,
                useDefaultCredentials = checkDefaultCredentials.Checked
            };
        }

        /// <summary>
        /// internetVerified becomes true only when the answer is exactly "success"; the answer is
        /// shown either way.
        /// </summary>
        internal void buttonCheckConnection_Click(object sender, EventArgs e) {
            Cursor = Cursors.WaitCursor;
            Proxy.setProxy(currentProxy());
            string answer = Proxy.checkConnection();
            APIHandler.internetVerified = answer == "success";
            labelConnection.Text = answer;
            Cursor = Cursors.Default;
        }

        /// <summary>
        /// The credentials are saved before the service is tried, so they are kept even if logging
        /// in fails. A false result from setClientVersion keeps the wizard on this page.
        /// </summary>
        private bool logIn() {
            Settings.SIMSUsername = Settings.ToSecureString(textSIMSUser.Text);
            Settings.SIMSPassword = Settings.ToSecureString(textSIMSPassword.Text);
            Settings.CALROLIASysname = Settings.ToSecureString(textSysname.Text);
            Settings.PESAPIKey = Settings.ToSecureString(textAPIKey.Text);
            Settings.SaveSettings();
            Proxy.setProxy(currentProxy());
            APIHandler.APIsysname = textSysname.Text;
            APIHandler.APIkey = textAPIKey.Text;
            if (!APIHandler.setClientVersion(Application.ProductVersion)) {
                labelMessage.Text = "Could not log in to the booking service: check the system name, API key and connection.";
                return false;
            }
            // Debug mode is read only after a successful call, so logEntry sends entries to the
            // service only from this point on.
            SIMSData.debugMode = APIHandler.getDebugMode();
            return true;
        }

        /// <summary>
        /// Copies the options into Settings and SIMSData before loading, because the loaders and
        /// later pages read those values. Settings are not saved here; that happens at login and
        /// after upload.
        /// </summary>
        private bool loadData() {
            Settings.namesIndex = comboNames.SelectedIndex;
            SIMSData.names = comboNames.Text;
            SIMSData.includePreAdmissions = Settings.includePreAdmissions = checkPreAdmissions.Checked;
            SIMSData.includeGuestStudents = Settings.includeGuestStudents = checkGuestStudents.Checked;
            Settings.importParents = checkImportParents.Checked;
            SIMSData.contactsParentalResponsibilityOnly = Settings.parentalResponsibilityOnly = checkParentalResponsibilityOnly.Checked;
            SIMSData.contactsIncludeCourtOrder = Settings.includeCourtOrder = checkCourtOrder.Checked;
            Settings.transferRooms = checkTransferRooms.Checked;
            Settings.transferEmails = checkTransferEmails.Checked;
            Settings.allTeachersForClass = checkAllTeachers.Checked;

            // .Date drops the time of day from the picker's value.
            DateTime date = dateEffective.Value.Date;
            // Each report is loaded on its own, so one failure does not stop the rest. If teachers
            // and groups fail, the message reads "Could not load teachers, groups from SIMS."
            List<string> failed = new List<string>();
            load("students", SIMSData.loadStudents, date, failed);
            load("teachers", SIMSData.loadTeachers, date, failed);
            load("classes", SIMSData.loadClasses, date, failed);
            load("groups", SIMSData.loadGroups, date, failed);
            // Contacts are loaded only when parents are imported.
            if (Settings.importParents) load("contacts", SIMSData.loadContacts, date, failed);
            if (failed.Count > 0) {
                labelMessage.Text = "Could not load " + string.Join(", ", failed) + " from SIMS.";
                logEntry(labelMessage.Text);
            }
            // Only isDataLoaded can refuse the page; after partial failures the wizard still moves
            // on, with the message shown.
            if (!SIMSData.isDataLoaded()) return false;

            // Saved year selections are applied only when some were saved; otherwise the current
            // ticks are left as they are.
            if (Settings.yearGroups.Count > 0) {
                foreach (YearGroup year in YearGroup.yearGroupList) year.selected = Settings.yearGroups.Contains(year.year);
            }
            SIMSData.dataRefreshed = true;
            APIHandler.resetSentData();
            return true;
        }

        /// <summary>
        /// A false result and a thrown exception both count as a failure; only the exception's
        /// message is logged.
        /// </summary>
        private static void load(string report, Func<DateTime, bool> loader, DateTime date, List<string> failed) {
            bool loaded = false;
            try {
                loaded = loader(date);
            } catch (Exception e) {
                logEntry("Error loading " + report + ": " + e.Message);
            }
            if (!loaded) failed.Add(report);
        }

        /// <summary>
        /// The subject and group lists are rebuilt on each entry, and any saved selections are
        /// reapplied before binding.
        /// </summary>
        private void showSubjects() {
            SubjectGroup.refreshSubjectGroupList();
            if (Settings.subjects.Count > 0) {
                foreach (SubjectGroup subject in SubjectGroup.subjectGroupList) subject.selected = Settings.subjects.Contains(subject.subject);
            }
            if (Settings.userDefinedGroups.Count > 0) {
                foreach (SubjectGroup group in SubjectGroup.groupList) group.selected = Settings.userDefinedGroups.Contains(group.subject);
            }
            bind(gridSubjects, SubjectGroup.subjectGroupList);
            bind(gridGroups, SubjectGroup.groupList);
        }

        private void showContacts() {
            labelParentWarning.Visible = APIHandler.getParentImportNotAdvised();
            // Each read of contactGroupList builds new rows, so the grid and the upload share this one.
            contactGroups = ContactGroup.contactGroupList;
            if (Settings.priority.Count > 0) {
                foreach (ContactGroup contactGroup in contactGroups) contactGroup.selected = Settings.priority.Contains(contactGroup.priority);
            }
            bind(gridContacts, contactGroups);
        }

        /// <summary>
        /// Only students in a ticked year are sent, and their IDs limit which contacts and groups
        /// follow.
        /// </summary>
        private void showUpload() {
            List<string> years = YearGroup.yearGroupList.Where(y => y.selected).Select(y => y.year).ToList();
            studentsToSend = SIMSData.students.Where(s => years.Contains(s.year)).ToList();
            HashSet<string> studentIDs = new HashSet<string>(studentsToSend.Select(s => s.externalID));
            teachersToSend = SIMSData.teachers.Where(t => t.selected).ToList();
            // Rooms and emails are blanked on the teacher objects before the comparison and the
            // upload.
            foreach (Teacher teacher in teachersToSend) {
                if (!Settings.transferRooms) teacher.room = "";
                if (!Settings.transferEmails) teacher.email = "";
            }
            contactsToSend = new List<Contact>();
            if (Settings.importParents) {
                List<string> priorities = contactGroups.Where(c => c.selected).Select(c => c.priority).ToList();
                // A contact is kept only if its student is being sent and its priority is ticked.
                // A blank or whitespace priority is matched as "(blank)".
                contactsToSend = SIMSData.contacts
                    .Where(c => studentIDs.Contains(c.studentExternalID) && priorities.Contains(string.IsNullOrWhiteSpace(c.priority.ToString()) ? "(blank)" : c.priority.ToString()))
                    .ToList();
                foreach (Contact contact in contactsToSend) {
                    if (!Settings.transferEmails) contact.email = "";
                }
            }
            // With the all-teachers option, every entry is kept; otherwise only entries whose
            // mainTeacher is true.
            classesToSend = SIMSData.getClassesToSend().Where(c => Settings.allTeachersForClass || c.mainTeacher).ToList();
            groupsToSend = SIMSData.groups.Where(g => studentIDs.Contains(g.studentExternalID)).ToList();

            // Fetches what the booking service holds. Except with each comparer yields the items
            // held there but missing from the send lists. For example, 120 students held and 110
            // of them sent gives 10 lost.
            APIHandler.getStudents();
            APIHandler.getTeachers();
            APIHandler.getClasses();
            APIHandler.getContacts();
            List<Student> lostStudents = APIHandler.students.Except(studentsToSend, new StudentComparer()).ToList();
            List<Teacher> lostTeachers = APIHandler.teachers.Except(teachersToSend, new TeacherComparer()).ToList();
            List<Class> lostClasses = APIHandler.classes.Except(classesToSend, new ClassComparer()).ToList();
            // Without parent import, no contacts count as lost, so no appointment is flagged
            // because of a contact.
            List<Contact> lostContacts = Settings.importParents ? APIHandler.contacts.Except(contactsToSend, new ContactComparer()).ToList() : new List<Contact>();
            textSummary.Lines = new[] {
                summaryLine("Students", studentsToSend.Count, APIHandler.students.Count, lostStudents.Count),
                summaryLine("Teachers", teachersToSend.Count, APIHandler.teachers.Count, lostTeachers.Count),
                Settings.importParents ? summaryLine("Contacts", contactsToSend.Count, APIHandler.contacts.Count, lostContacts.Count) : "Contacts: not imported",
                summaryLine("Classes", classesToSend.Count, APIHandler.classes.Count, lostClasses.Count),
                "Groups: " + groupsToSend.Count + " to send"
            };

            // The booking-service lists supply the names; FirstOrDefault gives null when no match
            // is found, which leaves that cell empty.
            List<Appointment> appointments = APIHandler.getCurrentAppointments(
                lostStudents.Select(s => s.externalID).ToList(),
                lostContacts.Select(c => c.externalID).ToList(),
                lostTeachers.Select(t => t.externalID).ToList());
            bind(gridAppointments, appointments.Select(a => new AppointmentsDisplay() {
                appointmentDate = a.start.ToShortDateString(),
                appointmentTime = a.start.ToShortTimeString(),
                teacher = APIHandler.teachers.Where(t => t.externalID == a.teacherExternalID).Select(t => t.title + " " + t.forename + " " + t.surname).FirstOrDefault(),
                student = APIHandler.students.Where(s => s.externalID == a.studentExternalID).Select(s => s.forename + " " + s.surname).FirstOrDefault(),
                parent = APIHandler.contacts.Where(c => c.externalID == a.contactExternalID).Select(c => c.title + " " + c.forename + " " + c.surname).FirstOrDefault(),
                subject = a.subject
            }).ToList());
            labelAppointmentsWarning.Visible = appointments.Count > 0;
            // This is the only place the Upload button is enabled, so uploading always follows a
            // fresh build of the lists.
            buttonUpload.Enabled = true;
        }

        /// <summary>
        /// Gives, for example, "Students: 110 to send; the booking service holds 120 and would lose
        /// 10".
        /// </summary>
        private static string summaryLine(string what, int toSend, int held, int lost) {
            return what + ": " + toSend + " to send; the booking service holds " + held + " and would lose " + lost;
        }

        /// <summary>
        /// Sends in the order students, teachers, contacts, classes, groups. Each send's result is
        /// recorded on its own, so a failure does not stop the later sends.
        /// </summary>
        internal void buttonUpload_Click(object sender, EventArgs e) {
            Cursor = Cursors.WaitCursor;
            List<string> results = new List<string>();
            results.Add(uploadResult("Students", APIHandler.sendStudents(studentsToSend)));
            results.Add(uploadResult("Teachers", APIHandler.sendTeachers(teachersToSend)));
            if (Settings.importParents) results.Add(uploadResult("Contacts", APIHandler.sendContacts(contactsToSend)));
            results.Add(uploadResult("Classes", APIHandler.sendClasses(classesToSend)));
            results.Add(uploadResult("Groups", APIHandler.sendGroups(groupsToSend)));
            results.Add("The booking service now holds " + APIHandler.getClassCount() + " classes");
            textResults.Lines = results.ToArray();

            // Selections are saved whatever the upload results were. Contact priorities are saved
            // only when parents are imported, so earlier saved priorities are kept otherwise.
            Settings.yearGroups = YearGroup.yearGroupList.Where(y => y.selected).Select(y => y.year).ToList();
            Settings.subjects = SubjectGroup.subjectGroupList.Where(s => s.selected).Select(s => s.subject).ToList();
            Settings.userDefinedGroups = SubjectGroup.groupList.Where(s => s.selected).Select(s => s.subject).ToList();
            if (Settings.importParents) Settings.priority = contactGroups.Where(c => c.selected).Select(c => c.priority).ToList();
            Settings.SaveSettings();
            Cursor = Cursors.Default;
        }

        /// <summary>
        /// Every failure is also logged, which in debug mode sends it to the booking service too.
        /// </summary>
        private static string uploadResult(string what, bool sent) {
            if (!sent) logEntry(what + " upload failed");
            return what + ": " + (sent ? "uploaded" : "failed");
        }
    }
}
