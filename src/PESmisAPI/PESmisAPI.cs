namespace GalneTor.PESmisAPI {
    public enum StudentRoll {
        OnRoll,
        
        PreAdmission,
        
        Guest,
        
        Unknown,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="GroupType", Namespace="http://schemas.datacontract.org/2004/07/PESAPI")]
    public enum GroupType {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Class = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Registration = 2,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Year = 3,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        House = 4,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Band = 5,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Custom = 6,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="PESmisAPI.IPESmis")]
    public interface IPESmis {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPESmis/getLatestVersion", ReplyAction="http://tempuri.org/IPESmis/getLatestVersionResponse")]
        string getLatestVersion();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPESmis/getReportLatestModifiedTime", ReplyAction="http://tempuri.org/IPESmis/getReportLatestModifiedTimeResponse")]
        System.DateTime getReportLatestModifiedTime();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPESmis/setClientVersion", ReplyAction="http://tempuri.org/IPESmis/setClientVersionResponse")]
        bool setClientVersion(string version);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPESmis/checkLogin", ReplyAction="http://tempuri.org/IPESmis/checkLoginResponse")]
        string checkLogin();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPESmis/sendMessage", ReplyAction="http://tempuri.org/IPESmis/sendMessageResponse")]
        bool sendMessage(string message);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPESmis/GetSettings", ReplyAction="http://tempuri.org/IPESmis/GetSettingsResponse")]
        System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, string>> GetSettings();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPESmis/finished", ReplyAction="http://tempuri.org/IPESmis/finishedResponse")]
        void finished();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPESmis/SetStudents", ReplyAction="http://tempuri.org/IPESmis/SetStudentsResponse")]
        string SetStudents(System.Collections.Generic.List<Student> students, System.Nullable<bool> suppressDeletions);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPESmis/SetTeachers", ReplyAction="http://tempuri.org/IPESmis/SetTeachersResponse")]
        string SetTeachers(System.Collections.Generic.List<Teacher> teachers, System.Nullable<bool> suppressDeletions);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPESmis/SetClasses", ReplyAction="http://tempuri.org/IPESmis/SetClassesResponse")]
        string SetClasses(System.Collections.Generic.List<Class> classes);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPESmis/SetContacts", ReplyAction="http://tempuri.org/IPESmis/SetContactsResponse")]
        string SetContacts(System.Collections.Generic.List<Contact> contacts, System.Nullable<bool> suppressDeletions);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPESmis/SetGroups", ReplyAction="http://tempuri.org/IPESmis/SetGroupsResponse")]
        string SetGroups(System.Collections.Generic.List<Group> groups);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPESmis/GetStudents", ReplyAction="http://tempuri.org/IPESmis/GetStudentsResponse")]
        System.Collections.Generic.List<Student> GetStudents();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPESmis/GetTeachers", ReplyAction="http://tempuri.org/IPESmis/GetTeachersResponse")]
        System.Collections.Generic.List<Teacher> GetTeachers();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPESmis/GetClasses", ReplyAction="http://tempuri.org/IPESmis/GetClassesResponse")]
        System.Collections.Generic.List<Class> GetClasses();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPESmis/GetContacts", ReplyAction="http://tempuri.org/IPESmis/GetContactsResponse")]
        System.Collections.Generic.List<Contact> GetContacts();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPESmis/GetClassCount", ReplyAction="http://tempuri.org/IPESmis/GetClassCountResponse")]
        int GetClassCount();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPESmis/ParentImportNotAdvised", ReplyAction="http://tempuri.org/IPESmis/ParentImportNotAdvisedResponse")]
        bool ParentImportNotAdvised();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPESmis/GetAppointments", ReplyAction="http://tempuri.org/IPESmis/GetAppointmentsResponse")]
        System.Collections.Generic.List<Appointment> GetAppointments(System.Collections.Generic.List<string> studentExternalIDs, System.Collections.Generic.List<string> teacherExternalIDs, System.Collections.Generic.List<string> contactExternalIDs, System.DateTime start, System.DateTime end);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPESmis/getDebugMode", ReplyAction="http://tempuri.org/IPESmis/getDebugModeResponse")]
        bool getDebugMode();
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class PESmisClient : System.ServiceModel.ClientBase<IPESmis>, IPESmis {
        
        public PESmisClient() {
        }
        
        public PESmisClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public PESmisClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public PESmisClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public PESmisClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public string getLatestVersion() {
            return base.Channel.getLatestVersion();
        }
        
        public System.DateTime getReportLatestModifiedTime() {
            return base.Channel.getReportLatestModifiedTime();
        }
        
        public bool setClientVersion(string version) {
            return base.Channel.setClientVersion(version);
        }
        
        public string checkLogin() {
            return base.Channel.checkLogin();
        }
        
        public bool sendMessage(string message) {
            return base.Channel.sendMessage(message);
        }
        
        public System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, string>> GetSettings() {
            return base.Channel.GetSettings();
        }
        
        public void finished() {
            base.Channel.finished();
        }
        
        public string SetStudents(System.Collections.Generic.List<Student> students, System.Nullable<bool> suppressDeletions) {
            return base.Channel.SetStudents(students, suppressDeletions);
        }
        
        public string SetTeachers(System.Collections.Generic.List<Teacher> teachers, System.Nullable<bool> suppressDeletions) {
            return base.Channel.SetTeachers(teachers, suppressDeletions);
        }
        
        public string SetClasses(System.Collections.Generic.List<Class> classes) {
            return base.Channel.SetClasses(classes);
        }
        
        public string SetContacts(System.Collections.Generic.List<Contact> contacts, System.Nullable<bool> suppressDeletions) {
            return base.Channel.SetContacts(contacts, suppressDeletions);
        }
        
        public string SetGroups(System.Collections.Generic.List<Group> groups) {
            return base.Channel.SetGroups(groups);
        }
        
        public System.Collections.Generic.List<Student> GetStudents() {
            return base.Channel.GetStudents();
        }
        
        public System.Collections.Generic.List<Teacher> GetTeachers() {
            return base.Channel.GetTeachers();
        }
        
        public System.Collections.Generic.List<Class> GetClasses() {
            return base.Channel.GetClasses();
        }
        
        public System.Collections.Generic.List<Contact> GetContacts() {
            return base.Channel.GetContacts();
        }
        
        public int GetClassCount() {
            return base.Channel.GetClassCount();
        }
        
        public bool ParentImportNotAdvised() {
            return base.Channel.ParentImportNotAdvised();
        }
        
        public System.Collections.Generic.List<Appointment> GetAppointments(System.Collections.Generic.List<string> studentExternalIDs, System.Collections.Generic.List<string> teacherExternalIDs, System.Collections.Generic.List<string> contactExternalIDs, System.DateTime start, System.DateTime end) {
            return base.Channel.GetAppointments(studentExternalIDs, teacherExternalIDs, contactExternalIDs, start, end);
        }
        
        public bool getDebugMode() {
            return base.Channel.getDebugMode();
        }
    }
}
