/*
 * Shows a dialog for picking an optional minimum and maximum date. Callers set MinDate and MaxDate
 * before showing it, where DateTime.MinValue and DateTime.MaxValue mean "no bound". On load, these
 * values tick the matching None box instead of filling the picker. Accept writes the picker
 * values, or the no-bound values, back into the fields and sets DialogResult to OK. Cancel leaves
 * the fields unchanged.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Talrilia.TalbeVo.Support {
    public class FrmSelectDateRange : Form {
        private System.ComponentModel.IContainer components;
        private Label label1;
        private CheckBox _checkBoxNoMinimumDate;
        private DateTimePicker _dateTimePickerMinDate;
        private DateTimePicker _dateTimePickerMaxDate;
        private CheckBox _checkBoxNoMaximumDate;
        private Label label2;
        private Button _buttonAccept;
        private Button _buttonCancel;
        protected DateTime _minDate;
        /// <summary>
        /// _minDate defaults to DateTime.MinValue, so a dialog whose bounds were never set opens
        /// with both None boxes ticked.
        /// </summary>
        protected DateTime _maxDate = DateTime.MaxValue;

        protected override void Dispose( bool disposing ) {
            if ( disposing && components != null ) {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        private void InitializeComponent() {
            label1 = new Label();
            _checkBoxNoMinimumDate = new CheckBox();
            _dateTimePickerMinDate = new DateTimePicker();
            _dateTimePickerMaxDate = new DateTimePicker();
            _checkBoxNoMaximumDate = new CheckBox();
            label2 = new Label();
            _buttonAccept = new Button();
            _buttonCancel = new Button();
            SuspendLayout();
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new Point( 21, 22 );
            label1.Name = "label1";
            label1.Size = new Size( 77, 13 );
            label1.TabIndex = 0;
            label1.Text = "Minimum Date:";
            // 
            // _checkBoxNoMinimumDate
            // 
            _checkBoxNoMinimumDate.AutoSize = true;
            _checkBoxNoMinimumDate.Location = new Point( 310, 21 );
            _checkBoxNoMinimumDate.Name = "_checkBoxNoMinimumDate";
            _checkBoxNoMinimumDate.Size = new Size( 52, 17 );
            _checkBoxNoMinimumDate.TabIndex = 1;
            _checkBoxNoMinimumDate.Text = "None";
            _checkBoxNoMinimumDate.UseVisualStyleBackColor = true;
            _checkBoxNoMinimumDate.CheckedChanged += _checkBoxNoMinimumDate_CheckedChanged;
            // 
            // _dateTimePickerMinDate
            // 
            _dateTimePickerMinDate.Location = new Point( 104, 18 );
            _dateTimePickerMinDate.Name = "_dateTimePickerMinDate";
            _dateTimePickerMinDate.Size = new Size( 200, 20 );
            _dateTimePickerMinDate.TabIndex = 2;
            // 
            // _dateTimePickerMaxDate
            // 
            _dateTimePickerMaxDate.Location = new Point( 104, 44 );
            _dateTimePickerMaxDate.Name = "_dateTimePickerMaxDate";
            _dateTimePickerMaxDate.Size = new Size( 200, 20 );
            _dateTimePickerMaxDate.TabIndex = 5;
            // 
            // _checkBoxNoMaximumDate
            // 
            _checkBoxNoMaximumDate.AutoSize = true;
            _checkBoxNoMaximumDate.Location = new Point( 310, 47 );
            _checkBoxNoMaximumDate.Name = "_checkBoxNoMaximumDate";
            _checkBoxNoMaximumDate.Size = new Size( 52, 17 );
            _checkBoxNoMaximumDate.TabIndex = 4;
            _checkBoxNoMaximumDate.Text = "None";
            _checkBoxNoMaximumDate.UseVisualStyleBackColor = true;
            _checkBoxNoMaximumDate.CheckedChanged += _checkBoxNoMaximumDate_CheckedChanged;
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new Point( 18, 48 );
            label2.Name = "label2";
            label2.Size = new Size( 80, 13 );
            label2.TabIndex = 3;
            label2.Text = "Maximum Date:";
            // 
            // _buttonAccept
            // 
            _buttonAccept.Location = new Point( 206, 70 );
            _buttonAccept.Name = "_buttonAccept";
            _buttonAccept.Size = new Size( 75, 23 );
            _buttonAccept.TabIndex = 6;
            _buttonAccept.Text = "Accept";
            _buttonAccept.UseVisualStyleBackColor = true;
            _buttonAccept.Click += _buttonAccept_Click;
            // 
            // _buttonCancel
            // 
            _buttonCancel.Location = new Point( 287, 70 );
            _buttonCancel.Name = "_buttonCancel";
            _buttonCancel.Size = new Size( 75, 23 );
            _buttonCancel.TabIndex = 7;
            _buttonCancel.Text = "Cancel";
            _buttonCancel.UseVisualStyleBackColor = true;
            _buttonCancel.Click += _buttonCancel_Click;
            // 
            // FrmSelectDateRange
            // 
            AutoScaleDimensions = new SizeF( 6F, 13F );
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size( 382, 109 );
            Controls.Add( _buttonCancel );
            Controls.Add( _buttonAccept );
            Controls.Add( _dateTimePickerMaxDate );
            Controls.Add( _checkBoxNoMaximumDate );
            Controls.Add( label2 );
            Controls.Add( _dateTimePickerMinDate );
            Controls.Add( _checkBoxNoMinimumDate );
            Controls.Add( label1 );
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FrmSelectDateRange";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Select Date Range";
            Load += FrmSelectDateRange_Load;
            ResumeLayout( false );
            PerformLayout();
        }

        public FrmSelectDateRange() {
            InitializeComponent();
        }

        private void FrmSelectDateRange_Load( object sender, EventArgs e ) {
            // Setting Checked raises CheckedChanged, which disables the picker and sets it to the
            // current time.
            if ( _minDate == DateTime.MinValue ) {
                _checkBoxNoMinimumDate.Checked = true;
            } else {
                _dateTimePickerMinDate.Value = _minDate;
            }

            if ( _maxDate == DateTime.MaxValue ) {
                _checkBoxNoMaximumDate.Checked = true;
            } else {
                _dateTimePickerMaxDate.Value = _maxDate;
            }
        }

        private void _buttonAccept_Click( object sender, EventArgs e ) {
            _minDate = _checkBoxNoMinimumDate.Checked ? DateTime.MinValue : _dateTimePickerMinDate.Value;
            _maxDate = _checkBoxNoMaximumDate.Checked ? DateTime.MaxValue : _dateTimePickerMaxDate.Value;

            // On a form shown with ShowDialog, setting DialogResult closes it; the caller then
            // reads the new bounds.
            DialogResult = DialogResult.OK;
        }

        private void _buttonCancel_Click( object sender, EventArgs e ) {
            DialogResult = DialogResult.Cancel;
        }

        private void _checkBoxNoMinimumDate_CheckedChanged( object sender, EventArgs e ) {
            _dateTimePickerMinDate.Enabled = !_checkBoxNoMinimumDate.Checked;

            // When the box is cleared, the picker gets back the caller's stored bound. If that
            // bound was the no-bound value, the picker shows the current time instead.
            if ( _checkBoxNoMinimumDate.Checked || _minDate == DateTime.MinValue ) {
                _dateTimePickerMinDate.Value = DateTime.Now;
            } else {
                _dateTimePickerMinDate.Value = _minDate;
            }
        }

        private void _checkBoxNoMaximumDate_CheckedChanged( object sender, EventArgs e ) {
            _dateTimePickerMaxDate.Enabled = !_checkBoxNoMaximumDate.Checked;

            if ( _checkBoxNoMaximumDate.Checked || _maxDate == DateTime.MaxValue ) {
                _dateTimePickerMaxDate.Value = DateTime.Now;
            } else {
                _dateTimePickerMaxDate.Value = _maxDate;
            }
        }

        public DateTime MinDate {
            get { return _minDate; }
            set { _minDate = value; }
        }

        public DateTime MaxDate {
            get { return _maxDate; }
            set { _maxDate = value; }
        }
    }
}
