/*
 * Loads school data from SIMS reports, or from fixed text files when Main.importDataFromFile is
 * set, and holds it in static state for the rest of the program. Each load method fetches one
 * report, parses its Record elements into students, contacts, teachers, classes or groups, and
 * skips incomplete records. Each returns false when its first fetch or parse fails. loadGroups
 * appends to the class list that loadClasses creates, so loadClasses must run first. The students
 * and contacts properties apply the inclusion flags on every read, and the getAvailable and
 * getClassesToSend methods narrow rows further by the selected year groups, teachers and subjects.
 */
using GalneTor.PESmisAPI;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using SIMS.Processes;
using Entities = SIMS.Entities;

namespace GalneTor {
    /// <summary>
    /// Every member is static, so there is one shared copy of the loaded data for the whole
    /// program.
    /// </summary>
    public class SIMSData {

        //
        // Backing fields
        private static List<Student> _students       = null;
        private static List<Contact> _contacts       = null;

        //
        // Raw XML data
        public static string studentsXML { get; set; }
        public static string teachersXML { get; set; }
        public static string classesXML { get; set; }
        /// <summary>
        /// loadGroups never writes this property, because its local variable of the same name hides
        /// it.
        /// </summary>
        public static string groupsXML { get; set; }
        public static string contactsXML { get; set; }


        /// <summary>
        /// The setter stores the list unfiltered, while the getter applies the pre-admission and
        /// guest flags on each read.
        /// </summary>
        public static List<Student> students
        {
            get
            {
                if (_students == null)
                    return null;

                // With includePreAdmissions false and includeGuestStudents true, pre-admission
                // students are dropped and guests are kept; ToList builds a new list on every
                // read, so adding to or removing from the result leaves the stored list unchanged.
                return _students
                    .Where(s => includePreAdmissions || s.studentRoll != StudentRoll.PreAdmission)
                    .Where(s => includeGuestStudents || s.studentRoll != StudentRoll.Guest)
                    .ToList();
            }
            set
            {
                _students = value;
            }
        }

        public static List<Contact> contacts
        {
            get
            {
                if (_contacts == null)
                    return null;

                // Applies three filters: parental responsibility only when that flag is set,
                // court-order contacts only when allowed, and a check that the contact's student
                // is loaded.
                return _contacts
                    .Where(c => !contactsParentalResponsibilityOnly || c.parentalResponsibility)
                    .Where(c => contactsIncludeCourtOrder || !c.courtOrder)
                    .Where(c => (_students != null && _students.Count > 0) ? _students.Select(s => s.externalID).Contains(c.studentExternalID) : true)
                    .ToList();
            }
            set
            {
                _contacts = value;
            }
        }

        public static List<Teacher> teachers { get; set; }
        /// <summary>
        /// Returns the list built by loadClasses, which loadGroups extends with registration, year
        /// and house groups; it is null until loadClasses has run.
        /// </summary>
        public static List<Class> classes
        {
            get
            {
                return classesAllStaff;
            }
        }
        private static List<Class> classesAllStaff { get; set; }
        /// <summary>
        /// Filled by loadGroups with assessment groups and with user defined groups that have a
        /// current supervisor.
        /// </summary>
        public static List<Class> userdefinedGroups { get; set; }
        /// <summary>
        /// Holds curriculum groups and user defined groups without a current supervisor; these
        /// entries carry no teacher.
        /// </summary>
        public static List<Group> groups { get; set; }

        /// <summary>
        /// Only the exact value Preferred selects preferred names in loadStudents and loadTeachers;
        /// any other value reads the legal name elements.
        /// </summary>
        public static string names { get; set; }
        public static bool dataRefreshed { get; set; }
        /// <summary>
        /// When set, the load methods write the fetched report text and extra diagnostics to the
        /// log.
        /// </summary>
        public static bool debugMode { get; set; }

        /// <summary>
        /// These flags are read on every access of students and contacts, so changing them takes
        /// effect without reloading.
        /// </summary>
        public static bool includePreAdmissions { get; set; }
        public static bool includeGuestStudents { get; set; }
        public static bool contactsParentalResponsibilityOnly { get; set; }
        public static bool contactsIncludeCourtOrder { get; set; }

        /// <summary>
        /// Defaults are empty XML text, preferred names and all four flags off. By default, then,
        /// only on-roll students are exposed, and contacts under a court order are hidden.
        /// </summary>
        static SIMSData() {
            groupsXML = classesXML = teachersXML = studentsXML = "";
            dataRefreshed = false;
            debugMode = false;
            names = "Preferred";
            includePreAdmissions = false;
            includeGuestStudents = false;
            contactsParentalResponsibilityOnly = false;
            contactsIncludeCourtOrder = false;
        }

        /// <summary>
        /// Each class row links one student to one teacher, so the check runs per row. A class with
        /// two teachers can keep its rows for a selected teacher and lose those for a deselected
        /// one.
        /// </summary>
        public static List<Class> getAvailableClasses() {
            HashSet<string> activeStudents = getActiveStudents();
            HashSet<string> activeTeachers = getActiveTeachers();
            return classes
                .Where(
                    c => activeStudents.Contains(c.studentExternalID) &&
                    activeTeachers.Contains(c.teacherExternalID)
                ).ToList();
        }

        /// <summary>
        /// Applies the same student and teacher filter to userdefinedGroups, so loadGroups must
        /// have run first, since that list is null until then.
        /// </summary>
        public static List<Class> getAvailableGroups() {
            HashSet<string> activeStudents = getActiveStudents();
            HashSet<string> activeTeachers = getActiveTeachers();
            return userdefinedGroups
                .Where(
                    c => activeStudents.Contains(c.studentExternalID) && activeTeachers.Contains(c.teacherExternalID)
                ).ToList();
        }

        /// <summary>
        /// A row is sent only if it passes the student and teacher checks and its subject was
        /// selected. For registration groups, the subject is the Class-prefixed name set in
        /// loadGroups, so that is the text matched here.
        /// </summary>
        public static List<Class> getClassesToSend() {
            // subjects to send: all user-selected
            HashSet<string> activeSubjects = new HashSet<string>(SubjectGroup.subjectGroupList.Where(s => s.selected).Select(s => s.subject));
            // UnionWith adds the subjects from the second selection list without duplicates, so a
            // subject ticked in either list counts.
            activeSubjects.UnionWith(SubjectGroup.groupList.Where(s => s.selected).Select(s => s.subject));

            // classes to send: all classes or groups that are active and belong to active subjects
            return getAvailableClasses()
                .Union(getAvailableGroups())
                .Where(c => activeSubjects.Contains(c.subject))
                .ToList();
        }

        /// <returns>HashSet of all active students</returns>
        private static HashSet<string> getActiveStudents() {
            // Reads the filtered students property, so hidden pre-admission or guest students
            // never count as active. The year must equal a selected year text exactly, including
            // any Pre-admission or Guest prefix added in loadStudents.
            return new HashSet<string>(
                students
                    .Where(t => YearGroup.yearGroupList.Where(y => y.selected)
                        .Select(y => y.year).Contains(t.year))
                    .Select(p => p.externalID)
            );
        }

        /// <returns>HashSet of all active teachers</returns>
        private static HashSet<string> getActiveTeachers() {
            // loadTeachers marks every teacher selected, so only teachers deselected on their
            // Teacher objects afterwards are left out here.
            return new HashSet<string>(
                teachers
                    .Where(t => t.selected)
                    .Select(p => p.externalID)
            );
        }

        /// <summary>
        /// Uses the filtered students property, so if every loaded student is a hidden
        /// pre-admission or guest, this reports no data. Either classes or groups may supply the
        /// class data.
        /// </summary>
        public static bool isDataLoaded() {
            return
                students != null && students.Count > 0 &&
                teachers != null && teachers.Count > 0 &&
                ((classes != null && classes.Count > 0) || (groups != null && groups.Count > 0));
        }

        /// <summary>
        /// Replaces the student list and rebuilds the four YearGroup lists from it. Returns false
        /// if the fetch or parse fails, or if no record qualifies.
        /// </summary>
        public static bool loadStudents(DateTime effectiveDate) {
            try {
                // In file-import mode, the report is read from a fixed text file instead of being
                // run.
                if (Main.importDataFromFile) {
                    studentsXML = System.IO.File.ReadAllText(@"C:\students.txt");
                } else {
                    studentsXML = SIMSReportHelper.runSIMSReport("Parents Evening System Students - ID", effectiveDate);
                    // In debug mode the log file is overwritten, keeping only its last ten lines
                    // under a Previous heading, before the new report text is logged.
                    if (debugMode) {
                        string previous = string.Join("\n", System.IO.File.ReadLines(Main.logPath).Reverse()
                            .Take(10)
                            .Reverse()
                            .ToArray());

                        System.IO.File.WriteAllText(Main.logPath, "Previous:\n" + previous + "\n\nNew:\n");
                        Main.logEntry(studentsXML);
                    }
                }
            }
            catch (Exception) {
                // Any failure here returns before _students is touched, so the previous list stays
                // in place.
                return false;
            }
            XElement doc = null;
            try {
                doc = XElement.Parse(studentsXML);
            }
            catch (System.Xml.XmlException e) {
                // A parse failure is logged and also leaves the previous list in place.
                Main.logEntry(e.Message);
                return false;
            }
            // From here on, the previous list is gone even if no record qualifies.
            _students = new List<Student>();
            // Keeps records that have an ID, forename, surname and year, and either no leaving
            // date or one no earlier than now. The year gets a roll prefix: with studentYear 7, a
            // status mapping to PreAdmission gives "Pre-admission 7" and Guest gives "Guest 7". A
            // record without studentStatus stays "7" and counts as OnRoll.
            IEnumerable<Student> loadedStudents = doc.Descendants("Record")
                .Where(e => e.Element("studentID") != null
                && e.Element("studentForename") != null
                && e.Element("studentSurname") != null
                && e.Element("studentYear") != null
                && (e.Element("leavingDate") == null || DateTime.Parse(e.Element("leavingDate").Value) >= DateTime.Now)
                )
                .Select(e => new Student() {
                    forename = names == "Preferred" ? (string)e.Element("studentForename") : (string)e.Element("studentLegalForename"),
                    surname = names == "Preferred" ? (string)e.Element("studentSurname") : (string)e.Element("studentLegalSurname"),
                    year = (
                      (
                       e.Element("studentStatus") != null ?
                       (
                        Student.getStudentRoll( (string)e.Element("studentStatus"), (string)e.Element("enrollmentStatus")  ) == StudentRoll.PreAdmission ?
                        "Pre-admission " :
                            (Student.getStudentRoll( (string)e.Element("studentStatus"), (string)e.Element("enrollmentStatus")  ) == StudentRoll.Guest ? "Guest " : "" )
                       ) : ""
                      ) + (string)e.Element("studentYear")
                    ),
                    regclass = (string)e.Element("studentReg"),
                    selected = true,
                    externalID = e.Element("studentID").Value,
                    dob = e.Element("studentDOB") != null ? DateTimeOffset.Parse(e.Element("studentDOB").Value).DateTime : (DateTime?)null,
                    studentRoll = e.Element("studentStatus") == null ? StudentRoll.OnRoll : Student.getStudentRoll( (string)e.Element("studentStatus"), (string)e.Element("enrollmentStatus") )
                });
            // The deferred query runs here, so a malformed leaving date or birth date throws from
            // this call rather than from the parse step above.
            _students.AddRange(loadedStudents);

            // All four lists are reset before the empty check, so a load that finds no students
            // leaves them empty rather than holding earlier counts.
            YearGroup.yearGroupListOnRoll = new List<YearGroup>();
            YearGroup.yearGroupListOnRollWithPreAdmissions = new List<YearGroup>();
            YearGroup.yearGroupListOnRollWithGuest = new List<YearGroup>();
            YearGroup.yearGroupListOnRollWithGuestAndPreAdmissions = new List<YearGroup>();

            // Only the empty case can arise here, meaning no record passed the filter.
            if (_students == null || _students.Count == 0)
                return false;

            // Counts students per year text. Because the year carries the roll prefix, on-roll,
            // pre-admission and guest students of one year form separate entries, such as "7" and
            // "Pre-admission 7".
            foreach (var t in _students.Where(e => !string.IsNullOrWhiteSpace(e.year) && e.studentRoll == StudentRoll.OnRoll)
                            .GroupBy(e => e.year)
                            .Select(grouped => new { year = grouped.Key, count = grouped.Count() })) {
                YearGroup.yearGroupListOnRoll.Add(new YearGroup() { numStudents = t.count, year = t.year, selected = true });
            }

            // Makes the same count over on-roll and pre-admission students.
            foreach (var t in _students.Where(e => !string.IsNullOrWhiteSpace(e.year) && e.studentRoll == StudentRoll.OnRoll || e.studentRoll == StudentRoll.PreAdmission)
                .GroupBy(e => e.year)
                .Select(grouped => new { year = grouped.Key, count = grouped.Count() })) {
                YearGroup.yearGroupListOnRollWithPreAdmissions.Add(new YearGroup() { numStudents = t.count, year = t.year, selected = true });
            }
            
            // Makes the same count over on-roll and guest students.
            foreach (var t in _students.Where(e => !string.IsNullOrWhiteSpace(e.year) && e.studentRoll == StudentRoll.OnRoll || e.studentRoll == StudentRoll.Guest)
                .GroupBy(e => e.year)
                .Select(grouped => new { year = grouped.Key, count = grouped.Count() })) {
                YearGroup.yearGroupListOnRollWithGuest.Add(new YearGroup() { numStudents = t.count, year = t.year, selected = true });
            }
            
            // Makes the same count over all three rolls; every entry in all four lists starts
            // selected.
            foreach (var t in _students.Where(e => !string.IsNullOrWhiteSpace(e.year) && e.studentRoll == StudentRoll.OnRoll || e.studentRoll == StudentRoll.Guest || e.studentRoll == StudentRoll.PreAdmission)
                .GroupBy(e => e.year)
                .Select(grouped => new { year = grouped.Key, count = grouped.Count() })) {
                YearGroup.yearGroupListOnRollWithGuestAndPreAdmissions.Add(new YearGroup() { numStudents = t.count, year = t.year, selected = true });
            }

            return true;
        }

        /// <summary>
        /// Builds contacts from two reports. A failure of the main contacts report returns false. A
        /// failure of the pre-admission contacts report keeps the main contacts and still returns
        /// true.
        /// </summary>
        public static bool loadContacts(DateTime effectiveDate) {
            try {
                if (Main.importDataFromFile) {
                    contactsXML = System.IO.File.ReadAllText(@"C:\contacts.txt");
                } else {
                    contactsXML = SIMSReportHelper.runSIMSReport("Parents Evening System Contacts - ID", effectiveDate);
                    if (debugMode) {
                        Main.logEntry(contactsXML);
                    }
                }
            }
            catch (Exception) {
                // A failed main fetch keeps the previous contacts list.
                return false;
            }
            XElement doc = null;
            try {
                doc = XElement.Parse(contactsXML);
            }
            catch (System.Xml.XmlException e) {
                Main.logEntry(e.Message);
                return false;
            }
            // The previous contacts are dropped only once the main report has parsed.
            _contacts = new List<Contact>();
            // Records need a non-blank student ID, a contact ID, title, surname and relationship.
            // Email falls back from home email to email to empty. A blank priority becomes null.
            // parentalResponsibility accepts a leading T in either case, while courtOrder needs an
            // upper-case T and treats a missing value as false. selected is true only when the
            // priority text is exactly "1".
            IEnumerable<Contact> loadedContacts = doc.Descendants("Record")
                .Where(e => e.Element("studentID") != null && !string.IsNullOrWhiteSpace(e.Element("studentID").Value) && e.Element("contactID") != null && e.Element("contactTitle") != null && e.Element("contactSurname") != null && e.Element("contactRelationship") != null)
                .Select(e => new Contact() {
                    title = (string)e.Element("contactTitle"),
                    forename = (string)e.Element("contactForename"),
                    surname = (string)e.Element("contactSurname"),
                    email = (string)e.Element("contactHomeEmail") ?? (string)e.Element("contactEmail") ?? "",
                    priority = !string.IsNullOrWhiteSpace((string)e.Element("contactPriority")) ? Convert.ToInt32(e.Element("contactPriority").Value) : (int?)null,
                    relationship = (string)e.Element("contactRelationship"),
                    externalID = e.Element("contactID").Value,
                    studentExternalID = e.Element("studentID").Value,
                    parentalResponsibility = !string.IsNullOrWhiteSpace((string)e.Element("parentalResponsibility")) && e.Element("parentalResponsibility").Value.ToUpper().StartsWith("T"),
                    selected = (string)e.Element("contactPriority") == "1",
                    courtOrder = (string.IsNullOrWhiteSpace((string)e.Element("contactCourtOrder")) ? "F" : e.Element("contactCourtOrder").Value).StartsWith("T"),
                    simsPersonExternalId =  e.Element("contactExternalID")?.Value
                });
            // Runs the deferred query; a non-numeric priority makes Convert.ToInt32 throw from
            // this call.
            _contacts.AddRange( loadedContacts);

            // Cleared so that, if the pre-admission fetch throws, Parse below gets an empty
            // string, fails, and the method returns with only the main contacts.
            contactsXML = "";
            try {
                if (Main.importDataFromFile) {
                    contactsXML = System.IO.File.ReadAllText(@"C:\contactsapa.txt");
                } else {
                    // The report date is capped at today: a future effective date becomes today,
                    // and a past one is used as given.
                    contactsXML = SIMSReportHelper.runSIMSReportContactsPreAdmissions(
                        "Parents Evening System APa Contacts - ID",
                        effectiveDate > DateTime.Today ? DateTime.Today : effectiveDate
                    );
                    if (debugMode) {
                        Main.logEntry(contactsXML);
                    }
                }
            }
            catch (Exception) {
                // do not fail or throw error, but still continue and the missing contacts should
                // just be reflected in the printed log
            }
            try {
                doc = XElement.Parse(contactsXML);
            }
            catch (System.Xml.XmlException e) {
                Main.logEntry(e.Message);
                // Returns true so the main contacts already added are kept; the pre-admission
                // contacts are simply absent.
                return true;
            }
            // Applies the same filter and field rules as the main contacts query.
            IEnumerable<Contact> preAdmissionContacts = doc.Descendants("Record")
                .Where(e => e.Element("studentID") != null && !string.IsNullOrWhiteSpace(e.Element("studentID").Value) && e.Element("contactID") != null && e.Element("contactTitle") != null && e.Element("contactSurname") != null && e.Element("contactRelationship") != null)
                .Select(e => new Contact() {
                    title = (string)e.Element("contactTitle"),
                    forename = (string)e.Element("contactForename"),
                    surname = (string)e.Element("contactSurname"),
                    email = (string)e.Element("contactHomeEmail") ?? (string)e.Element("contactEmail") ?? "",
                    priority = !string.IsNullOrWhiteSpace((string)e.Element("contactPriority")) ? Convert.ToInt32(e.Element("contactPriority").Value) : (int?)null,
                    relationship = (string)e.Element("contactRelationship"),
                    externalID = e.Element("contactID").Value,
                    studentExternalID = e.Element("studentID").Value,
                    parentalResponsibility = !string.IsNullOrWhiteSpace((string)e.Element("parentalResponsibility")) && e.Element("parentalResponsibility").Value.ToUpper().StartsWith("T"),
                    selected = (string)e.Element("contactPriority") == "1",
                    courtOrder = (string.IsNullOrWhiteSpace((string)e.Element("contactCourtOrder")) ? "F" : e.Element("contactCourtOrder").Value).StartsWith("T"),
                    simsPersonExternalId = e.Element("contactExternalID")?.Value
                });
            // Appends to the main contacts with no duplicate check.
            _contacts.AddRange(preAdmissionContacts);
            return true;
        }

        /// <summary>
        /// Replaces teachers with every record that has an ID, title, forename and surname. Room
        /// and email default to empty, and email prefers the work element. Returns false on a
        /// failed fetch or parse, or when no record qualifies.
        /// </summary>
        public static bool loadTeachers(DateTime effectiveDate) {
            try {
                if (Main.importDataFromFile) {
                    teachersXML = System.IO.File.ReadAllText(@"C:\teachers.txt");
                } else {
                    teachersXML = SIMSReportHelper.runSIMSReport("Parents Evening System Staff - ID", effectiveDate);
                    if (debugMode) {
                        Main.logEntry(teachersXML);
                    }
                }
            }
            catch (Exception) {
                // A failed fetch keeps the previous teacher list.
                return false;
            }
            XElement doc = null;
            try {
                doc = XElement.Parse(teachersXML);
            }
            catch (System.Xml.XmlException e) {
                Main.logEntry(e.Message);
                return false;
            }
            // The list is replaced before reading, so an empty result still clears the previous
            // teachers.
            teachers = new List<Teacher>();
            foreach (var c in doc.Descendants("Record")
                .Where(e => e.Element("teacherID") != null && e.Element("teacherTitle") != null && e.Element("teacherForename") != null && e.Element("teacherSurname") != null)
                .Select(e => new Teacher() {
                    title = (string)e.Element("teacherTitle"),
                    forename = names == "Preferred" ? (string)e.Element("teacherForename") : (string)e.Element("teacherLegalForename"),
                    surname = names == "Preferred" ? (string)e.Element("teacherSurname") : (string)e.Element("teacherLegalSurname"),
                    room = (string)e.Element("teacherRoom") ?? "",
                    email = (string)e.Element("teacherWorkEmail") ?? (string)e.Element("teacherEmail") ?? "",
                    externalID = (string)e.Element("teacherID"),
                    selected = true
                }))
                teachers.Add(c);

            if (teachers == null || teachers.Count == 0)
                return false;

            return true;
        }

        /// <summary>
        /// Replaces classesAllStaff with one Class row per student and teacher pair from the
        /// classes report; loadGroups later appends to this list.
        /// </summary>
        public static bool loadClasses(DateTime effectiveDate) {
            try {
                if (Main.importDataFromFile) {
                    classesXML = System.IO.File.ReadAllText(@"C:\classes.txt");
                } else {
                    // In debug mode the report text is written to the log.
                    classesXML = SIMSReportHelper.runSIMSReport("Parents Evening System Classes - ID", effectiveDate);
                    if (debugMode) {
                        Main.logEntry(classesXML);
                    }
                }
            }
            catch (Exception) {
                // A failed fetch keeps the previous class list.
                return false;
            }

            XElement doc = null;
            try {
                doc = XElement.Parse(classesXML);
            }
            catch (System.Xml.XmlException e) {
                Main.logEntry(e.Message);
                return false;
            }

            // Rows need class, teacher, student, subject and name elements. When teacherEndDate is
            // present, the teacher link must cover the effective date, compared by day: a link
            // ending the day before is dropped, and one ending on that day is kept. mainTeacher is
            // true when its element is T in either case.
            var loadedClasses = (doc.Descendants("Record")
                .Where(e => e.Element("classID") != null && e.Element("teacherID") != null && e.Element("studentID") != null && e.Element("classSubject") != null && e.Element("className") != null && (e.Element("teacherEndDate") == null || ((DateTime)e.Element("teacherStartDate")).Date <= effectiveDate.Date && ((DateTime)e.Element("teacherEndDate")).Date >= effectiveDate.Date))
                .Select(e => new Class() {
                    studentExternalID = e.Element("studentID").Value,
                    subject = e.Element("classSubject").Value,
                    teacherExternalID = e.Element("teacherID").Value,
                    externalID = int.Parse(e.Element("classID").Value),
                    className = e.Element("className").Value,
                    groupType = GroupType.Class,
                    mainTeacher = e.Element("mainTeacher").Value.ToUpper() == "T",
                    selected = true
                }));
            // Replaces the list from any earlier load.
            classesAllStaff = new List<Class>();
            classesAllStaff.AddRange(loadedClasses);
            // Collapses rows that ClassComparer treats as equal; this happens before loadGroups
            // appends its rows.
            classesAllStaff = classesAllStaff.Distinct(new ClassComparer()).ToList(); // ensure only distinct values

            // Returns false when the report produced no usable rows.
            if (classesAllStaff == null || classesAllStaff.Count == 0)
                return false;

            return true;
        }

        /// <summary>
        /// Reads the groups report into three places. Registration, year and house groups are
        /// appended to classesAllStaff. Assessment groups and supervised user defined groups go to
        /// userdefinedGroups. Curriculum groups and unsupervised user defined groups go to groups.
        /// It then walks the active user defined groups through the SIMS processes.
        /// </summary>
        public static bool loadGroups(DateTime effectiveDate) {
            // Maps SIMS group type text to GroupType, with both user kinds mapping to Custom. Each
            // lookup below uses a type its query has already filtered to, so every key it asks for
            // is present.
            var simsToCALROLIAGroupType = new Dictionary<string, GroupType>();
            simsToCALROLIAGroupType.Add("Registration Group", GroupType.Registration);
            simsToCALROLIAGroupType.Add("Year Group", GroupType.Year);
            simsToCALROLIAGroupType.Add("House", GroupType.House);
            simsToCALROLIAGroupType.Add("Curriculum Group", GroupType.Band);
            simsToCALROLIAGroupType.Add("User", GroupType.Custom);
            simsToCALROLIAGroupType.Add("Assessment User Defined", GroupType.Custom);

            string groupsXML = "";
            try {
                if (Main.importDataFromFile) {
                    groupsXML = System.IO.File.ReadAllText(@"C:\groups.txt");
                } else {
                    groupsXML = SIMSReportHelper.runSIMSReport("Parents Evening System Groups - ID", effectiveDate);
                    if (debugMode) {
                        Main.logEntry(groupsXML);
                    }
                }

            }
            catch (Exception) {
                // A fetch failure returns false before any group list is touched.
                return false;
            }
            XElement doc = null;
            try {
                doc = XElement.Parse(groupsXML);
            }
            catch (System.Xml.XmlException e) {
                Main.logEntry(e.Message);
                return false;
            }

            // The subject gets a Class prefix unless the name already starts with Class, so "7A"
            // becomes "Class 7A" and "Class 7A" stays as it is. A tutor is main when teacherRole
            // is Registration Tutor in any case.
            var registrationGroups = (doc.Descendants("Record")
                .Where(e => e.Element("groupID") != null && e.Element("teacherID") != null && e.Element("studentID") != null && e.Element("groupName") != null && (string)e.Element("groupType") == "Registration Group")
                .Select(e => new Class() {
                    studentExternalID = e.Element("studentID").Value,
                    subject = e.Element("groupName").Value.StartsWith("Class") ? e.Element("groupName").Value : "Class " + e.Element("groupName").Value,
                    teacherExternalID = e.Element("teacherID").Value,
                    externalID = int.Parse(e.Element("groupID").Value),
                    className = e.Element("groupName").Value,
                    groupType = simsToCALROLIAGroupType[(string)e.Element("groupType")],
                    mainTeacher = e.Element("teacherRole").Value.ToUpper() == "REGISTRATION TUTOR",
                    selected = true
                }));
            // Appends to the list loadClasses built, which is null if loadClasses has not run.
            classesAllStaff.AddRange(registrationGroups);

            // Year and house groups use the group name as subject; anyone whose role starts with
            // Head, in any case, is main.
            var yearAndHouseGroups = (doc.Descendants("Record")
                .Where(e => e.Element("groupID") != null && e.Element("teacherID") != null && e.Element("studentID") != null && e.Element("groupName") != null && ((string)e.Element("groupType") == "Year Group" || (string)e.Element("groupType") == "House"))
                .Select(e => new Class() {
                    studentExternalID = e.Element("studentID").Value,
                    subject = e.Element("groupName").Value,
                    teacherExternalID = e.Element("teacherID").Value,
                    externalID = int.Parse(e.Element("groupID").Value),
                    className = e.Element("groupName").Value,
                    groupType = simsToCALROLIAGroupType[(string)e.Element("groupType")],
                    mainTeacher = e.Element("teacherRole").Value.ToUpper().StartsWith("HEAD"),
                    selected = true
                }));
            classesAllStaff.AddRange(yearAndHouseGroups);


            // Assessment user defined groups; the main teacher is anyone whose role starts with
            // Main.
            var assessmentGroups = (doc.Descendants("Record")
                .Where(e => e.Element("groupID") != null && e.Element("teacherID") != null && e.Element("studentID") != null && e.Element("groupName") != null && (string)e.Element("groupType") == "Assessment User Defined")
                .Select(e => new Class() {
                    studentExternalID = e.Element("studentID").Value,
                    subject = e.Element("groupName").Value,
                    teacherExternalID = e.Element("teacherID").Value,
                    externalID = int.Parse(e.Element("groupID").Value),
                    className = e.Element("groupName").Value,
                    groupType = simsToCALROLIAGroupType[(string)e.Element("groupType")],
                    mainTeacher = e.Element("teacherRole").Value.ToUpper().StartsWith("MAIN"),
                    selected = true
                }));

            // Recreated on each call, unlike classesAllStaff, so repeated loads do not pile up
            // these rows.
            userdefinedGroups = new List<Class>();
            foreach (var item in assessmentGroups) {
                userdefinedGroups.Add(item);
            }
            // Curriculum groups need no teacher. When APIHandler.APIsysname equals one particular
            // system name, every name is kept. Otherwise only names of at most five characters
            // that contain a letter and no slash pass. So "10X1" is kept, while "10/Ma", "123" and
            // "Science" are not.
            var curriculumGroups = (doc.Descendants("Record")
                .Where(e => e.Element("groupID") != null && e.Element("studentID") != null && e.Element("groupName") != null && (string)e.Element("groupType") == "Curriculum Group" &&
                          (
                             APIHandler.APIsysname == "talsavel" ||
                              (
                                 ((string)e.Element("groupName")).Length <= 5 &&
                                 ((string)e.Element("groupName")).Any(x => char.IsLetter(x)) &&
                                 !((string)e.Element("groupName")).Contains("/")
                              )
                           )
                      )
                .Select(e => new Group() {
                    studentExternalID = e.Element("studentID").Value,
                    externalID = int.Parse(e.Element("groupID").Value),
                    name = e.Element("groupName").Value,
                    groupType = simsToCALROLIAGroupType[(string)e.Element("groupType")]
                }));

            // Recreated on each call, then extended below by user defined groups that have no
            // current supervisor.
            groups = new List<Group>();
            groups.AddRange(curriculumGroups);

            // One MaintainUserDefinedGroup object is reused, loading each listed group in turn.
            BrowseUserDefinedGroups browseUDG = new BrowseUserDefinedGroups();  
            var maintainUDG = new MaintainUserDefinedGroup();                             
            browseUDG.Browse("", "", "");
            foreach (Entities.UserDefinedGroupSummary grp in browseUDG.UserDefinedGroupSummaries) {
                // Debug text is collected per group and logged once when that group's pass ends.
                var dbg = "";

                if (debugMode) {
                    dbg += Environment.NewLine + $"Found UDG '{grp.GroupDescription}', Active State '{grp.ActiveState}'";
                }

                // Only groups in active state A are loaded; other groups add nothing.
                if (grp.ActiveState == "A") {
                    try {
                        maintainUDG.Load(grp.GroupID);
                    } catch (Exception ex) {
                        Main.logEntry($"Unable to load User Defined Group with ID {grp.GroupID}. Exception: {ex.Message}");
                        // A group that fails to load is logged and skipped, and its collected
                        // debug text is not logged.
                        continue;
                    }
                    try {
                        if (debugMode) {
                            dbg += Environment.NewLine + $"UDG '{grp.GroupDescription}', Main Supervisor? {(maintainUDG.GroupSupervisorCollection.MainSupervisor == null ? "No" : "Yes")}";
                        }

                       
                        // Counts the supervisors current on the effective date. A count of zero
                        // sends the group's students to groups instead of userdefinedGroups.
                        var countForMainSupervisor = 0;
                        // A supervisor is current when it started by the effective date and either
                        // ends on or after it or has EndDate equal to DateTime.MinValue, which
                        // counts as no end.
                        foreach (Entities.GroupSupervisor supervisor in maintainUDG.GroupSupervisorCollection) {
                            //Their link to teh group must be current
                            if (supervisor.StartDate <= effectiveDate && (supervisor.EndDate >= effectiveDate || supervisor.EndDate == DateTime.MinValue)) {


                                // Incremented before the student loop, so the student debug lines
                                // are written only for the first current supervisor.
                                countForMainSupervisor++;
                                    // Every current student is paired with every current
                                    // supervisor, so two supervisors and three students give six
                                    // rows. The rows of the MainSupervisor are marked mainTeacher.
                                    foreach (Entities.StudentMembership student in maintainUDG.StudentMembershipCollection) {
                                        if (debugMode && countForMainSupervisor == 1) {
                                            dbg += Environment.NewLine + $"UDG '{grp.GroupDescription}', Found Student: {student.Member.ChosenFullName}, ID {student.Member.ID}. Start {student.StartDate}, End {student.EndDate}";
                                        }
                                        //Their link to the user defined Group must be current
                                        if (student.StartDate <= effectiveDate && (student.EndDate >= effectiveDate || student.EndDate == DateTime.MinValue)) {
                                            // externalID is the group ID, so all rows of one group
                                            // share it and differ only by student and supervisor.
                                            userdefinedGroups.Add(new Class() {
                                                studentExternalID = student.Member.ID.ToString(),
                                                subject = grp.GroupDescription,
                                                teacherExternalID = supervisor.ID.ToString(), //NOTE this is the ID of the Group Supervisor (supervisor) and NOT the staff memeber that is described in the supervisors details
                                                externalID = grp.GroupID,
                                                className = grp.GroupDescription,
                                                groupType = simsToCALROLIAGroupType["User"],
                                                mainTeacher = maintainUDG.GroupSupervisorCollection.MainSupervisor != null && maintainUDG.GroupSupervisorCollection.MainSupervisor.ID == supervisor.ID,
                                                selected = true
                                            });
                                        }
                                    }
                            }
                        }

                        if (debugMode) {
                            dbg += Environment.NewLine + $"UDG '{grp.GroupDescription}', number of current supervisors: {countForMainSupervisor}";
                        }

                        //If no-one in the group is a current supervisor then we always add the students to groups
                        if (countForMainSupervisor == 0) {
                            // Applies the same current-date check to students; each one becomes a
                            // Group entry named after the group description.
                            foreach (Entities.StudentMembership student in maintainUDG.StudentMembershipCollection) {
                                if (debugMode) {
                                    dbg += Environment.NewLine + $"UDG '{grp.GroupDescription}', Found Student: {student.Member.ChosenFullName}, ID {student.Member.ID}. Start {student.StartDate}, End {student.EndDate}";
                                }
                                //Their link to the user defined Group must be current
                                if (student.StartDate <= effectiveDate && (student.EndDate >= effectiveDate || student.EndDate == DateTime.MinValue)) {
                                    groups.Add(new Group() {
                                        studentExternalID = student.Member.ID.ToString(),
                                        externalID = grp.GroupID,
                                        name = grp.GroupDescription,
                                        groupType = simsToCALROLIAGroupType["User"]
                                    });
                                }
                            }

                        }
                    }
                    catch (Exception ex) {
                        // An error while reading supervisors or students skips the rest of this
                        // group, but rows already added for it are kept.
                        Main.logEntry($"Unable to add User Defined Group entry for ID {grp.GroupID}. Exception: {ex.Message}");
                        continue;
                    }
                }
                // Logs only in debug mode, and only when text was collected.
                if (debugMode && !String.IsNullOrEmpty( dbg)) {
                    Main.logEntry(dbg);
                }
            }
            // Removes rows that ClassComparer treats as equal. The method returns true even when
            // the group lists end up empty.
            userdefinedGroups = userdefinedGroups.Distinct(new ClassComparer()).ToList();
            return true;
        }
    }
}
