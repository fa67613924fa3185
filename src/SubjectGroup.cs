/*
 * Summarises the available class and group records by subject into two shared static lists, which
 * hold data only after refreshSubjectGroupList has run.
 */
using GalneTor.PESmisAPI;
using System.Collections.Generic;
using System.Linq;
using System;
namespace GalneTor
{
    class SubjectGroup
    {
        public string subject { get; set; }
        public int numStudents { get; set; }
        public int numTeachers { get; set; }
        public bool selected { get; set; }

        public static List<SubjectGroup> subjectGroupList { get; set; }
        public static List<SubjectGroup> groupList { get; set; }
        public static void refreshSubjectGroupList()
        {
            // Both lists are replaced on each call, so any earlier selection changes are lost.
            subjectGroupList = new List<SubjectGroup>();
            // Rows are grouped by subject and distinct external IDs are counted, so three Maths
            // rows with students A, A, B and one teacher give numStudents 2 and numTeachers 1.
            foreach (var thisSubject in SIMSData.getAvailableClasses().GroupBy(e => e.subject).Select(grouped => new
            {
                subject = grouped.Key,
                students = grouped.Select(x => x.studentExternalID).Distinct().Count(),
                teachers = grouped.Select(x => x.teacherExternalID).Distinct().Count()
            }))
            {
                // Subjects taken from classes start selected, whereas those from groups below
                // start unselected.
                subjectGroupList.Add(new SubjectGroup() { numStudents = thisSubject.students, numTeachers = thisSubject.teachers, subject = thisSubject.subject, selected = true });
            }
            groupList = new List<SubjectGroup>();
            foreach (var thisSubject in SIMSData.getAvailableGroups().GroupBy(e => e.subject).Select(grouped => new
            {
                subject = grouped.Key,
                students = grouped.Select(x => x.studentExternalID).Distinct().Count(),
                teachers = grouped.Select(x => x.teacherExternalID).Distinct().Count()
            }))
            {
                groupList.Add(new SubjectGroup() { numStudents = thisSubject.students, numTeachers = thisSubject.teachers, subject = thisSubject.subject, selected = false });
            }
        }
    }
}
