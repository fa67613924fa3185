// Stand-in for the SIMS .net classes that browse and load user-defined groups; they read
// StandInSchool/userDefinedGroups.xml (dates as yyyy-MM-dd, a missing end date is DateTime.MinValue).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using SIMS.Entities;

namespace SIMS.Entities {
    public class UserDefinedGroupSummary {
        public int GroupID { get; set; }
        public string GroupDescription { get; set; }
        public string ActiveState { get; set; }
    }

    public class GroupSupervisor {
        public int ID { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
    }

    public class Person {
        public int ID { get; set; }
        public string ChosenFullName { get; set; }
    }

    public class StudentMembership {
        public Person Member { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
    }

    public class GroupSupervisorCollection : List<GroupSupervisor> {
        public GroupSupervisor MainSupervisor { get; set; }
    }

    public class StudentMembershipCollection : List<StudentMembership> {
    }
}

namespace SIMS.Processes {
    public class BrowseUserDefinedGroups {
        public List<UserDefinedGroupSummary> UserDefinedGroupSummaries { get; private set; }

        internal static IEnumerable<XElement> groups() {
            return XElement.Load(Path.Combine(CommandReporter.dataFolder, "userDefinedGroups.xml")).Elements("Group");
        }

        internal static DateTime date(XElement e, string name) {
            string value = (string)e.Attribute(name);
            return string.IsNullOrEmpty(value) ? DateTime.MinValue : DateTime.Parse(value);
        }

        /// <summary>Empty arguments match every group; otherwise the description must contain the first.</summary>
        public void Browse(string description, string type, string category) {
            UserDefinedGroupSummaries = groups()
                .Where(g => ((string)g.Attribute("description")).Contains(description))
                .Select(g => new UserDefinedGroupSummary() {
                    GroupID = (int)g.Attribute("id"),
                    GroupDescription = (string)g.Attribute("description"),
                    ActiveState = (string)g.Attribute("active")
                }).ToList();
        }
    }

    public class MaintainUserDefinedGroup {
        public GroupSupervisorCollection GroupSupervisorCollection { get; private set; }
        public StudentMembershipCollection StudentMembershipCollection { get; private set; }

        public void Load(int groupID) {
            XElement group = BrowseUserDefinedGroups.groups().FirstOrDefault(g => (int)g.Attribute("id") == groupID);
            if (group == null) throw new ArgumentException("No user-defined group with ID " + groupID);
            GroupSupervisorCollection = new GroupSupervisorCollection();
            foreach (XElement s in group.Elements("Supervisor")) {
                var supervisor = new GroupSupervisor() { ID = (int)s.Attribute("id"), StartDate = BrowseUserDefinedGroups.date(s, "start"), EndDate = BrowseUserDefinedGroups.date(s, "end") };
                GroupSupervisorCollection.Add(supervisor);
                if ((bool?)s.Attribute("main") == true) GroupSupervisorCollection.MainSupervisor = supervisor;
            }
            StudentMembershipCollection = new StudentMembershipCollection();
            StudentMembershipCollection.AddRange(group.Elements("Student").Select(s => new StudentMembership() {
                Member = new Person() { ID = (int)s.Attribute("id"), ChosenFullName = (string)s.Attribute("name") },
                StartDate = BrowseUserDefinedGroups.date(s, "start"),
                EndDate = BrowseUserDefinedGroups.date(s, "end")
            }));
        }
    }
}
