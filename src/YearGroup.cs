using System.Collections.Generic;

namespace GalneTor {
    /// <summary>
    /// One row per year string with its number of students; SIMSData.loadStudents fills the four
    /// lists, one for each combination of the pre-admission and guest include flags.
    /// </summary>
    class YearGroup {
        public string year { get; set; }
        public int numStudents { get; set; }
        public bool selected { get; set; }

        public static List<YearGroup> yearGroupListOnRoll { get; set; }
        public static List<YearGroup> yearGroupListOnRollWithPreAdmissions { get; set; }
        public static List<YearGroup> yearGroupListOnRollWithGuest { get; set; }
        public static List<YearGroup> yearGroupListOnRollWithGuestAndPreAdmissions { get; set; }

        public static List<YearGroup> yearGroupList {
            get {
                if (SIMSData.includePreAdmissions && SIMSData.includeGuestStudents) return yearGroupListOnRollWithGuestAndPreAdmissions;
                if (SIMSData.includePreAdmissions) return yearGroupListOnRollWithPreAdmissions;
                if (SIMSData.includeGuestStudents) return yearGroupListOnRollWithGuest;
                return yearGroupListOnRoll;
            }
        }
    }
}
