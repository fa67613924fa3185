using GalneTor.PESmisAPI;
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace GalneTor.Tests {
    /// <summary>Loads the SIMS stand-in's school as the Options page does.</summary>
    static class School {
        public static readonly DateTime date = new DateTime(2026, 10, 1);

        public static void load(string password = "simspass") {
            Main.importDataFromFile = false;
            SIMSData.debugMode = false;
            SIMSData.names = "Preferred";
            SIMSData.includePreAdmissions = SIMSData.includeGuestStudents = false;
            SIMSData.contactsParentalResponsibilityOnly = SIMSData.contactsIncludeCourtOrder = false;
            APIHandler.APIsysname = "testschool";
            Settings.SIMSUsername = Settings.ToSecureString("simsuser");
            Settings.SIMSPassword = Settings.ToSecureString(password);
            // Each report load must return true. A failing load stops the test at that line
            // instead of leaving lists half filled.
            Assert.True(SIMSData.loadStudents(date));
            Assert.True(SIMSData.loadTeachers(date));
            Assert.True(SIMSData.loadClasses(date));
            Assert.True(SIMSData.loadGroups(date));
            Assert.True(SIMSData.loadContacts(date));
        }

        /// <summary>
        /// The settings file sits next to the log file. MainWindowTests deletes it before each
        /// test.
        /// </summary>
        public static string settingsFile = Path.Combine(Path.GetDirectoryName(Main.logPath), "settings.xml");
    }

    public class SIMSDataTests {
        [Fact]
        public void settingsSurviveASaveAndALoadWithSecretsEncrypted() {
            // Starting from defaults keeps values from another test out of the save.
            Settings.LoadDefaultSettings();
            Settings.SIMSPassword = Settings.ToSecureString("simspass");
            Settings.PESAPIKey = Settings.ToSecureString("key123");
            Settings.yearGroups = new[] { "Year 7", "Guest Year 8" }.ToList();
            Settings.priority = new[] { "1", "(blank)" }.ToList();
            Settings.transferRooms = Settings.includeCourtOrder = true;
            Settings.importParents = false;
            Settings.namesIndex = 1;
            Settings.SaveSettings();
            string file = File.ReadAllText(School.settingsFile);
            Assert.DoesNotContain("simspass", file);
            Assert.DoesNotContain("key123", file);
            Settings.LoadDefaultSettings();
            Settings.LoadSettings();
            Assert.Equal("simspass", Settings.ToInsecureString(Settings.SIMSPassword));
            Assert.Equal("key123", Settings.ToInsecureString(Settings.PESAPIKey));
            Assert.Equal(new[] { "Year 7", "Guest Year 8" }, Settings.yearGroups);
            Assert.Equal(new[] { "1", "(blank)" }, Settings.priority);
            Assert.True(Settings.transferRooms && Settings.includeCourtOrder && !Settings.importParents);
            Assert.Equal(1, Settings.namesIndex);
            // A string that is not an encrypted value decrypts to an empty string instead of
            // throwing.
            Assert.Equal("", Settings.ToInsecureString(Settings.DecryptString("not a secret")));
            // A file cut short by an interrupted save leaves the defaults.
            File.WriteAllText(School.settingsFile, "<settings><namesIndex>1");
            Settings.LoadSettings();
            // 0 is the default, so the 1 saved earlier was not read from the broken file.
            Assert.Equal(0, Settings.namesIndex);
            // Deleting the file lets later tests start without settings.
            File.Delete(School.settingsFile);
        }

        [Fact]
        public void loadsTheSchoolForTheEffectiveDate() {
            School.load();
            Assert.Equal(new[] { "1001", "1002", "1003", "1004", "1005" }, SIMSData.students.Select(s => s.externalID));
            SIMSData.includePreAdmissions = SIMSData.includeGuestStudents = true;
            // With both flags on, the list grows to seven without a reload, and the pre-admission
            // and guest students come last.
            Assert.Equal(new[] { "Year 7", "Year 7", "Year 8", "Year 8", "Year 9", "Pre-admission Year 7", "Guest Year 8" }, SIMSData.students.Select(s => s.year));
            Assert.Equal(4, SIMSData.teachers.Count);
            Assert.Equal("M1", SIMSData.teachers[0].room);
            // A teacher with no room gives an empty string, not null.
            Assert.Equal("", SIMSData.teachers[1].room);
            // The second English teacher's link ended before the date; the second Maths teacher's is current.
            Assert.DoesNotContain(SIMSData.classes, c => c.externalID == 302 && c.teacherExternalID == "2003");
            Assert.Contains(SIMSData.classes, c => c.externalID == 301 && c.teacherExternalID == "2002" && !c.mainTeacher);
            Assert.Contains(SIMSData.classes, c => c.subject == "Class 7A" && c.groupType == GroupType.Registration && c.mainTeacher);
            Assert.Contains(SIMSData.classes, c => c.subject == "Red House" && c.teacherExternalID == "2003" && c.mainTeacher);
            Assert.Equal(17, SIMSData.classes.Count);
            // Curriculum groups with long names or a "/" are dropped; a group without a current
            // supervisor goes to groups, a supervised one to userdefinedGroups (one row per supervisor).
            Assert.Equal(new[] { "7X1", "7X1", "Orchestra", "Orchestra" }, SIMSData.groups.Select(g => g.name));
            Assert.Equal(new[] { "Reading Catch-up:1003:2002", "Reading Catch-up:1004:2002", "Chess Club:1001:2003", "Chess Club:1003:2003", "Debating:1004:2001", "Debating:1004:2004" },
                SIMSData.userdefinedGroups.Select(c => c.subject + ":" + c.studentExternalID + ":" + c.teacherExternalID));
            Assert.True(SIMSData.userdefinedGroups.Single(c => c.subject == "Debating" && c.teacherExternalID == "2001").mainTeacher);
        }

        [Fact]
        public void contactsFollowTheParentalResponsibilityAndCourtOrderFlags() {
            School.load();
            // With the default flags 3005 is left out. Turning on court order and parental
            // responsibility only adds 3005 and drops 3004 and 3007.
            Assert.Equal(new[] { "3001", "3002", "3003", "3004", "3006", "3007", "3008", "3009" }, SIMSData.contacts.Select(c => c.externalID));
            Assert.Equal("andrew@home.example", SIMSData.contacts[1].email);
            SIMSData.contactsIncludeCourtOrder = true;
            SIMSData.contactsParentalResponsibilityOnly = true;
            Assert.Equal(new[] { "3001", "3002", "3003", "3005", "3006", "3008", "3009" }, SIMSData.contacts.Select(c => c.externalID));
        }

        [Fact]
        public void legalNamesAndAWrongPassword() {
            // Sets the credentials itself instead of calling School.load, so that legal names are
            // chosen before the load.
            Settings.SIMSUsername = Settings.ToSecureString("simsuser");
            Settings.SIMSPassword = Settings.ToSecureString("simspass");
            SIMSData.names = "Legal";
            Assert.True(SIMSData.loadStudents(School.date));
            Assert.True(SIMSData.loadTeachers(School.date));
            Assert.Equal("Amelia Adams-Hart", SIMSData.students[0].forename + " " + SIMSData.students[0].surname);
            Assert.Equal("Samuel", SIMSData.teachers[0].forename);
            SIMSData.names = "Preferred";
            Settings.SIMSPassword = Settings.ToSecureString("wrong");
            // With a wrong password, loadStudents returns false and isDataLoaded reports nothing
            // loaded.
            Assert.False(SIMSData.loadStudents(School.date));
            Assert.False(SIMSData.isDataLoaded());
        }

        [Fact]
        public void yearSubjectAndContactGroupsGiveTheCountsOfTheLoadedData() {
            School.load();
            Assert.Equal(new[] { "Year 7:2", "Year 8:2", "Year 9:1" }, YearGroup.yearGroupList.Select(y => y.year + ":" + y.numStudents));
            SIMSData.includePreAdmissions = true;
            // yearGroupList follows the flags when read. A pre-admission group of one is added,
            // and a guest group appears only when guests are on.
            Assert.Equal(new[] { "Year 7:2", "Year 8:2", "Year 9:1", "Pre-admission Year 7:1" }, YearGroup.yearGroupList.Select(y => y.year + ":" + y.numStudents));
            SIMSData.includePreAdmissions = false;
            SIMSData.includeGuestStudents = true;
            Assert.Equal("Guest Year 8:1", YearGroup.yearGroupList.Last().year + ":" + YearGroup.yearGroupList.Last().numStudents);
            SIMSData.includeGuestStudents = false;

            // The subject lists are rebuilt only by this call. Each entry reads subject, students,
            // teachers.
            SubjectGroup.refreshSubjectGroupList();
            Assert.Equal(new[] { "Maths:2:2", "English:2:1", "Science:1:1", "Class 7A:2:1", "Class 8B:1:2", "Year 7:2:1", "Red House:2:2" },
                SubjectGroup.subjectGroupList.Select(s => s.subject + ":" + s.numStudents + ":" + s.numTeachers));
            Assert.Equal(new[] { "Reading Catch-up:2:1", "Chess Club:2:1", "Debating:1:2" },
                SubjectGroup.groupList.Select(s => s.subject + ":" + s.numStudents + ":" + s.numTeachers));
            Assert.Equal(new[] { "1:5", "2:1", "3:1", "(blank):1" }, ContactGroup.contactGroupList.Select(c => c.priority + ":" + c.numContacts));

            // With default choices 14 class rows would be sent, and no user-defined group is
            // ticked.
            Assert.Equal(14, SIMSData.getClassesToSend().Count);
            YearGroup.yearGroupList.First(y => y.year == "Year 7").selected = false;
            SIMSData.teachers.First(t => t.externalID == "2003").selected = false;
            SubjectGroup.subjectGroupList.First(s => s.subject == "Class 8B").selected = false;
            SubjectGroup.groupList.First(s => s.subject == "Debating").selected = true;
            // Dropping Year 7, teacher 2003 and Class 8B leaves English for 1003 and 1004 and Red
            // House for 1005. Debating adds 1004 twice, once for each supervisor.
            Assert.Equal(new[] { "English:1003", "English:1004", "Red House:1005", "Debating:1004", "Debating:1004" }, SIMSData.getClassesToSend().Select(c => c.subject + ":" + c.studentExternalID));
        }

        [Fact]
        public void studentRollFollowsStatusAndEnrolment() {
            // A GUEST enrolment gives Guest even with a Current status. Lower-case statuses are
            // accepted, and a null enrolment is allowed. Leaver, which none of the roll rules
            // cover, gives Unknown.
            Assert.Equal(StudentRoll.Guest, Student.getStudentRoll("Current", "GUEST"));
            Assert.Equal(StudentRoll.PreAdmission, Student.getStudentRoll("pre-admission", "Single Registration"));
            Assert.Equal(StudentRoll.OnRoll, Student.getStudentRoll("on roll", null));
            Assert.Equal(StudentRoll.Unknown, Student.getStudentRoll("Leaver", null));
        }
    }
}
