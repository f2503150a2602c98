using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Talrilia.TalbeVo.Bitmaps;
using Talrilia.TalbeVo.Icons;

namespace Talrilia.TalbeVo.Support
{
    /// <summary>
    /// Prompts the user for user name and password credentials
    /// </summary>
    public class FrmUserLogin : Form
    {
        #region Member Variables (Private)
        /// <summary>
        /// Every control below is added to the form's Controls, so base.Dispose releases them with
        /// the form.
        /// </summary>
        private IContainer                      components              = null;
        private TextBox                         _textBoxPassword;
        private ComboBox                        _comboBoxUserName;
        private Label                           label1;
        private Label                           label2;
        private Panel                           panel1;
        private PictureBox                      _pictureBoxUser;
        private TextBox                         _textBoxMessage;
        private Button                          _buttonOK;
        private Button                          _buttonCancel;
        #endregion

        #region Member Variables (Protected)
        /// <summary>
        /// Pre-fill value set through UserName. It is copied into the combo box only once, in
        /// FrmUserLogin_Load, so set it before the form is shown.
        /// </summary>
        protected string                        _userName               = string.Empty;  //UserName
        protected string                        _password               = string.Empty;  //Password
        /// <summary>
        /// Read only in FrmUserLogin_Load, so changing it after the form has loaded does not
        /// re-enable or disable the name field.
        /// </summary>
        protected bool                          _allowChangeUserName    = true;          //Allow Change UserName
        #endregion

        #region Public Properties
        /// <summary>
        /// Gets the user name entered by the user(can also be specified to the form to prepopulate the username field)
        /// </summary>
        public string UserName
        {
            get
            {
                // After OK this holds the name as typed. After Cancel it still holds whatever was
                // set before showing.
                return (_userName);

            }//get

            set
            {
                // Setting this after the form has loaded does not update the visible field.
                _userName = value;

            }//set

        }//UserName

        /// <summary>
        /// Gets the password entered by the user
        /// </summary>
        public string Password
        {
            get
            {
                // Empty until OK is clicked, and kept unchanged by Cancel. An empty password is
                // accepted.
                return (_password);

            }//get

        }//Password

        /// <summary>
        /// Gets or sets whether or not the user is allowed to change the UserName
        /// </summary>
        public bool AllowChangeUserName
        {
            get
            {
                return (_allowChangeUserName);

            }//get

            set
            {
                _allowChangeUserName = value;

            }//set

        }//AllowChangeUserName
        #endregion

        #region Constructor/Deconstructor
        /// <summary>
        /// Initializes a new instance of the FrmUserLogin class
        /// </summary>
        public FrmUserLogin()
        {
            //Initialize the form
            InitializeComponent();
        }

        /// <summary>
        /// Clean up any resources being used
        /// </summary>
        /// <param name="disposing">True if managed resources should be disposed</param>
        protected override void Dispose(bool disposing)
        {
            //Check components
            if (disposing && (components != null))
            {
                //Dispose
                components.Dispose();
            }

            base.Dispose(disposing);

        }//Dispose
        #endregion

        #region Event Handlers
        /// <summary>
        /// Occurs when the form is loaded
        /// </summary>
        /// <param name="sender">Object that fired the event</param>
        /// <param name="e">Event arguments</param>
        private void FrmUserLogin_Load(object sender, EventArgs e)
        {
            //Set the accept/cancel buttons on the form
            AcceptButton = _buttonOK;
            // Enter routes through _buttonOK_Click, so the name check also runs from the keyboard.
            // Escape closes the dialog with Cancel.
            CancelButton = _buttonCancel;

            //Set the form icon
            Icon = IconSupport.GetIcon(IconImage.Lock);

            //Set the form image
            _pictureBoxUser.Image = BitmapSupport.GetBitmap(BitmapImage.UserDefault64x64);

            //Check UserName
            _comboBoxUserName.Text = _userName;

            //Check AllowChangeUserName
            if (_allowChangeUserName == false)
            {
                //Disable
                _comboBoxUserName.Enabled = false;
            }

        }//FrmUserLogin_Load

        /// <summary>
        /// Occurs when the button is clicked
        /// </summary>
        /// <param name="sender">Object that fired the event</param>
        /// <param name="e">Event arguments</param>
        private void _buttonOK_Click(object sender, EventArgs e)
        {
            //Validate the user name
            if (string.IsNullOrEmpty(_comboBoxUserName.Text))
            {
                // Only an empty field is rejected here. Returning without setting DialogResult
                // keeps the dialog open for another try.
                FormSupport.ShowWarningDialog("Please enter a valid user name", "Invalid Input");
                return;
            }

            //Read the selections
            _userName = _comboBoxUserName.Text;
            // Both values are stored only after validation passes, so a rejected attempt leaves
            // the earlier values intact.
            _password = _textBoxPassword.Text;

            //Set
            DialogResult = DialogResult.OK;

        }//OK

        /// <summary>
        /// Occurs when the button is clicked
        /// </summary>
        /// <param name="sender">Object that fired the event</param>
        /// <param name="e">Event arguments</param>
        private void _buttonCancel_Click(object sender, EventArgs e)
        {
            //Set
            DialogResult = DialogResult.Cancel;

        }//Cancel
        #endregion

        #region Designer Code
        /// <summary>
        /// Creates and lays out the controls of the form
        /// </summary>
        private void InitializeComponent()
        {
            _textBoxPassword = new TextBox();
            _comboBoxUserName = new ComboBox();
            label1 = new Label();
            label2 = new Label();
            panel1 = new Panel();
            _textBoxMessage = new TextBox();
            _pictureBoxUser = new PictureBox();
            _buttonOK = new Button();
            _buttonCancel = new Button();
            panel1.SuspendLayout();
            ((ISupportInitialize)_pictureBoxUser).BeginInit();
            SuspendLayout();

            //_textBoxPassword
            _textBoxPassword.Location = new Point(116, 123);
            _textBoxPassword.Name = "_textBoxPassword";
            _textBoxPassword.Size = new Size(261, 20);
            _textBoxPassword.TabIndex = 1;
            _textBoxPassword.UseSystemPasswordChar = true;

            //_comboBoxUserName
            _comboBoxUserName.FormattingEnabled = true;
            _comboBoxUserName.Location = new Point(116, 96);
            _comboBoxUserName.Name = "_comboBoxUserName";
            _comboBoxUserName.Size = new Size(261, 21);
            _comboBoxUserName.TabIndex = 2;

            //label1
            label1.AutoSize = true;
            label1.Location = new Point(44, 99);
            label1.Name = "label1";
            label1.Size = new Size(63, 13);
            label1.TabIndex = 3;
            label1.Text = "User Name:";

            //label2
            label2.AutoSize = true;
            label2.Location = new Point(51, 126);
            label2.Name = "label2";
            label2.Size = new Size(56, 13);
            label2.TabIndex = 4;
            label2.Text = "Password:";

            //panel1
            panel1.BackColor = Color.White;
            panel1.Controls.Add(_textBoxMessage);
            panel1.Controls.Add(_pictureBoxUser);
            panel1.Location = new Point(-3, 0);
            panel1.Name = "panel1";
            panel1.Size = new Size(508, 90);
            panel1.TabIndex = 5;

            //_textBoxMessage
            _textBoxMessage.BorderStyle = BorderStyle.None;
            _textBoxMessage.Location = new Point(85, 37);
            _textBoxMessage.Multiline = true;
            _textBoxMessage.Name = "_textBoxMessage";
            _textBoxMessage.Size = new Size(362, 39);
            _textBoxMessage.TabIndex = 1;
            _textBoxMessage.Text = "Please enter your user name and password credentials to continue.";

            //_pictureBoxUser
            _pictureBoxUser.Location = new Point(15, 12);
            _pictureBoxUser.Name = "_pictureBoxUser";
            _pictureBoxUser.Size = new Size(64, 64);
            _pictureBoxUser.TabIndex = 0;
            _pictureBoxUser.TabStop = false;

            //_buttonOK
            _buttonOK.Location = new Point(221, 149);
            _buttonOK.Name = "_buttonOK";
            _buttonOK.Size = new Size(75, 23);
            _buttonOK.TabIndex = 6;
            _buttonOK.Text = "OK";
            _buttonOK.UseVisualStyleBackColor = true;
            _buttonOK.Click += new EventHandler(_buttonOK_Click);

            //_buttonCancel
            _buttonCancel.Location = new Point(302, 149);
            _buttonCancel.Name = "_buttonCancel";
            _buttonCancel.Size = new Size(75, 23);
            _buttonCancel.TabIndex = 7;
            _buttonCancel.Text = "Cancel";
            _buttonCancel.UseVisualStyleBackColor = true;
            _buttonCancel.Click += new EventHandler(_buttonCancel_Click);

            //FrmUserLogin
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(456, 191);
            Controls.Add(_buttonCancel);
            Controls.Add(_buttonOK);
            Controls.Add(panel1);
            Controls.Add(label2);
            Controls.Add(label1);
            Controls.Add(_comboBoxUserName);
            Controls.Add(_textBoxPassword);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FrmUserLogin";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "User Login";
            Load += new EventHandler(FrmUserLogin_Load);
            panel1.ResumeLayout(false);
            panel1.PerformLayout();
            ((ISupportInitialize)_pictureBoxUser).EndInit();
            ResumeLayout(false);
            PerformLayout();

        }//InitializeComponent
        #endregion

    }//FrmUserLogin

}//Talrilia.TalbeVo.Support
