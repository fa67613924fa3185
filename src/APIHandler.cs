/*
 * Wraps a WCF service client behind static members. getClient closes or aborts any previous
 * channel and opens a fresh one authenticated with APIsysname and APIkey, and most calls here
 * begin by calling it. Fetched or successfully sent lists are cached in the static students,
 * teachers, classes and contacts properties, and the sent flags record whether the latest upload
 * of each kind succeeded. Each send method tries once; on any exception it aborts, retries on a
 * new client, and reports a final failure to the server if it can. Equality comparers identify
 * records by external IDs, and ContactGroup builds a per-priority summary of contacts that keeps
 * earlier selections.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Channels;
using GalneTor.PESmisAPI;

namespace GalneTor
{
    /// <summary>
    /// All members are static, so the whole program shares one connection slot and one set of
    /// cached lists.
    /// </summary>
    class APIHandler
    {
        /// <summary>
        /// Read by getClient each time a connection is made and used as the user name; while it is
        /// null, no client is opened and every call that needs one fails or returns its default.
        /// </summary>
        public static string APIsysname
        {
            get;
            set;
        }

        /// <summary>
        /// Sent as the password of each new connection.
        /// </summary>
        public static string APIkey
        {
            get;
            set;
        }

        /// <summary>
        /// Holds the last successfully opened client; getClient closes or aborts it and sets it to
        /// null before trying to open the next one.
        /// </summary>
        static PESmisClient client = null;
        /// <summary>
        /// Filled by getStudents and getCurrentAppointments with entries whose externalID is not
        /// blank, or replaced by a copy of a list that sendStudents uploaded successfully.
        /// </summary>
        public static List<Student> students
        {
            get;
            set;
        }
        public static List<Teacher> teachers
        {
            get;
            set;
        }
        public static List<Class> classes
        {
            get;
            set;
        }
        public static List<Contact> contacts
        {
            get;
            set;
        }
        /// <summary>
        /// setClientVersion sets this to false first and to true only when the server accepts the
        /// version call.
        /// </summary>
        public static bool correctAPIKey
        {
            get;
            set;
        }
        /// <summary>
        /// The send flags are written at the end of the matching send method with that attempt's
        /// outcome; resetSentData clears the students, teachers, classes and contacts flags.
        /// </summary>
        public static bool sentStudents
        {
            get;
            set;
        }
        public static bool sentTeachers
        {
            get;
            set;
        }
        public static bool sentClasses
        {
            get;
            set;
        }
        public static bool sentContacts
        {
            get;
            set;
        }
        public static bool sentGroups
        {
            get;
            set;
        }

        public static bool internetVerified
        {
            get;
            set;
        }

        /// <summary>
        /// Checks only for null, not for content: getStudents and getTeachers assign an empty list
        /// before fetching, so after both have run this returns true whether or not the fetches
        /// succeeded.
        /// </summary>
        public static bool isDataLoaded()
        {
            if (students != null && teachers != null)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public static void resetSentData()
        {
            sentStudents = false;
            sentTeachers = false;
            sentClasses = false;
            sentContacts = false;
        }

        //Validate certificate
        private static bool ValidateRemoteCertificate(object sender, System.Security.Cryptography.X509Certificates.X509Certificate cert, System.Security.Cryptography.X509Certificates.X509Chain chain, System.Net.Security.SslPolicyErrors policyErrors)
        {
            // Accepts a server certificate only when there are no SSL policy errors and its
            // subject contains one of the two host names; otherwise it logs the policy errors and
            // returns false, which makes the TLS handshake fail.
            if (policyErrors == System.Net.Security.SslPolicyErrors.None &&
                  ( 
                    (cert.Subject.Contains("service-a.example")) ||
                    (cert.Subject.Contains("service-b.example"))
                  ))
            {
                return true;
            }
            else
            {
                Main.logEntry("Error with security certificates:\nSslPolicyErrors: " + policyErrors);
                return false;
            }
        }

        //Create PESmis Client Wrapper
        private static PESmisClient getClient()
        {
            // ServicePointManager applies this callback process-wide to HTTPS connections it
            // manages, not just to this client.
            System.Net.ServicePointManager.ServerCertificateValidationCallback +=
             new System.Net.Security.RemoteCertificateValidationCallback(ValidateRemoteCertificate);
        //Close current connection
        if(client != null)
            {
                // An opened channel is closed gracefully, but a faulted WCF channel has to be
                // aborted because Close on it throws; cleanup exceptions are swallowed so they
                // never block the new connection, and channels in any other state are simply
                // dropped.
                if(client.State == CommunicationState.Opened)
                {
                    try
                    {
                        client.Close();
                    }
                    catch { }
                }
                else if (client.State == CommunicationState.Faulted)
                {
                    try
                    {
                        client.Abort();
                    }
                    catch { }
                }
                // Cleared before reconnecting, so if opening fails the method returns null instead
                // of the old, now closed client.
                client = null;
            }

            //Open a new connection
            if (APIsysname != null)
            {
                PESmisClient newClient = new PESmisClient();
                newClient.ClientCredentials.UserName.UserName = APIsysname;
                newClient.ClientCredentials.UserName.Password = APIkey;
                try
                {
                    // Open performs the authentication, so a rejected system name or key throws
                    // here and the field stays null.
                    newClient.Open();

                    //If positive save the connection we have opened
                    client = newClient;
                }
                catch (Exception ex)
                {
                   // The inner exception's message is preferred; the known credential-rejection
                   // text is logged in a short form, and any other message is logged with an error
                   // prefix.
                   if( (ex.InnerException != null ? ex.InnerException.Message : ex.Message) != "Incorrect System Name or API Key")
                    {
                        Main.logEntry("Error opening client: " + (ex.InnerException != null ? ex.InnerException.Message : ex.Message));
                    }
                   else
                    {
                        Main.logEntry("Incorrect System Name or API Key");
                    }
                }
            }
            // Null when APIsysname is null or Open failed, so callers must check for null or catch
            // the resulting exception.
            return client;
        }

        //Send a debug message to API server
        public static void sendMessage(string s)
        {
            // Messages that begin with the texts getClient logs on a failed connection are dropped
            // before any connection attempt.
            if (s.StartsWith("Error opening client") || s.StartsWith("Incorrect System Name or API Key"))// abort gracefully
            {
                return;
            }
            // Each message opens a new connection via getClient.
            PESmisClient localClient = getClient();
            if(localClient != null)
            {
                try
                {
                    localClient.sendMessage(s);
                }
                catch (Exception)
                {
                    // One retry on a fresh connection; a second failure is only logged and never
                    // thrown to the caller.
                    localClient = getClient();
                    if (localClient != null)
                    {
                        try
                        {
                            localClient.sendMessage(s);
                        }
                        catch (Exception e)
                        {
                            Main.logEntry("Error sending message to API: " + e.Message);
                        }
                    }
                }
            }
        }

        //Set client version and check if we are connected
        public static bool setClientVersion(string v)
        {
            // Reset first so that any failure path leaves the flag false.
            correctAPIKey = false;
            PESmisClient localClient = getClient();
            if(localClient != null)
            {
                try
                {
                    localClient.setClientVersion(v);
                    correctAPIKey = true;
                    return true;
                }
                catch (Exception ex)
                {
                    Main.logEntry(ex.InnerException != null?ex.InnerException.Message:ex.Message);
                    Main.logEntry("Error setting client version: "+ (ex.InnerException != null ? ex.InnerException.Message : ex.Message) + "\n" + ex.StackTrace);
                    // The failed client is aborted, then the error is reported best-effort on a
                    // new connection; any exception there, including a null client, is swallowed.
                    localClient.Abort();

                    try
                    {
                        localClient = getClient();
                        localClient.sendMessage("Error setting client version. Exception: " + ex.Message + "\n" + ex.StackTrace);
                    }
                    catch { }
                }
            }
            // Reached when no client could be opened or the version call threw.
            return false;
        }


        //Gets debug mode from server
        public static bool getDebugMode()
        {
            PESmisClient localClient = getClient();
            if(localClient != null)
            {
                try
                {
                    // Returns the server's value; a missing connection or a failed call gives
                    // false.
                    return localClient.getDebugMode();
                }
                catch(Exception e)
                {
                    Main.logEntry("Error getting debug mode information: " + (e.InnerException != null ? e.InnerException.Message : e.Message));
                }
            }
            return false;
        }

        //Gets students from server
        public static bool getStudents()
        {
            PESmisClient localClient = getClient();
            // Assigned before the fetch, so after a failure students is an empty list rather than
            // null and the earlier cache is gone.
            students = new List<Student>();
            try
            {
                // Entries whose externalID is null, empty or whitespace are dropped, since the
                // comparers below identify records by externalID.
                students = localClient.GetStudents().Where(s => !string.IsNullOrWhiteSpace(s.externalID)).ToList();
                return true;
            }
            catch (Exception e)
            {
                Main.logEntry((e.InnerException != null ? e.InnerException.Message : e.Message));
            }
            return false;
        }

        //Gets current appointments
        public static List<Appointment> getCurrentAppointments(List<string> studentExternalIDs,  List<string> contactExternalIDs,List<string> teacherExternalIDs)
        {
            // There is no null check here; if no client opened, the call throws a
            // NullReferenceException, which is caught so the method returns an empty list.
            PESmisClient localClient = getClient();
            try
            {
                // Also refreshes the cached students list as a side effect, using the same
                // externalID filter as getStudents.
                students = localClient.GetStudents().Where(s => !string.IsNullOrWhiteSpace(s.externalID)).ToList();
                // The window runs from midnight today to the same date ten years on; called on the
                // 3rd of a month, it covers that day through the 3rd of the same month ten years
                // later.
                return localClient.GetAppointments(studentExternalIDs, teacherExternalIDs,contactExternalIDs, DateTime.Today.Date, DateTime.Today.AddYears(10));
            }
            catch (Exception e)
            {
                Main.logEntry((e.InnerException != null ? e.InnerException.Message : e.Message));
            }
            return new List<Appointment>();
        }

        //Send a list of students to API
        public static bool sendStudents(List<Student> students)
        {
            // The pattern here is shared by all send methods: one attempt, a retry on a fresh
            // connection after any exception, then an error report to the server, with the sent
            // flag set to the outcome.
            bool success = false;
            PESmisClient localClient = getClient();
            try
            {
                Console.WriteLine("\nSending Students to API (" + students.Count + " entries)");
                string result = localClient.SetStudents(students, false);
                // Success is a case-insensitive match of the whole reply against "success"; any
                // other reply, e.g. "Error: x", is reported to the server and the cache is left
                // unchanged, with no retry.
                if(result.ToLower() == "success")
                {
                    // Copies the caller's list so later changes to that list do not alter the
                    // cache.
                    APIHandler.students = new List<Student>(students);
                    success = true;
                }
                else
                {
                    localClient.sendMessage("Error sending students - result was '" + result + "'");
                }
            }
            catch(Exception)
            {
                // Any exception, including the NullReferenceException from a null client, leads
                // here; the null-conditional call skips Abort when there is no client.
                localClient?.Abort();
                try
                {
                    localClient = getClient();
                    Console.WriteLine("\nSending Students to API (" + students.Count + " entries)");
                    string result = localClient.SetStudents(students, false);
                    if (result.ToLower() == "success")
                    {
                        APIHandler.students = new List<Student>(students);
                        success = true;
                    }
                    else
                    {
                        localClient.sendMessage("Error sending students - result was '" + result + "'");
                    }
                }
                catch(Exception ex)
                {
                    // Once the retry has also failed, the error is logged and the client aborted,
                    // and a third connection is tried only to report the exception and stack
                    // trace; failure there is ignored.
                    Main.logEntry((ex.InnerException != null?ex.InnerException.Message:ex.Message));
                    localClient?.Abort();
                    try
                    {
                        localClient = getClient();
                        localClient.sendMessage("Error sending students. Exception: " + ex.Message + "\n" + ex.StackTrace);
                    }
                    catch { }
                }
            }
            // Reflects only this attempt, so a failed resend clears a flag set by an earlier
            // success.
            sentStudents = success;
            return success;
        }

        //Sends contacts
        public static bool sendContacts(List<Contact> contacts)
        {
            // Same try, retry and report flow as sendStudents, applied to contacts; on success the
            // cache holds a copy and sentContacts records the outcome.
            bool success = false;
            PESmisClient localClient = getClient();
            try
            {
                Console.WriteLine("\nSending Contacts to API (" + contacts.Count + " entries)");
                string result = localClient.SetContacts(contacts, false);
                if(result.ToLower() == "success")
                {
                    APIHandler.contacts = new List<Contact>(contacts);
                    success = true;
                }
                else
                {
                    localClient.sendMessage("Error sending contacts - result was '" + result + "'");
                }
            }
            catch (Exception)
            {
                localClient?.Abort();
                try
                {
                    localClient = getClient();
                    Console.WriteLine("\nSending Contacts to API (" + contacts.Count + " entries)");
                    string result = localClient.SetContacts(contacts, false);
                    if (result.ToLower() == "success")
                    {
                        APIHandler.contacts = new List<Contact>(contacts);
                        success = true;
                    }
                    else
                    {
                        localClient.sendMessage("Error sending contacts - result was '" + result + "'");
                    }
                }
                catch (Exception ex)
                {
                    Main.logEntry((ex.InnerException != null ? ex.InnerException.Message : ex.Message));
                    localClient?.Abort();
                    try
                    {
                        localClient = getClient();
                        localClient.sendMessage("Error sending contacts. Exception: " + ex.Message + "\n" + ex.StackTrace);
                    }
                    catch { }
                }
            }
            sentContacts = success;
            return success;
        }

        //Gets contacts
        public static bool getContacts()
        {
            PESmisClient localClient = getClient();
            // As in getStudents, the cache is emptied before fetching and blank-ID contacts are
            // filtered out.
            contacts = new List<Contact>();
            try
            {
                contacts = localClient.GetContacts().Where(t => !string.IsNullOrWhiteSpace(t.externalID)).ToList();
                return true;
            }
            catch (Exception e)
            {
                Main.logEntry((e.InnerException != null ? e.InnerException.Message : e.Message));
            }
            return false;
        }

        //Gets teachers from server
        public static bool getTeachers()
        {
            PESmisClient localClient = getClient();
            // As in getStudents, the cache is emptied before fetching and blank-ID teachers are
            // filtered out.
            teachers = new List<Teacher>();
            try
            {
                teachers = localClient.GetTeachers().Where(t => !string.IsNullOrWhiteSpace(t.externalID)).ToList();
                return true;
            }
            catch (Exception e)
            {
                Main.logEntry((e.InnerException != null ? e.InnerException.Message : e.Message));
            }
            return false;
        }

        public static bool getClasses()
        {

            PESmisClient localClient = getClient();
            classes = new List<Class>();
            try
            {
                // Unlike the other fetches, no externalID filter is applied; the server's list is
                // stored as returned.
                classes = localClient.GetClasses();
                return true;
            }
            catch (Exception e)
            {
                Main.logEntry((e.InnerException != null ? e.InnerException.Message : e.Message));
            }
            return false;

        }

        public static int getClassCount()
        {
            // Returns 0 on failure, which callers cannot tell apart from a real count of zero.
            int classCount = 0;
            PESmisClient localClient = getClient();
            try
            {
                classCount = localClient.GetClassCount();
            }
            catch (Exception e)
            {
                Main.logEntry((e.InnerException != null ? e.InnerException.Message : e.Message));
            }
            return classCount;
        }

        public static bool getParentImportNotAdvised()
        {

            // Defaults to false when no connection opens or the call throws.
            bool not_advised = false;
            PESmisClient localClient = getClient();
            try
            {
                not_advised = localClient.ParentImportNotAdvised();
            }
            catch (Exception e)
            {
                Main.logEntry((e.InnerException != null ? e.InnerException.Message : e.Message));
            }
            return not_advised;
        }

        //Sends a list of teachers
        public static bool sendTeachers(List<Teacher> teachers)
        {
            // Same try, retry and report flow as sendStudents; a successful upload replaces the
            // teachers cache with a copy.
            bool success = false;
            PESmisClient localClient = getClient();
            try
            {
                Console.WriteLine("\nSending Teachers to API (" + teachers.Count + " entries)");
                string result = localClient.SetTeachers(teachers, false);
                if(result.ToLower() == "success")
                {
                    APIHandler.teachers = new List<Teacher>(teachers);
                    success = true;
                }
                else
                {
                    localClient.sendMessage("Error sending teachers - result was '" + result + "'");
                }
            }
            catch (Exception)
            {
                localClient?.Abort();
                try
                {
                    localClient = getClient();
                    Console.WriteLine("\nSending Teachers to API (" + teachers.Count + " entries)");
                    string result = localClient.SetTeachers(teachers, false);
                    if (result.ToLower() == "success")
                    {
                        APIHandler.teachers = new List<Teacher>(teachers);
                        success = true;
                    }
                    else
                    {
                        localClient.sendMessage("Error sending teachers - result was '" + result + "'");
                    }
                }
                catch (Exception ex)
                {
                    Main.logEntry((ex.InnerException != null ? ex.InnerException.Message : ex.Message));
                    localClient?.Abort();
                    try
                    {
                        localClient = getClient();
                        localClient.sendMessage("Error sending teachers. Exception: " + ex.Message + "\n" + ex.StackTrace);
                    }
                    catch { }
                }
            }
            sentTeachers = success;
            return success;
        }

        //Sends a list of classes
        public static bool sendClasses(List<Class> classes)
        {
            bool success = false;
            PESmisClient localClient = getClient();
            try
            {
                Console.WriteLine("\nSending Classes to API (" + classes.Count + " entries)");
                // SetClasses takes only the list, with no second flag argument as in the other
                // uploads.
                string result = localClient.SetClasses(classes);
                if(result.ToLower() == "success")
                {
                    APIHandler.classes = new List<Class>(classes);
                    success = true;
                    // finished is called only after the server accepts the classes, on the same
                    // connection that sent them.
                    localClient.finished();
                }
                else
                {
                    localClient.sendMessage("Error sending classes - result was '" + result + "'");
                }
            }
            catch (Exception)
            {
                localClient?.Abort();
                try
                {
                    localClient = getClient();
                    Console.WriteLine("\nSending Classes to API (" + classes.Count + " entries)");
                    string result = localClient.SetClasses(classes);
                    if (result.ToLower() == "success")
                    {
                        APIHandler.classes = new List<Class>(classes);
                        success = true;
                        localClient.finished();
                    }
                    else
                    {
                        localClient.sendMessage("Error sending classes - result was '" + result + "'");
                    }
                }
                catch (Exception ex)
                {
                    Main.logEntry((ex.InnerException != null ? ex.InnerException.Message : ex.Message));
                    localClient?.Abort();
                    try
                    {
                        localClient = getClient();
                        localClient.sendMessage("Error sending classes. Exception: " + ex.Message + "\n" + ex.StackTrace);
                    }
                    catch { }
                }
            }
            sentClasses = success;
            return success;
        }

        //Sends a list of groups
        public static bool sendGroups(List<Group> groups)
        {
            // Same flow as sendClasses, including the call to finished after success, but no copy
            // of the groups is cached.
            bool success = false;
            PESmisClient localClient = getClient();
            try
            {
                Console.WriteLine("\nSending Groups to API (" + groups.Count + " entries)");
                string result = localClient.SetGroups(groups);
                if (result.ToLower() == "success")
                {
                    success = true;
                    localClient.finished();
                }
                else
                {
                    localClient.sendMessage("Error sending groups - result was '" + result + "'");
                }
            }
            catch (Exception)
            {
                localClient?.Abort();
                try
                {
                    localClient = getClient();
                    Console.WriteLine("\nSending Groups to API (" + groups.Count + " entries)");
                    string result = localClient.SetGroups(groups);
                    if (result.ToLower() == "success")
                    {
                        success = true;
                        localClient.finished();
                    }
                    else
                    {
                        localClient.sendMessage("Error sending groups - result was '" + result + "'");
                    }
                }
                catch (Exception ex)
                {
                    Main.logEntry((ex.InnerException != null ? ex.InnerException.Message : ex.Message));
                    localClient?.Abort();
                    try
                    {
                        localClient = getClient();
                        localClient.sendMessage("Error sending groups. Exception: " + ex.Message + "\n" + ex.StackTrace);
                    }
                    catch { }
                }
            }
            sentGroups = success;
            return success;
        }

    }

    /// <summary>
    /// Treats two students as equal when their externalID values match; the hash comes from
    /// externalID too, so Equals and GetHashCode agree, as LINQ Distinct or Except and HashSet
    /// require.
    /// </summary>
    public class StudentComparer : IEqualityComparer<Student>
    {  
        public int GetHashCode(Student co)
        {
            // A null student hashes to 0, so nulls collide only with each other and with records
            // whose ID hash happens to be 0.
            if (co == null)
            {
                return 0;
            }
            return co.externalID.GetHashCode();
        }

        public bool Equals(Student x1, Student x2)
        {
            // Reference-equal arguments, including two nulls, are equal; exactly one null is
            // unequal.
            if (Object.ReferenceEquals(x1, x2))
            {
                return true;
            }
            if (Object.ReferenceEquals(x1, null) || Object.ReferenceEquals(x2, null))
            {
                return false;
            }
            return x1.externalID == x2.externalID;
        }
    }

    /// <summary>
    /// Same externalID-based equality as StudentComparer, for contacts.
    /// </summary>
    public class ContactComparer : IEqualityComparer<Contact>
    {
        public int GetHashCode(Contact co)
        {
            if (co == null)
            {
                return 0;
            }
            return co.externalID.GetHashCode();
        }

        public bool Equals(Contact x1, Contact x2)
        {
            if (Object.ReferenceEquals(x1, x2))
            {
                return true;
            }
            if (Object.ReferenceEquals(x1, null) || Object.ReferenceEquals(x2, null))
            {
                return false;
            }
            return x1.externalID == x2.externalID;
        }
    }


    /// <summary>
    /// Same externalID-based equality as StudentComparer, for teachers.
    /// </summary>
    public class TeacherComparer : IEqualityComparer<Teacher>
    {
        public int GetHashCode(Teacher co)
        {
            if (co == null)
            {
                return 0;
            }
            return co.externalID.GetHashCode();
        }

        public bool Equals(Teacher x1, Teacher x2)
        {
            if (Object.ReferenceEquals(x1, x2))
            {
                return true;
            }
            if (Object.ReferenceEquals(x1, null) || Object.ReferenceEquals(x2, null))
            {
                return false;
            }
            return x1.externalID == x2.externalID;
        }
    }

    /// <summary>
    /// A class record's identity is the triple of student, teacher and class external IDs, so one
    /// class with many students gives distinct records.
    /// </summary>
    public class ClassComparer : IEqualityComparer<Class>
    {
        public int GetHashCode(Class co)
        {
            if (co == null)
            {
                return 0;
            }
            // The hash joins the three IDs with spaces, e.g. "S1 T1 C1", matching the three fields
            // Equals compares.
            return (co.studentExternalID.ToString() + " " + co.teacherExternalID.ToString() + " " + co.externalID.ToString()).GetHashCode();
        }

        public bool Equals(Class x1, Class x2)
        {
            if (Object.ReferenceEquals(x1, x2))
            {
                return true;
            }
            if (Object.ReferenceEquals(x1, null) || Object.ReferenceEquals(x2, null))
            {
                return false;
            }
            return x1.studentExternalID == x2.studentExternalID && x1.teacherExternalID == x2.teacherExternalID && x1.externalID == x2.externalID;
        }
    }

    /// <summary>
    /// One row of a summary of contacts by priority: the priority label, how many contacts carry
    /// it, and whether the row is selected.
    /// </summary>
    class ContactGroup
    {
        public string priority {get;set;}
        public int numContacts { get; set; }
        public bool selected { get; set; }
        private static List<ContactGroup> _contactGroupList;
        /// <summary>
        /// Rebuilt from SIMSData.contacts on every read, so counts follow the current contacts
        /// while selections carry over from the previous build.
        /// </summary>
        public static List<ContactGroup> contactGroupList
        {
            get
            {
                List<string> priorities = null;
                if (_contactGroupList != null)
                {
                    // Remembers which labels were selected in the last list built, including
                    // changes callers made to its objects.
                    priorities = (from c in _contactGroupList where c.selected select c.priority).ToList();
                }

                List<ContactGroup> contactGroupList = new List<ContactGroup>();
                // Groups contacts by priority and counts each group; priorities "A", "A" and ""
                // give rows A with 2 and (blank) with 1.
                foreach (var contactGroup in SIMSData.contacts.GroupBy(e => e.priority).Select(grouped => new
                {
                    priority = grouped.Key,
                    count = grouped.Count()
                }))
                {
                    contactGroupList.Add(new ContactGroup()
                    {
                        numContacts = contactGroup.count,
                        priority = (!string.IsNullOrWhiteSpace(contactGroup.priority.ToString()) ? contactGroup.priority.ToString() : "(blank)"),
                        selected = (priorities!=null?priorities.Contains((!string.IsNullOrWhiteSpace(contactGroup.priority.ToString()) ? contactGroup.priority.ToString() : "(blank)")):true)
                    });
                }
                // Stored so that the next read can carry over selections made on the objects
                // returned now.
                _contactGroupList = contactGroupList;
                return _contactGroupList;
            }
        }
    }
}
