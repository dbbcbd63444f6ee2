/*
 * A modal login dialog that checks a user name and password against a Windows account and sets
 * DialogResult to OK only when that check passes. The constructor stores the language and XML file
 * path, builds the controls, shows a hint balloon, and then loads the visible texts for that
 * language from the XML file. Clicking OK calls Security.IsWindowsAccountValid. On failure the
 * same balloon method runs again and picks its message from the current field contents. Cancel
 * closes the dialog through the form's CancelButton.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using NeedfulThings;
using XML_Helper;

namespace EBS20MPreRelease
{
    public class PasswordCheck : Form
    {
        /// <summary>
        /// Its ToString() value is passed to every XML label lookup as the language key.
        /// </summary>
        private EASYBUSCommands.Sprache SystemLanguage;
        private string XMLPathAndFileName;

        #region Windows-Desginer Struktur

        private TextBox tb_UserName;
        private TextBox tb_Password;
        private Button b_OK;
        private Button b_Cancel;
        private Label ls_UserName;
        private Label ls_Password;

        private TableLayoutPanel tableLayoutPanel1;
        private Panel p_PasswordCheck;
        /// <summary>
        ///   Required designer variable.
        /// </summary>
        private IContainer components;

        #endregion Windows-Desginer Struktur

        public PasswordCheck(EASYBUSCommands.Sprache param_SystemLanguage, string param_str_XMLPathAndFileName)
        {
            SystemLanguage = param_SystemLanguage;
            XMLPathAndFileName = param_str_XMLPathAndFileName;
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // This must run after InitializeComponent because it reads the text boxes. At this
            // point the user name is still empty, so the first balloon asks for a valid user.
            ShowUserBalloonToolTips();

            // InitializeComponent creates b_OK disabled, and this call enables it.
            NameStaticLabels();
        }

        private void NameStaticLabels()
        {
            string LoginPassword;
            // Each lookup passes a label key and the language name, and the text comes back
            // through the out parameter.
            XML_Helper.XML_Helper_Functions.GetLabelFromXMLFile(XMLPathAndFileName, "Login_Password", SystemLanguage.ToString(), out LoginPassword);
            ls_Password.Text = LoginPassword;

            string LoginUser;
            XML_Helper.XML_Helper_Functions.GetLabelFromXMLFile(XMLPathAndFileName, "Login_User", SystemLanguage.ToString(), out LoginUser);
            ls_UserName.Text = LoginUser;

            string Cancel;
            XML_Helper.XML_Helper_Functions.GetLabelFromXMLFile(XMLPathAndFileName, "Cancel", SystemLanguage.ToString(), out Cancel);
            b_Cancel.Text = Cancel;

            string OK;
            XML_Helper.XML_Helper_Functions.GetLabelFromXMLFile(XMLPathAndFileName, "OK", SystemLanguage.ToString(), out OK);
            b_OK.Text = "OK";

            string PasswortEingabeErforderlich;
            XML_Helper.XML_Helper_Functions.GetLabelFromXMLFile(XMLPathAndFileName, "PasswortEingabeErforderlich", SystemLanguage.ToString(), out PasswortEingabeErforderlich);
            Text = PasswortEingabeErforderlich;

            b_OK.Enabled = true;
            tb_Password.Enabled = true;
            tb_UserName.Enabled = true;
        }

        /// <summary>
        /// Checks in a fixed order: an empty user name first, then an empty password, otherwise the
        /// wrong-credentials message. A new ToolTip is created on every call. Worked offsets:
        /// offsety - 90 = 20 - 90 = -70, so the balloon appears 70 pixels above the target box and
        /// stays for 5000 ms.
        /// </summary>
        private void ShowUserBalloonToolTips()
        {
            int offsetx = 0; int offsety = 20;
            //*set duration
            int timer = 5000;
            ToolTip balloon_Textfield = new ToolTip();
            balloon_Textfield.IsBalloon = true;
            balloon_Textfield.UseAnimation = true;
            balloon_Textfield.UseFading = true;
            balloon_Textfield.ToolTipIcon = ToolTipIcon.Info;
            balloon_Textfield.ToolTipTitle = "";
            balloon_Textfield.ShowAlways = true;

            string Login_Error_EnterValidUser;
            string Login_Error_EnterValidPassword;
            string Login_Error_PasswordOrUsernameWrong;

            if (tb_UserName.Text.Length <= 0)
            {
                // The same variable first holds the XML key and is then overwritten with the
                // looked-up text through out.
                Login_Error_EnterValidUser = "Login_Error_EnterValidUser";
                XML_Helper.XML_Helper_Functions.GetLabelFromXMLFile(XMLPathAndFileName, Login_Error_EnterValidUser, SystemLanguage.ToString(), out Login_Error_EnterValidUser);
                balloon_Textfield.Show(Login_Error_EnterValidUser, tb_UserName, offsetx, offsety - 90, timer);
            }
            else if (tb_Password.Text.Length <= 0)
            {
                Login_Error_EnterValidPassword = "Login_Error_EnterValidPassword";
                XML_Helper.XML_Helper_Functions.GetLabelFromXMLFile(XMLPathAndFileName, Login_Error_EnterValidPassword, SystemLanguage.ToString(), out Login_Error_EnterValidPassword);
                balloon_Textfield.Show(Login_Error_EnterValidPassword, tb_Password, offsetx, offsety - 90, timer);
            }
            else
            {
                Login_Error_PasswordOrUsernameWrong = "Login_Error_PasswordOrUsernameWrong";
                XML_Helper.XML_Helper_Functions.GetLabelFromXMLFile(XMLPathAndFileName, Login_Error_PasswordOrUsernameWrong, SystemLanguage.ToString(), out Login_Error_PasswordOrUsernameWrong);
                // The wrong-credentials balloon is anchored to the password box, not the user name
                // box.
                balloon_Textfield.Show(Login_Error_PasswordOrUsernameWrong, tb_Password, offsetx, offsety - 90, timer);

                if (tb_Password.Text.Length > 0)
                {
                    // Clears the rejected password so the user must retype it, while the user name
                    // is kept.
                    tb_Password.Text = "";
                }                
            }
        }

        private void b_OK_Click(object sender, EventArgs e)
        {
            // Only a valid account sets DialogResult, which closes a dialog shown modally. Any
            // other result leaves the form open.
            if (Security.IsWindowsAccountValid(tb_UserName.Text, tb_Password.Text))
            {
                DialogResult = System.Windows.Forms.DialogResult.OK;
            }
            else
            {
                ShowUserBalloonToolTips();
            }
        }

        /// <summary>
        ///   Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// The login panel sits in the middle column of a three-column table sized 15/70/15
        /// percent, which keeps it horizontally centred in the 339-pixel client area.
        /// </summary>
        private void InitializeComponent()
        {            
            tb_UserName = new TextBox();
            tb_Password = new TextBox();
            b_OK = new Button();
            b_Cancel = new Button();
            ls_UserName = new Label();
            ls_Password = new Label();

            tableLayoutPanel1 = new TableLayoutPanel();
            p_PasswordCheck = new Panel();

            tableLayoutPanel1.SuspendLayout();
            p_PasswordCheck.SuspendLayout();
            SuspendLayout();

            // 
            // tb_UserName
            // 
            tb_UserName.Location = new Point(111, 9);
            tb_UserName.Name = "tb_UserName";
            tb_UserName.Size = new Size(111, 20);
            tb_UserName.TabIndex = 0;
            // 
            // tb_Password
            // 
            tb_Password.Location = new Point(111, 35);
            tb_Password.Name = "tb_Password";
            tb_Password.Size = new Size(111, 20);
            tb_Password.TabIndex = 1;
            tb_Password.UseSystemPasswordChar = true;
            // 
            // b_OK
            // 
            b_OK.Enabled = false;
            b_OK.Location = new Point(154, 61);
            b_OK.Name = "b_OK";
            b_OK.Size = new Size(68, 23);
            b_OK.TabIndex = 2;
            b_OK.Text = "&OK";
            b_OK.UseVisualStyleBackColor = true;
            b_OK.Click += new EventHandler(b_OK_Click);
            // 
            // b_Cancel
            // 
            b_Cancel.DialogResult = DialogResult.Cancel;
            b_Cancel.Location = new Point(10, 61);
            b_Cancel.Name = "b_Cancel";
            b_Cancel.Size = new Size(138, 23);
            b_Cancel.TabIndex = 3;
            b_Cancel.Text = "&Cancel";
            b_Cancel.UseVisualStyleBackColor = true;
            // 
            // ls_UserName
            // 
            ls_UserName.AutoSize = true;
            ls_UserName.Location = new Point(7, 12);
            ls_UserName.Name = "ls_UserName";
            ls_UserName.Size = new Size(57, 13);
            ls_UserName.TabIndex = 5;
            ls_UserName.Text = "UserName";
            // 
            // ls_Password
            // 
            ls_Password.AutoSize = true;
            ls_Password.Location = new Point(7, 38);
            ls_Password.Name = "ls_Password";
            ls_Password.Size = new Size(53, 13);
            ls_Password.TabIndex = 6;
            ls_Password.Text = "Password";
            
            // 
            // tableLayoutPanel1
            // 
            tableLayoutPanel1.ColumnCount = 3;
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 15F));
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 70F));
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 15F));

            tableLayoutPanel1.Controls.Add(p_PasswordCheck, 1, 0);

            tableLayoutPanel1.Dock = DockStyle.Fill;
            tableLayoutPanel1.Location = new Point(0, 0);
            tableLayoutPanel1.Name = "tableLayoutPanel1";

            tableLayoutPanel1.RowCount = 1;
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 96F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));

            tableLayoutPanel1.Size = new Size(339, 96);
            tableLayoutPanel1.TabIndex = 7;
            // 
            // p_PasswordCheck
            //            
            p_PasswordCheck.Controls.Add(ls_UserName);
            p_PasswordCheck.Controls.Add(ls_Password);
            p_PasswordCheck.Controls.Add(tb_UserName);
            p_PasswordCheck.Controls.Add(b_Cancel);
            p_PasswordCheck.Controls.Add(tb_Password);
            p_PasswordCheck.Controls.Add(b_OK);
           
            p_PasswordCheck.Location = new Point(53, 3);
            p_PasswordCheck.Name = "p_PasswordCheck";
            p_PasswordCheck.Size = new Size(231, 90);
            p_PasswordCheck.TabIndex = 8;
            // 
            // PasswordCheck
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;

            CancelButton = b_Cancel;
            ClientSize = new Size(339, 96);            
            Controls.Add(tableLayoutPanel1);

            DoubleBuffered = true;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "PasswordCheck";
            ShowIcon = false;
            ShowInTaskbar = false;
            Text = "PasswordCheck";
            TopMost = true;

            tableLayoutPanel1.ResumeLayout(false);
            p_PasswordCheck.ResumeLayout(false);
            p_PasswordCheck.PerformLayout();
            ResumeLayout(false);
        }

        #endregion
    }
}
