/*
 * Holds one appointment's display fields as plain text, plus a selected flag, with no behavior of
 * its own.
 */
using GalneTor.PESmisAPI;
namespace GalneTor
{
    public class AppointmentsDisplay
    {
        public string appointmentDate { get; set; }
        public string appointmentTime { get; set; }
        public string teacher { get; set; }
        public string student { get; set; }
        public string parent { get; set; }
        public string subject { get; set; }
        public bool selected { get; set; }
    }
}
