using GalneTor.PESmisAPI;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

namespace GalneTor.Tests {
    /// <summary>Drives the main window's own handlers page by page, as clicks on Next do.</summary>
    [Collection("booking service")]
    public class MainWindowTests : IDisposable {
        readonly BookingServiceFixture service;
        /// <summary>
        /// Every window from start is kept here, so Dispose closes it even when an assertion fails.
        /// </summary>
        readonly List<Main> windows = new List<Main>();

        public MainWindowTests(BookingServiceFixture service) {
            this.service = service;
            // A new window fills its fields from the saved settings, as the first test shows.
            // Deleting the file keeps one test's log-in from appearing in the next.
            File.Delete(School.settingsFile);
            SIMSData.debugMode = false;
        }

        public void Dispose() {
            windows.ForEach(w => w.Dispose());
        }

        Main start(params string[] args) {
            Main main = new Main(args);
            main.Show();
            windows.Add(main);
            return main;
        }

        static void next(Main main) {
            // The handler is called with a null sender, and the tests rely on that acting as a
            // click on Next.
            main.buttonNext_Click(null, EventArgs.Empty);
        }

        Main logIn(string key = "key123", string simsPassword = "simspass", params string[] args) {
            Main main = start(args);
            main.textSIMSUser.Text = "simsuser";
            main.textSIMSPassword.Text = simsPassword;
            main.textSysname.Text = "testschool";
            main.textAPIKey.Text = key;
            next(main);
            return main;
        }

        Main load(Action<Main> options = null) {
            Main main = logIn();
            // Uses the same fixed date as School.load, so the counts here match those in
            // SIMSDataTests.
            main.dateEffective.Value = School.date;
            options?.Invoke(main);
            next(main);
            // Fails the test unless the data loaded and Next reached the years page.
            Assert.Same(main.pageYears, main.tabs.SelectedTab);
            return main;
        }

        /// <summary>
        /// The loop has no limit on steps, so the page must be reachable from the current one by
        /// Next.
        /// </summary>
        static void nextTo(Main main, System.Windows.Forms.TabPage page) {
            while (main.tabs.SelectedTab != page) next(main);
        }

        [Fact]
        public void logInSavesEncryptedSettingsThatTheNextStartShows() {
            Main main = logIn();
            // A good log-in moves the window on to the Options page.
            Assert.Same(main.pageOptions, main.tabs.SelectedTab);
            Assert.True(APIHandler.correctAPIKey);
            string file = File.ReadAllText(School.settingsFile);
            // Neither secret may appear in plain text in the saved file. The new window started
            // below must still show all four values, so they are decrypted on load.
            Assert.DoesNotContain("simspass", file);
            Assert.DoesNotContain("key123", file);
            Main again = start();
            Assert.Equal(new[] { "simsuser", "simspass", "testschool", "key123" }, new[] { again.textSIMSUser.Text, again.textSIMSPassword.Text, again.textSysname.Text, again.textAPIKey.Text });
        }

        [Fact]
        public void aWrongAPIKeyKeepsTheLogInPage() {
            Main main = logIn("wrong");
            Assert.Same(main.pageLogin, main.tabs.SelectedTab);
            Assert.Contains("Could not log in", main.labelMessage.Text);
        }

        [Fact]
        public void checkConnectionShowsTheAnswer() {
            Main main = start();
            // With index 2 and an address the check answers "success" and sets internetVerified.
            // With index 0 it fails and clears the flag.
            main.comboProxyType.SelectedIndex = 2;
            main.textProxyAddress.Text = "http://127.0.0.1:8733";
            main.buttonCheckConnection_Click(null, EventArgs.Empty);
            Assert.Equal("success", main.labelConnection.Text);
            Assert.True(APIHandler.internetVerified);
            main.comboProxyType.SelectedIndex = 0;
            main.buttonCheckConnection_Click(null, EventArgs.Empty);
            Assert.NotEqual("success", main.labelConnection.Text);
            Assert.False(APIHandler.internetVerified);
        }

        [Fact]
        public void optionsPageLoadsWithItsChoicesAndNamesAFailedReport() {
            // With names index 1, the first forename matches the one SIMSDataTests gets with legal
            // names. Pre-admissions are ticked and guests are not, so only the pre-admission year
            // group appears.
            Main main = load(m => { m.comboNames.SelectedIndex = 1; m.checkPreAdmissions.Checked = true; });
            Assert.Equal("Amelia", SIMSData.students[0].forename);
            Assert.Contains(YearGroup.yearGroupList, y => y.year == "Pre-admission Year 7");
            Assert.DoesNotContain(YearGroup.yearGroupList, y => y.year == "Guest Year 8");
            Assert.True(SIMSData.dataRefreshed);

            // With a wrong SIMS password, Next on Options stays on that page and names the reports
            // that failed.
            main = logIn(simsPassword: "wrong");
            next(main);
            Assert.Same(main.pageOptions, main.tabs.SelectedTab);
            Assert.Equal("Could not load students, teachers, classes from SIMS.", main.labelMessage.Text);
        }

        [Fact]
        public void fileImportReadsSavedReportsInsteadOfSIMS() {
            var reports = new Dictionary<string, string>() { { "students", "Students" }, { "teachers", "Staff" }, { "classes", "Classes" }, { "groups", "Groups" }, { "contacts", "Contacts" }, { "contactsapa", "APa Contacts" } };
            foreach (var report in reports) {
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "StandInSchool", "Parents Evening System " + report.Value + " - ID.xml"), @"C:\" + report.Key + ".txt", true);
            }
            try {
                // The "/file" argument turns on importDataFromFile. With a wrong SIMS password,
                // any data that does load must have come from the files.
                Main main = logIn(simsPassword: "wrong", args: "/file");
                Assert.True(Main.importDataFromFile);
                next(main);
                Assert.Same(main.pageYears, main.tabs.SelectedTab);
                // Five students and eight contacts are the same counts a SIMS load gives with the
                // default flags.
                Assert.Equal(5, SIMSData.students.Count);
                Assert.Equal(8, SIMSData.contacts.Count);
            } finally {
                foreach (var report in reports) File.Delete(@"C:\" + report.Key + ".txt");
                // importDataFromFile is static, so it is turned off for the tests that follow.
                Main.importDataFromFile = false;
            }
        }

        [Fact]
        public void untickedYearsTeachersAndSubjectsLeaveTheUpload() {
            Main main = load();
            // Each Next moves one page: this change is made on the years page, the teacher change
            // on the teachers page, and the subject changes on the subjects page.
            YearGroup.yearGroupList.First(y => y.year == "Year 7").selected = false;
            next(main);
            SIMSData.teachers.First(t => t.externalID == "2003").selected = false;
            next(main);
            Assert.Same(main.pageSubjects, main.tabs.SelectedTab);
            SubjectGroup.subjectGroupList.First(s => s.subject == "English").selected = false;
            SubjectGroup.groupList.First(s => s.subject == "Debating").selected = true;
            nextTo(main, main.pageUpload);
            // Students 1001 and 1002 are the Year 7 pair, so only the Year 8 and Year 9 students
            // remain.
            Assert.Equal(new[] { "1003", "1004", "1005" }, main.studentsToSend.Select(s => s.externalID));
            Assert.Equal(new[] { "2001", "2002", "2004" }, main.teachersToSend.Select(t => t.externalID));
            // The English rows are gone. Class 8B keeps both of student 1003's teachers, while Red
            // House keeps only teacher 2001, since 2003 is unticked. Ticking Debating adds one row
            // for each of its two supervisors.
            Assert.Equal(new[] { "Class 8B:1003:2002", "Class 8B:1003:2004", "Red House:1005:2001", "Debating:1004:2001", "Debating:1004:2004" },
                main.classesToSend.Select(c => c.subject + ":" + c.studentExternalID + ":" + c.teacherExternalID));
        }

        [Fact]
        public void contactPrioritiesAndTheParentWarning() {
            try {
                // The --parents-not-advised option is what makes the contacts page show the parent
                // warning.
                service.start("--parents-not-advised");
                Main main = load();
                nextTo(main, main.pageContacts);
                Assert.True(main.labelParentWarning.Visible);
                var priorities = (List<ContactGroup>)main.gridContacts.DataSource;
                // By default priorities 1 and 2 are ticked, and 3 and blank are not. Unticking
                // priority 2 leaves three contacts to send.
                Assert.Equal(new[] { "1:5:True", "2:1:True", "3:1:False", "(blank):1:False" }, priorities.Select(c => c.priority + ":" + c.numContacts + ":" + c.selected));
                priorities[1].selected = false;
                next(main);
                Assert.Equal(new[] { "3001", "3003", "3006" }, main.contactsToSend.Select(c => c.externalID));
            } finally {
                // The service is restarted without options before the second part, even if the
                // first part fails.
                service.start();
            }
            Main withoutParents = load(m => m.checkImportParents.Checked = false);
            nextTo(withoutParents, withoutParents.pageSubjects);
            // With Import parents unticked, Next from Subjects skips the contacts page and no
            // contacts are sent.
            next(withoutParents);
            Assert.Same(withoutParents.pageUpload, withoutParents.tabs.SelectedTab);
            Assert.Empty(withoutParents.contactsToSend);
        }

        [Fact]
        public void firstUploadSendsWhatThePageSaid() {
            // A fresh start empties the service, so the summary reports 0 held and 0 to lose.
            service.start();
            // Rooms are on and emails, all teachers and parents are off. So no Contacts line
            // appears in the results, teachers come back with rooms but no emails, and every class
            // row sent has its main teacher.
            Main main = load(m => { m.checkTransferRooms.Checked = true; m.checkTransferEmails.Checked = false; m.checkAllTeachers.Checked = false; m.checkImportParents.Checked = false; });
            nextTo(main, main.pageUpload);
            Assert.Contains("Students: 5 to send; the booking service holds 0 and would lose 0", main.textSummary.Text);
            main.buttonUpload_Click(null, EventArgs.Empty);
            Assert.Equal(new[] { "Students: uploaded", "Teachers: uploaded", "Classes: uploaded", "Groups: uploaded", "The booking service now holds 7 classes" }, main.textResults.Lines);
            Assert.True(APIHandler.getTeachers() && APIHandler.getClasses() && APIHandler.getContacts());
            Assert.Equal(new[] { "M1:", ":", "S3:", ":" }, APIHandler.teachers.Select(t => t.room + ":" + t.email));
            Assert.Equal(main.classesToSend.Count, APIHandler.classes.Count);
            Assert.All(APIHandler.classes, c => Assert.True(c.mainTeacher));
            Assert.Empty(APIHandler.contacts);
        }

        [Fact]
        public void secondUploadShowsWhatWouldGoWithItsAppointmentsAndTheChoicesComeBack() {
            // The first upload fills the service, so the second load can show what its upload
            // would remove.
            Main main = load();
            nextTo(main, main.pageUpload);
            main.buttonUpload_Click(null, EventArgs.Empty);
            Assert.DoesNotContain("failed", main.textResults.Text);

            main = load();
            YearGroup.yearGroupList.First(y => y.year == "Year 7").selected = false;
            nextTo(main, main.pageSubjects);
            SubjectGroup.subjectGroupList.First(s => s.subject == "Science").selected = false;
            SubjectGroup.groupList.First(s => s.subject == "Chess Club").selected = true;
            nextTo(main, main.pageUpload);
            // Dropping Year 7 takes students from 5 to 3, so 2 would be lost. Only the Groups line
            // has no held or lost part.
            Assert.Equal(new[] {
                "Students: 3 to send; the booking service holds 5 and would lose 2",
                "Teachers: 4 to send; the booking service holds 4 and would lose 0",
                "Contacts: 1 to send; the booking service holds 4 and would lose 3",
                "Classes: 6 to send; the booking service holds 14 and would lose 9",
                "Groups: 1 to send" }, main.textSummary.Lines);
            // The two appointments that the smaller upload would drop are listed, dated a week
            // from today.
            Assert.True(main.labelAppointmentsWarning.Visible);
            var appointments = (List<AppointmentsDisplay>)main.gridAppointments.DataSource;
            Assert.Equal(new[] { "Mr Sam Smith|Amy Adams|Mrs Alice Adams|Maths", "Mr Sam Smith|Ben Brown|Mrs Beth Brown|Maths" },
                appointments.Select(a => a.teacher + "|" + a.student + "|" + a.parent + "|" + a.subject));
            Assert.Equal(DateTime.Today.AddDays(7).ToShortDateString(), appointments[0].appointmentDate);
            main.buttonUpload_Click(null, EventArgs.Empty);

            // The third load shows the choices the previous upload saved: Year 7 and Science
            // unticked and only Chess Club ticked among the groups.
            main = load();
            Assert.Equal(new[] { "Year 7:False", "Year 8:True", "Year 9:True" }, YearGroup.yearGroupList.Select(y => y.year + ":" + y.selected));
            nextTo(main, main.pageSubjects);
            Assert.False(SubjectGroup.subjectGroupList.First(s => s.subject == "Science").selected);
            Assert.Equal(new[] { "Chess Club" }, SubjectGroup.groupList.Where(s => s.selected).Select(s => s.subject));
        }

        [Fact]
        public void anUploadWithTheServiceStoppedShowsEachFailure() {
            Main main = load();
            nextTo(main, main.pageUpload);
            try {
                // The service is stopped inside try so that finally starts it again. Every upload
                // line then reads failed, the class count reads 0, and the log records the Classes
                // failure.
                service.stop();
                main.buttonUpload_Click(null, EventArgs.Empty);
                Assert.Equal(new[] { "Students: failed", "Teachers: failed", "Contacts: failed", "Classes: failed", "Groups: failed", "The booking service now holds 0 classes" }, main.textResults.Lines);
                Assert.Contains("Classes upload failed", File.ReadAllText(Main.logPath));
            } finally {
                service.start();
            }
        }
    }
}
