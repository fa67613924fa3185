namespace GalneTor {
    partial class Main {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.tabs = new GalneTor.TablessControl();
            this.pageLogin = new System.Windows.Forms.TabPage();
            this.pageOptions = new System.Windows.Forms.TabPage();
            this.pageYears = new System.Windows.Forms.TabPage();
            this.pageTeachers = new System.Windows.Forms.TabPage();
            this.pageSubjects = new System.Windows.Forms.TabPage();
            this.pageContacts = new System.Windows.Forms.TabPage();
            this.pageUpload = new System.Windows.Forms.TabPage();
            this.labelSIMSUser = new System.Windows.Forms.Label();
            this.textSIMSUser = new System.Windows.Forms.TextBox();
            this.labelSIMSPassword = new System.Windows.Forms.Label();
            this.textSIMSPassword = new System.Windows.Forms.TextBox();
            this.labelSysname = new System.Windows.Forms.Label();
            this.textSysname = new System.Windows.Forms.TextBox();
            this.labelAPIKey = new System.Windows.Forms.Label();
            this.textAPIKey = new System.Windows.Forms.TextBox();
            this.labelProxyType = new System.Windows.Forms.Label();
            this.comboProxyType = new System.Windows.Forms.ComboBox();
            this.labelProxyAddress = new System.Windows.Forms.Label();
            this.textProxyAddress = new System.Windows.Forms.TextBox();
            this.labelProxyUser = new System.Windows.Forms.Label();
            this.textProxyUser = new System.Windows.Forms.TextBox();
            this.labelProxyPassword = new System.Windows.Forms.Label();
            this.textProxyPassword = new System.Windows.Forms.TextBox();
            this.checkDefaultCredentials = new System.Windows.Forms.CheckBox();
            this.buttonCheckConnection = new System.Windows.Forms.Button();
            this.labelConnection = new System.Windows.Forms.Label();
            this.labelEffectiveDate = new System.Windows.Forms.Label();
            this.dateEffective = new System.Windows.Forms.DateTimePicker();
            this.labelNames = new System.Windows.Forms.Label();
            this.comboNames = new System.Windows.Forms.ComboBox();
            this.checkPreAdmissions = new System.Windows.Forms.CheckBox();
            this.checkGuestStudents = new System.Windows.Forms.CheckBox();
            this.checkImportParents = new System.Windows.Forms.CheckBox();
            this.checkParentalResponsibilityOnly = new System.Windows.Forms.CheckBox();
            this.checkCourtOrder = new System.Windows.Forms.CheckBox();
            this.checkTransferRooms = new System.Windows.Forms.CheckBox();
            this.checkTransferEmails = new System.Windows.Forms.CheckBox();
            this.checkAllTeachers = new System.Windows.Forms.CheckBox();
            this.labelYears = new System.Windows.Forms.Label();
            this.gridYears = new System.Windows.Forms.DataGridView();
            this.labelTeachers = new System.Windows.Forms.Label();
            this.gridTeachers = new System.Windows.Forms.DataGridView();
            this.labelSubjects = new System.Windows.Forms.Label();
            this.gridSubjects = new System.Windows.Forms.DataGridView();
            this.labelGroups = new System.Windows.Forms.Label();
            this.gridGroups = new System.Windows.Forms.DataGridView();
            this.labelParentWarning = new System.Windows.Forms.Label();
            this.gridContacts = new System.Windows.Forms.DataGridView();
            this.textSummary = new System.Windows.Forms.TextBox();
            this.labelAppointmentsWarning = new System.Windows.Forms.Label();
            this.gridAppointments = new System.Windows.Forms.DataGridView();
            this.buttonUpload = new System.Windows.Forms.Button();
            this.textResults = new System.Windows.Forms.TextBox();
            this.buttonBack = new System.Windows.Forms.Button();
            this.buttonNext = new System.Windows.Forms.Button();
            this.labelMessage = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // tabs
            this.tabs.Controls.Add(this.pageLogin);
            this.tabs.Controls.Add(this.pageOptions);
            this.tabs.Controls.Add(this.pageYears);
            this.tabs.Controls.Add(this.pageTeachers);
            this.tabs.Controls.Add(this.pageSubjects);
            this.tabs.Controls.Add(this.pageContacts);
            this.tabs.Controls.Add(this.pageUpload);
            this.tabs.Location = new System.Drawing.Point(0, 0);
            this.tabs.Name = "tabs";
            this.tabs.SelectedIndex = 0;
            this.tabs.Size = new System.Drawing.Size(700, 440);
            // pageLogin
            this.pageLogin.Controls.Add(this.labelSIMSUser);
            this.pageLogin.Controls.Add(this.textSIMSUser);
            this.pageLogin.Controls.Add(this.labelSIMSPassword);
            this.pageLogin.Controls.Add(this.textSIMSPassword);
            this.pageLogin.Controls.Add(this.labelSysname);
            this.pageLogin.Controls.Add(this.textSysname);
            this.pageLogin.Controls.Add(this.labelAPIKey);
            this.pageLogin.Controls.Add(this.textAPIKey);
            this.pageLogin.Controls.Add(this.labelProxyType);
            this.pageLogin.Controls.Add(this.comboProxyType);
            this.pageLogin.Controls.Add(this.labelProxyAddress);
            this.pageLogin.Controls.Add(this.textProxyAddress);
            this.pageLogin.Controls.Add(this.labelProxyUser);
            this.pageLogin.Controls.Add(this.textProxyUser);
            this.pageLogin.Controls.Add(this.labelProxyPassword);
            this.pageLogin.Controls.Add(this.textProxyPassword);
            this.pageLogin.Controls.Add(this.checkDefaultCredentials);
            this.pageLogin.Controls.Add(this.buttonCheckConnection);
            this.pageLogin.Controls.Add(this.labelConnection);
            this.pageLogin.Name = "pageLogin";
            this.pageLogin.Text = "Log in";
            // pageOptions
            this.pageOptions.Controls.Add(this.labelEffectiveDate);
            this.pageOptions.Controls.Add(this.dateEffective);
            this.pageOptions.Controls.Add(this.labelNames);
            this.pageOptions.Controls.Add(this.comboNames);
            this.pageOptions.Controls.Add(this.checkPreAdmissions);
            this.pageOptions.Controls.Add(this.checkGuestStudents);
            this.pageOptions.Controls.Add(this.checkImportParents);
            this.pageOptions.Controls.Add(this.checkParentalResponsibilityOnly);
            this.pageOptions.Controls.Add(this.checkCourtOrder);
            this.pageOptions.Controls.Add(this.checkTransferRooms);
            this.pageOptions.Controls.Add(this.checkTransferEmails);
            this.pageOptions.Controls.Add(this.checkAllTeachers);
            this.pageOptions.Name = "pageOptions";
            this.pageOptions.Text = "Options";
            // pageYears
            this.pageYears.Controls.Add(this.labelYears);
            this.pageYears.Controls.Add(this.gridYears);
            this.pageYears.Name = "pageYears";
            this.pageYears.Text = "Year groups";
            // pageTeachers
            this.pageTeachers.Controls.Add(this.labelTeachers);
            this.pageTeachers.Controls.Add(this.gridTeachers);
            this.pageTeachers.Name = "pageTeachers";
            this.pageTeachers.Text = "Teachers";
            // pageSubjects
            this.pageSubjects.Controls.Add(this.labelSubjects);
            this.pageSubjects.Controls.Add(this.gridSubjects);
            this.pageSubjects.Controls.Add(this.labelGroups);
            this.pageSubjects.Controls.Add(this.gridGroups);
            this.pageSubjects.Name = "pageSubjects";
            this.pageSubjects.Text = "Subjects";
            // pageContacts
            this.pageContacts.Controls.Add(this.labelParentWarning);
            this.pageContacts.Controls.Add(this.gridContacts);
            this.pageContacts.Name = "pageContacts";
            this.pageContacts.Text = "Contacts";
            // pageUpload
            this.pageUpload.Controls.Add(this.textSummary);
            this.pageUpload.Controls.Add(this.labelAppointmentsWarning);
            this.pageUpload.Controls.Add(this.gridAppointments);
            this.pageUpload.Controls.Add(this.buttonUpload);
            this.pageUpload.Controls.Add(this.textResults);
            this.pageUpload.Name = "pageUpload";
            this.pageUpload.Text = "Upload";
            // labelSIMSUser
            this.labelSIMSUser.Location = new System.Drawing.Point(15, 18);
            this.labelSIMSUser.Name = "labelSIMSUser";
            this.labelSIMSUser.Size = new System.Drawing.Size(180, 20);
            this.labelSIMSUser.Text = "SIMS user name";
            // textSIMSUser
            this.textSIMSUser.Location = new System.Drawing.Point(200, 15);
            this.textSIMSUser.Name = "textSIMSUser";
            this.textSIMSUser.Size = new System.Drawing.Size(250, 23);
            // labelSIMSPassword
            this.labelSIMSPassword.Location = new System.Drawing.Point(15, 48);
            this.labelSIMSPassword.Name = "labelSIMSPassword";
            this.labelSIMSPassword.Size = new System.Drawing.Size(180, 20);
            this.labelSIMSPassword.Text = "SIMS password";
            // textSIMSPassword
            this.textSIMSPassword.Location = new System.Drawing.Point(200, 45);
            this.textSIMSPassword.Name = "textSIMSPassword";
            this.textSIMSPassword.Size = new System.Drawing.Size(250, 23);
            this.textSIMSPassword.UseSystemPasswordChar = true;
            // labelSysname
            this.labelSysname.Location = new System.Drawing.Point(15, 78);
            this.labelSysname.Name = "labelSysname";
            this.labelSysname.Size = new System.Drawing.Size(180, 20);
            this.labelSysname.Text = "Booking system name";
            // textSysname
            this.textSysname.Location = new System.Drawing.Point(200, 75);
            this.textSysname.Name = "textSysname";
            this.textSysname.Size = new System.Drawing.Size(250, 23);
            // labelAPIKey
            this.labelAPIKey.Location = new System.Drawing.Point(15, 108);
            this.labelAPIKey.Name = "labelAPIKey";
            this.labelAPIKey.Size = new System.Drawing.Size(180, 20);
            this.labelAPIKey.Text = "API key";
            // textAPIKey
            this.textAPIKey.Location = new System.Drawing.Point(200, 105);
            this.textAPIKey.Name = "textAPIKey";
            this.textAPIKey.Size = new System.Drawing.Size(250, 23);
            this.textAPIKey.UseSystemPasswordChar = true;
            // labelProxyType
            this.labelProxyType.Location = new System.Drawing.Point(15, 138);
            this.labelProxyType.Name = "labelProxyType";
            this.labelProxyType.Size = new System.Drawing.Size(180, 20);
            this.labelProxyType.Text = "Proxy";
            // comboProxyType
            this.comboProxyType.Location = new System.Drawing.Point(200, 135);
            this.comboProxyType.Name = "comboProxyType";
            this.comboProxyType.Size = new System.Drawing.Size(250, 23);
            this.comboProxyType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboProxyType.Items.AddRange(new object[] { "None", "Auto-detect", "Manual" });
            // labelProxyAddress
            this.labelProxyAddress.Location = new System.Drawing.Point(15, 168);
            this.labelProxyAddress.Name = "labelProxyAddress";
            this.labelProxyAddress.Size = new System.Drawing.Size(180, 20);
            this.labelProxyAddress.Text = "Proxy address";
            // textProxyAddress
            this.textProxyAddress.Location = new System.Drawing.Point(200, 165);
            this.textProxyAddress.Name = "textProxyAddress";
            this.textProxyAddress.Size = new System.Drawing.Size(250, 23);
            // labelProxyUser
            this.labelProxyUser.Location = new System.Drawing.Point(15, 198);
            this.labelProxyUser.Name = "labelProxyUser";
            this.labelProxyUser.Size = new System.Drawing.Size(180, 20);
            this.labelProxyUser.Text = "Proxy user name";
            // textProxyUser
            this.textProxyUser.Location = new System.Drawing.Point(200, 195);
            this.textProxyUser.Name = "textProxyUser";
            this.textProxyUser.Size = new System.Drawing.Size(250, 23);
            // labelProxyPassword
            this.labelProxyPassword.Location = new System.Drawing.Point(15, 228);
            this.labelProxyPassword.Name = "labelProxyPassword";
            this.labelProxyPassword.Size = new System.Drawing.Size(180, 20);
            this.labelProxyPassword.Text = "Proxy password";
            // textProxyPassword
            this.textProxyPassword.Location = new System.Drawing.Point(200, 225);
            this.textProxyPassword.Name = "textProxyPassword";
            this.textProxyPassword.Size = new System.Drawing.Size(250, 23);
            this.textProxyPassword.UseSystemPasswordChar = true;
            // checkDefaultCredentials
            this.checkDefaultCredentials.Location = new System.Drawing.Point(200, 255);
            this.checkDefaultCredentials.Name = "checkDefaultCredentials";
            this.checkDefaultCredentials.Size = new System.Drawing.Size(250, 23);
            this.checkDefaultCredentials.Text = "Use default credentials";
            // buttonCheckConnection
            this.buttonCheckConnection.Location = new System.Drawing.Point(200, 290);
            this.buttonCheckConnection.Name = "buttonCheckConnection";
            this.buttonCheckConnection.Size = new System.Drawing.Size(140, 27);
            this.buttonCheckConnection.Text = "Check connection";
            this.buttonCheckConnection.Click += new System.EventHandler(this.buttonCheckConnection_Click);
            // labelConnection
            this.labelConnection.Location = new System.Drawing.Point(350, 295);
            this.labelConnection.Name = "labelConnection";
            this.labelConnection.Size = new System.Drawing.Size(330, 40);
            this.labelConnection.Text = "";
            // labelEffectiveDate
            this.labelEffectiveDate.Location = new System.Drawing.Point(15, 18);
            this.labelEffectiveDate.Name = "labelEffectiveDate";
            this.labelEffectiveDate.Size = new System.Drawing.Size(180, 20);
            this.labelEffectiveDate.Text = "Effective date";
            // dateEffective
            this.dateEffective.Location = new System.Drawing.Point(200, 15);
            this.dateEffective.Name = "dateEffective";
            this.dateEffective.Size = new System.Drawing.Size(250, 23);
            this.dateEffective.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            // labelNames
            this.labelNames.Location = new System.Drawing.Point(15, 48);
            this.labelNames.Name = "labelNames";
            this.labelNames.Size = new System.Drawing.Size(180, 20);
            this.labelNames.Text = "Names";
            // comboNames
            this.comboNames.Location = new System.Drawing.Point(200, 45);
            this.comboNames.Name = "comboNames";
            this.comboNames.Size = new System.Drawing.Size(250, 23);
            this.comboNames.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboNames.Items.AddRange(new object[] { "Preferred", "Legal" });
            // checkPreAdmissions
            this.checkPreAdmissions.Location = new System.Drawing.Point(15, 85);
            this.checkPreAdmissions.Name = "checkPreAdmissions";
            this.checkPreAdmissions.Size = new System.Drawing.Size(450, 23);
            this.checkPreAdmissions.Text = "Include pre-admission students";
            // checkGuestStudents
            this.checkGuestStudents.Location = new System.Drawing.Point(15, 113);
            this.checkGuestStudents.Name = "checkGuestStudents";
            this.checkGuestStudents.Size = new System.Drawing.Size(450, 23);
            this.checkGuestStudents.Text = "Include guest students";
            // checkImportParents
            this.checkImportParents.Location = new System.Drawing.Point(15, 141);
            this.checkImportParents.Name = "checkImportParents";
            this.checkImportParents.Size = new System.Drawing.Size(450, 23);
            this.checkImportParents.Text = "Import parents";
            // checkParentalResponsibilityOnly
            this.checkParentalResponsibilityOnly.Location = new System.Drawing.Point(15, 169);
            this.checkParentalResponsibilityOnly.Name = "checkParentalResponsibilityOnly";
            this.checkParentalResponsibilityOnly.Size = new System.Drawing.Size(450, 23);
            this.checkParentalResponsibilityOnly.Text = "Only parents with parental responsibility";
            // checkCourtOrder
            this.checkCourtOrder.Location = new System.Drawing.Point(15, 197);
            this.checkCourtOrder.Name = "checkCourtOrder";
            this.checkCourtOrder.Size = new System.Drawing.Size(450, 23);
            this.checkCourtOrder.Text = "Include contacts with a court order";
            // checkTransferRooms
            this.checkTransferRooms.Location = new System.Drawing.Point(15, 225);
            this.checkTransferRooms.Name = "checkTransferRooms";
            this.checkTransferRooms.Size = new System.Drawing.Size(450, 23);
            this.checkTransferRooms.Text = "Transfer teachers' rooms";
            // checkTransferEmails
            this.checkTransferEmails.Location = new System.Drawing.Point(15, 253);
            this.checkTransferEmails.Name = "checkTransferEmails";
            this.checkTransferEmails.Size = new System.Drawing.Size(450, 23);
            this.checkTransferEmails.Text = "Transfer email addresses";
            // checkAllTeachers
            this.checkAllTeachers.Location = new System.Drawing.Point(15, 281);
            this.checkAllTeachers.Name = "checkAllTeachers";
            this.checkAllTeachers.Size = new System.Drawing.Size(450, 23);
            this.checkAllTeachers.Text = "All teachers of a class, not only the main teacher";
            // labelYears
            this.labelYears.Location = new System.Drawing.Point(15, 13);
            this.labelYears.Name = "labelYears";
            this.labelYears.Size = new System.Drawing.Size(600, 20);
            this.labelYears.Text = "Tick the year groups to upload.";
            // gridYears
            this.gridYears.Location = new System.Drawing.Point(15, 40);
            this.gridYears.Name = "gridYears";
            this.gridYears.Size = new System.Drawing.Size(660, 340);
            this.gridYears.AllowUserToAddRows = false;
            this.gridYears.AllowUserToDeleteRows = false;
            this.gridYears.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.gridYears.CurrentCellDirtyStateChanged += new System.EventHandler(this.grid_CurrentCellDirtyStateChanged);
            // labelTeachers
            this.labelTeachers.Location = new System.Drawing.Point(15, 13);
            this.labelTeachers.Name = "labelTeachers";
            this.labelTeachers.Size = new System.Drawing.Size(600, 20);
            this.labelTeachers.Text = "Tick the teachers to upload.";
            // gridTeachers
            this.gridTeachers.Location = new System.Drawing.Point(15, 40);
            this.gridTeachers.Name = "gridTeachers";
            this.gridTeachers.Size = new System.Drawing.Size(660, 340);
            this.gridTeachers.AllowUserToAddRows = false;
            this.gridTeachers.AllowUserToDeleteRows = false;
            this.gridTeachers.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.gridTeachers.CurrentCellDirtyStateChanged += new System.EventHandler(this.grid_CurrentCellDirtyStateChanged);
            // labelSubjects
            this.labelSubjects.Location = new System.Drawing.Point(15, 13);
            this.labelSubjects.Name = "labelSubjects";
            this.labelSubjects.Size = new System.Drawing.Size(600, 20);
            this.labelSubjects.Text = "Subjects";
            // gridSubjects
            this.gridSubjects.Location = new System.Drawing.Point(15, 35);
            this.gridSubjects.Name = "gridSubjects";
            this.gridSubjects.Size = new System.Drawing.Size(660, 160);
            this.gridSubjects.AllowUserToAddRows = false;
            this.gridSubjects.AllowUserToDeleteRows = false;
            this.gridSubjects.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.gridSubjects.CurrentCellDirtyStateChanged += new System.EventHandler(this.grid_CurrentCellDirtyStateChanged);
            // labelGroups
            this.labelGroups.Location = new System.Drawing.Point(15, 203);
            this.labelGroups.Name = "labelGroups";
            this.labelGroups.Size = new System.Drawing.Size(600, 20);
            this.labelGroups.Text = "User-defined groups";
            // gridGroups
            this.gridGroups.Location = new System.Drawing.Point(15, 225);
            this.gridGroups.Name = "gridGroups";
            this.gridGroups.Size = new System.Drawing.Size(660, 155);
            this.gridGroups.AllowUserToAddRows = false;
            this.gridGroups.AllowUserToDeleteRows = false;
            this.gridGroups.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.gridGroups.CurrentCellDirtyStateChanged += new System.EventHandler(this.grid_CurrentCellDirtyStateChanged);
            // labelParentWarning
            this.labelParentWarning.Location = new System.Drawing.Point(15, 10);
            this.labelParentWarning.Name = "labelParentWarning";
            this.labelParentWarning.Size = new System.Drawing.Size(660, 20);
            this.labelParentWarning.Text = "The booking service advises against importing parents.";
            this.labelParentWarning.ForeColor = System.Drawing.Color.Red;
            this.labelParentWarning.Visible = false;
            // gridContacts
            this.gridContacts.Location = new System.Drawing.Point(15, 40);
            this.gridContacts.Name = "gridContacts";
            this.gridContacts.Size = new System.Drawing.Size(660, 340);
            this.gridContacts.AllowUserToAddRows = false;
            this.gridContacts.AllowUserToDeleteRows = false;
            this.gridContacts.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.gridContacts.CurrentCellDirtyStateChanged += new System.EventHandler(this.grid_CurrentCellDirtyStateChanged);
            // textSummary
            this.textSummary.Location = new System.Drawing.Point(15, 10);
            this.textSummary.Name = "textSummary";
            this.textSummary.Size = new System.Drawing.Size(660, 95);
            this.textSummary.Multiline = true;
            this.textSummary.ReadOnly = true;
            // labelAppointmentsWarning
            this.labelAppointmentsWarning.Location = new System.Drawing.Point(15, 110);
            this.labelAppointmentsWarning.Name = "labelAppointmentsWarning";
            this.labelAppointmentsWarning.Size = new System.Drawing.Size(660, 20);
            this.labelAppointmentsWarning.Text = "These booked appointments are with people the upload would remove:";
            this.labelAppointmentsWarning.ForeColor = System.Drawing.Color.Red;
            this.labelAppointmentsWarning.Visible = false;
            // gridAppointments
            this.gridAppointments.Location = new System.Drawing.Point(15, 132);
            this.gridAppointments.Name = "gridAppointments";
            this.gridAppointments.Size = new System.Drawing.Size(660, 150);
            this.gridAppointments.AllowUserToAddRows = false;
            this.gridAppointments.AllowUserToDeleteRows = false;
            this.gridAppointments.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.gridAppointments.CurrentCellDirtyStateChanged += new System.EventHandler(this.grid_CurrentCellDirtyStateChanged);
            // buttonUpload
            this.buttonUpload.Location = new System.Drawing.Point(15, 290);
            this.buttonUpload.Name = "buttonUpload";
            this.buttonUpload.Size = new System.Drawing.Size(100, 27);
            this.buttonUpload.Text = "Upload";
            this.buttonUpload.Enabled = false;
            this.buttonUpload.Click += new System.EventHandler(this.buttonUpload_Click);
            // textResults
            this.textResults.Location = new System.Drawing.Point(125, 290);
            this.textResults.Name = "textResults";
            this.textResults.Size = new System.Drawing.Size(550, 90);
            this.textResults.Multiline = true;
            this.textResults.ReadOnly = true;
            // buttonBack
            this.buttonBack.Location = new System.Drawing.Point(500, 450);
            this.buttonBack.Name = "buttonBack";
            this.buttonBack.Size = new System.Drawing.Size(90, 27);
            this.buttonBack.Text = "< Back";
            this.buttonBack.Click += new System.EventHandler(this.buttonBack_Click);
            // buttonNext
            this.buttonNext.Location = new System.Drawing.Point(600, 450);
            this.buttonNext.Name = "buttonNext";
            this.buttonNext.Size = new System.Drawing.Size(90, 27);
            this.buttonNext.Text = "Next >";
            this.buttonNext.Click += new System.EventHandler(this.buttonNext_Click);
            // labelMessage
            this.labelMessage.Location = new System.Drawing.Point(12, 450);
            this.labelMessage.Name = "labelMessage";
            this.labelMessage.Size = new System.Drawing.Size(480, 40);
            this.labelMessage.Text = "";
            // Main
            this.ClientSize = new System.Drawing.Size(700, 495);
            this.Controls.Add(this.tabs);
            this.Controls.Add(this.buttonBack);
            this.Controls.Add(this.buttonNext);
            this.Controls.Add(this.labelMessage);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "Main";
            this.Text = "GalneTor";
            this.ResumeLayout(false);
        }

        internal GalneTor.TablessControl tabs;
        internal System.Windows.Forms.TabPage pageLogin;
        internal System.Windows.Forms.TabPage pageOptions;
        internal System.Windows.Forms.TabPage pageYears;
        internal System.Windows.Forms.TabPage pageTeachers;
        internal System.Windows.Forms.TabPage pageSubjects;
        internal System.Windows.Forms.TabPage pageContacts;
        internal System.Windows.Forms.TabPage pageUpload;
        internal System.Windows.Forms.Label labelSIMSUser;
        internal System.Windows.Forms.TextBox textSIMSUser;
        internal System.Windows.Forms.Label labelSIMSPassword;
        internal System.Windows.Forms.TextBox textSIMSPassword;
        internal System.Windows.Forms.Label labelSysname;
        internal System.Windows.Forms.TextBox textSysname;
        internal System.Windows.Forms.Label labelAPIKey;
        internal System.Windows.Forms.TextBox textAPIKey;
        internal System.Windows.Forms.Label labelProxyType;
        internal System.Windows.Forms.ComboBox comboProxyType;
        internal System.Windows.Forms.Label labelProxyAddress;
        internal System.Windows.Forms.TextBox textProxyAddress;
        internal System.Windows.Forms.Label labelProxyUser;
        internal System.Windows.Forms.TextBox textProxyUser;
        internal System.Windows.Forms.Label labelProxyPassword;
        internal System.Windows.Forms.TextBox textProxyPassword;
        internal System.Windows.Forms.CheckBox checkDefaultCredentials;
        internal System.Windows.Forms.Button buttonCheckConnection;
        internal System.Windows.Forms.Label labelConnection;
        internal System.Windows.Forms.Label labelEffectiveDate;
        internal System.Windows.Forms.DateTimePicker dateEffective;
        internal System.Windows.Forms.Label labelNames;
        internal System.Windows.Forms.ComboBox comboNames;
        internal System.Windows.Forms.CheckBox checkPreAdmissions;
        internal System.Windows.Forms.CheckBox checkGuestStudents;
        internal System.Windows.Forms.CheckBox checkImportParents;
        internal System.Windows.Forms.CheckBox checkParentalResponsibilityOnly;
        internal System.Windows.Forms.CheckBox checkCourtOrder;
        internal System.Windows.Forms.CheckBox checkTransferRooms;
        internal System.Windows.Forms.CheckBox checkTransferEmails;
        internal System.Windows.Forms.CheckBox checkAllTeachers;
        internal System.Windows.Forms.Label labelYears;
        internal System.Windows.Forms.DataGridView gridYears;
        internal System.Windows.Forms.Label labelTeachers;
        internal System.Windows.Forms.DataGridView gridTeachers;
        internal System.Windows.Forms.Label labelSubjects;
        internal System.Windows.Forms.DataGridView gridSubjects;
        internal System.Windows.Forms.Label labelGroups;
        internal System.Windows.Forms.DataGridView gridGroups;
        internal System.Windows.Forms.Label labelParentWarning;
        internal System.Windows.Forms.DataGridView gridContacts;
        internal System.Windows.Forms.TextBox textSummary;
        internal System.Windows.Forms.Label labelAppointmentsWarning;
        internal System.Windows.Forms.DataGridView gridAppointments;
        internal System.Windows.Forms.Button buttonUpload;
        internal System.Windows.Forms.TextBox textResults;
        internal System.Windows.Forms.Button buttonBack;
        internal System.Windows.Forms.Button buttonNext;
        internal System.Windows.Forms.Label labelMessage;
    }
}
