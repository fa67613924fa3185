namespace GalneTor.PESmisAPI {
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="Student", Namespace="http://schemas.datacontract.org/2004/07/PESAPI")]
    public partial class Student {
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string externalID { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string forename { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string surname { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string year { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string regclass { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<System.DateTime> dob { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool selected { get; set; }
        
        public StudentRoll studentRoll { get; set; }
        
        public static StudentRoll getStudentRoll(string studentStatus, string enrollmentStatus) {
            if (string.Equals(enrollmentStatus, "Guest", System.StringComparison.OrdinalIgnoreCase)) return StudentRoll.Guest;
            if (string.Equals(studentStatus, "Pre-admission", System.StringComparison.OrdinalIgnoreCase)) return StudentRoll.PreAdmission;
            if (string.Equals(studentStatus, "Current", System.StringComparison.OrdinalIgnoreCase) || string.Equals(studentStatus, "On Roll", System.StringComparison.OrdinalIgnoreCase)) return StudentRoll.OnRoll;
            return StudentRoll.Unknown;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="Teacher", Namespace="http://schemas.datacontract.org/2004/07/PESAPI")]
    public partial class Teacher {
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string externalID { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string title { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string forename { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string surname { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string room { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string email { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool selected { get; set; }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="Class", Namespace="http://schemas.datacontract.org/2004/07/PESAPI")]
    public partial class Class {
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int externalID { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string className { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string subject { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string studentExternalID { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string teacherExternalID { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public GroupType groupType { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool mainTeacher { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool selected { get; set; }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="Contact", Namespace="http://schemas.datacontract.org/2004/07/PESAPI")]
    public partial class Contact {
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string externalID { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string studentExternalID { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string title { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string forename { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string surname { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string email { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<int> priority { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string relationship { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool parentalResponsibility { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool courtOrder { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool selected { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string simsPersonExternalId { get; set; }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="Group", Namespace="http://schemas.datacontract.org/2004/07/PESAPI")]
    public partial class Group {
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int externalID { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string name { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string studentExternalID { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public GroupType groupType { get; set; }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="Appointment", Namespace="http://schemas.datacontract.org/2004/07/PESAPI")]
    public partial class Appointment {
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime start { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string studentExternalID { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string teacherExternalID { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string contactExternalID { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string subject { get; set; }
    }
}
