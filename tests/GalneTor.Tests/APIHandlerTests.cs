/*
 * Exercises the static APIHandler against the booking-service process that the shared fixture
 * runs: logging in, uploading each kind of record and reading it back, fetching appointments,
 * reading the service's options and checking the connection through a proxy. The constructor
 * resets the static state that every test relies on, because xUnit builds a new instance for each
 * test while the handler's fields stay static. Tests in the "booking service" collection share one
 * fixture and, with parallel runs turned off for the assembly, run one at a time. A test that
 * restarts the service with options therefore restarts it plainly in a finally block.
 */
using GalneTor.PESmisAPI;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;

namespace GalneTor.Tests {
    /// <summary>
    /// The collection name links this class to BookingServiceCollection, so xUnit passes in the one
    /// BookingServiceFixture that all such classes share.
    /// </summary>
    [Collection("booking service")]
    public class APIHandlerTests {
        readonly BookingServiceFixture service;

        public APIHandlerTests(BookingServiceFixture service) {
            this.service = service;
            // These values are static and outlive a test, and some tests here change the key or
            // the system name. Setting them again here gives every test debug mode off, no proxy
            // and the credentials the service accepts.
            SIMSData.debugMode = false;
            Proxy.setProxy(new Proxy() { proxyType = Proxy.ProxyType.none });
            APIHandler.APIsysname = "testschool";
            APIHandler.APIkey = "key123";
        }

        [Fact]
        public void logInChecksSystemNameAndKey() {
            // setClientVersion serves as the log-in check. It is expected to return true and set
            // correctAPIKey with the right key, to return false and clear it with a wrong key, and
            // to write the failure text to the log file.
            Assert.True(APIHandler.setClientVersion("1.0.0"));
            Assert.True(APIHandler.correctAPIKey);
            APIHandler.APIkey = "wrong";
            Assert.False(APIHandler.setClientVersion("1.0.0"));
            Assert.False(APIHandler.correctAPIKey);
            Assert.Contains("Incorrect System Name or API Key", File.ReadAllText(Main.logPath));
        }

        [Fact]
        public void uploadsAndReadsBack() {
            APIHandler.resetSentData();
            // The second student has an ID of one space. The read-back below expects only the
            // first student, so a blank ID must not reach the service's list.
            Assert.True(APIHandler.sendStudents(new List<Student>() { new Student() { externalID = "1001", forename = "Amy", year = "Year 7", dob = new DateTime(2014, 3, 2) }, new Student() { externalID = " " } }));
            Assert.True(APIHandler.sendTeachers(new List<Teacher>() { new Teacher() { externalID = "2001", room = "M1" } }));
            Assert.True(APIHandler.sendContacts(new List<Contact>() { new Contact() { externalID = "3001", studentExternalID = "1001", priority = 1 } }));
            // Two rows share class 301 with different students, and 401 is a registration group.
            // classes is expected to hold all three rows, with the registration row at index 2,
            // while getClassCount is expected to give 2.
            Assert.True(APIHandler.sendClasses(new List<Class>() {
                new Class() { externalID = 301, studentExternalID = "1001", teacherExternalID = "2001", subject = "Maths", groupType = GroupType.Class },
                new Class() { externalID = 301, studentExternalID = "1002", teacherExternalID = "2001", subject = "Maths", groupType = GroupType.Class },
                new Class() { externalID = 401, studentExternalID = "1001", teacherExternalID = "2001", groupType = GroupType.Registration } }));
            Assert.True(APIHandler.sendGroups(new List<Group>() { new Group() { externalID = 701, name = "7X1", studentExternalID = "1001", groupType = GroupType.Band } }));
            Assert.True(APIHandler.sentStudents && APIHandler.sentTeachers && APIHandler.sentContacts && APIHandler.sentClasses && APIHandler.sentGroups);
            // Waits up to ten seconds for the service to print that the uploads finished.
            Assert.True(service.printed("finished"));

            // Each get fills the matching static list on APIHandler, and the lines below read
            // those lists.
            Assert.True(APIHandler.getStudents() && APIHandler.getTeachers() && APIHandler.getContacts() && APIHandler.getClasses());
            Assert.Equal("1001 Amy Year 7 2014-03-02", string.Join("|", APIHandler.students.Select(s => s.externalID + " " + s.forename + " " + s.year + " " + s.dob.Value.ToString("yyyy-MM-dd"))));
            Assert.Equal("M1", APIHandler.teachers.Single().room);
            Assert.Equal(1, APIHandler.contacts.Single().priority);
            Assert.Equal(GroupType.Registration, APIHandler.classes[2].groupType);
            Assert.Equal(2, APIHandler.getClassCount());

            // With no system name there is no client, and each upload fails instead of throwing.
            APIHandler.APIsysname = null;
            Assert.Equal(new[] { false, false, false, false, false }, new[] { APIHandler.sendStudents(new List<Student>()), APIHandler.sendTeachers(new List<Teacher>()),
                APIHandler.sendContacts(new List<Contact>()), APIHandler.sendClasses(new List<Class>()), APIHandler.sendGroups(new List<Group>()) });
        }

        [Fact]
        public void appointmentsOfTheGivenPeopleFromToday() {
            // Asks for student 1001 and contact 3005 with no teachers. The second appointment
            // belongs to student 1003, who is not in the student list, so it can only come through
            // contact 3005.
            List<Appointment> appointments = APIHandler.getCurrentAppointments(new List<string>() { "1001" }, new List<string>() { "3005" }, new List<string>());
            Assert.Equal(new[] { "1001:2001:Maths", "1003:2002:English" }, appointments.Select(a => a.studentExternalID + ":" + a.teacherExternalID + ":" + a.subject));
            // The service's appointment falls a week from today at 17:00, so the expected time is
            // built from DateTime.Today.
            Assert.Equal(DateTime.Today.AddDays(7).AddHours(17), appointments[0].start);
            Assert.Equal(2, APIHandler.getCurrentAppointments(new List<string>(), new List<string>(), new List<string>() { "2001" }).Count);
            // A student with no appointments is expected to give an empty list, not null, since
            // Assert.Empty fails on null.
            Assert.Empty(APIHandler.getCurrentAppointments(new List<string>() { "1004" }, new List<string>(), new List<string>()));
        }

        [Fact]
        public void debugModeAndParentAdviceFollowTheServiceOptions() {
            // The fixture starts the service without options, so both answers are false until the
            // restart below.
            Assert.False(APIHandler.getDebugMode());
            Assert.False(APIHandler.getParentImportNotAdvised());
            try {
                // start kills the running process, clears its output and waits for the new one to
                // print "listening".
                service.start("--debug --parents-not-advised");
                Assert.True(APIHandler.getParentImportNotAdvised());
                // Copying the service's debug flag into SIMSData is what makes logEntry forward
                // the entry, which the service then prints after "sendMessage:".
                SIMSData.debugMode = APIHandler.getDebugMode();
                Assert.True(SIMSData.debugMode);
                Main.logEntry("entry for the booking service");
                Assert.True(service.printed("sendMessage: entry for the booking service"));
                // With the service gone, the failure to send is logged once and not sent on in a loop.
                service.stop();
                Main.logEntry("entry while the service is stopped");
                // The entry still reaches the local log file after the send fails.
                Assert.Contains("entry while the service is stopped", File.ReadAllText(Main.logPath));
            } finally {
                // Turning debug mode off and restarting without options gives later tests in the
                // collection the default service.
                SIMSData.debugMode = false;
                service.start();
            }
        }

        [Fact]
        public void connectionCheckThroughTheProxy() {
            // Through the manual proxy at that address the check must answer "success". Direct,
            // with no proxy, any other answer passes.
            Proxy.setProxy(new Proxy() { proxyType = Proxy.ProxyType.manual, address = "http://127.0.0.1:8733" });
            Assert.Equal("success", Proxy.checkConnection());
            Proxy.setProxy(new Proxy() { proxyType = Proxy.ProxyType.none });
            Assert.NotEqual("success", Proxy.checkConnection());
        }
    }
}
