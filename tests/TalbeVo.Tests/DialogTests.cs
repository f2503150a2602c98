/*
 * Checks the user login and date range dialogs from the outside. Each test presets properties,
 * lets an action given to Ui.When fill or read the private controls and press a button, then
 * asserts on the dialog result and on the properties the form hands back. They cover that OK
 * passes typed values through, that Cancel keeps what was preset, and that the no-date check boxes
 * stand for open ends.
 */
using System;
using System.Windows.Forms;
using Talrilia.TalbeVo.Support;
using Xunit;

namespace TalbeVo.Tests
{
    public class DialogTests
    {
        [Fact]
        public void UserLoginHandsBackWhatWasTypedAfterOk()
        {
            // Receives the text of the warning raised by the first OK click.
            string[] warning = new string[1];
            FrmUserLogin login = new FrmUserLogin();
            DialogResult result = Ui.Run(() =>
            {
                Ui.When<FrmUserLogin>(f =>
                {
                    // With an empty user name the first OK click must be refused with a warning,
                    // leaving the form open.
                    Ui.Field<ComboBox>(f, "_comboBoxUserName").Text = "";
                    Ui.WhenMessageBox(warning);
                    Ui.Click(f, "_buttonOK");
                    // Waits until the warning has been captured, then types valid values and
                    // presses OK again.
                    Ui.When<FrmUserLogin>(g => warning[0] != null, g =>
                    {
                        Ui.Field<ComboBox>(g, "_comboBoxUserName").Text = "ana";
                        Ui.Field<TextBox>(g, "_textBoxPassword").Text = "secret";
                        Ui.Click(g, "_buttonOK");
                    });
                });
                return login.ShowDialog();
            });
            Assert.Equal("Please enter a valid user name", warning[0]);
            Assert.Equal(DialogResult.OK, result);
            Assert.Equal("ana", login.UserName);
            Assert.Equal("secret", login.Password);
        }

        [Fact]
        public void UserLoginCancelKeepsValuesAndNameCanBeLocked()
        {
            // A preset name with AllowChangeUserName false must show in a disabled box and come
            // back unchanged.
            FrmUserLogin login = new FrmUserLogin { UserName = "bob", AllowChangeUserName = false };
            bool nameEnabled = true;
            DialogResult result = Ui.Run(() =>
            {
                Ui.When<FrmUserLogin>(f =>
                {
                    nameEnabled = Ui.Field<ComboBox>(f, "_comboBoxUserName").Enabled;
                    // Typed and then cancelled: the password must not reach the property, which
                    // stays empty as asserted below.
                    Ui.Field<TextBox>(f, "_textBoxPassword").Text = "typed";
                    Ui.Click(f, "_buttonCancel");
                });
                return login.ShowDialog();
            });
            Assert.Equal(DialogResult.Cancel, result);
            Assert.False(nameEnabled);
            Assert.Equal("bob", login.UserName);
            Assert.Equal("", login.Password);
        }

        [Fact]
        public void DateRangeComesBackAsPicked()
        {
            FrmSelectDateRange range = new FrmSelectDateRange { MinDate = new DateTime(2020, 1, 2), MaxDate = new DateTime(2021, 3, 4) };
            DialogResult result = Ui.Run(() =>
            {
                Ui.When<FrmSelectDateRange>(f =>
                {
                    // Only the maximum is changed, so the minimum must come back as preset.
                    Ui.Field<DateTimePicker>(f, "_dateTimePickerMaxDate").Value = new DateTime(2022, 5, 6);
                    Ui.Click(f, "_buttonAccept");
                });
                return range.ShowDialog();
            });
            Assert.Equal(DialogResult.OK, result);
            // .Date compares the day only, so any time of day the form keeps does not fail the
            // check.
            Assert.Equal(new DateTime(2020, 1, 2), range.MinDate.Date);
            Assert.Equal(new DateTime(2022, 5, 6), range.MaxDate.Date);
        }

        [Fact]
        public void DateRangeNoneGivesOpenEndsAndCancelKeepsValues()
        {
            // No dates given: the form must tick both no-date boxes, and accepting must give
            // DateTime.MinValue and MaxValue as the open ends.
            FrmSelectDateRange unset = new FrmSelectDateRange();
            bool[] ticked = new bool[2];
            Ui.Run(() =>
            {
                Ui.When<FrmSelectDateRange>(f =>
                {
                    ticked[0] = Ui.Field<CheckBox>(f, "_checkBoxNoMinimumDate").Checked;
                    ticked[1] = Ui.Field<CheckBox>(f, "_checkBoxNoMaximumDate").Checked;
                    Ui.Click(f, "_buttonAccept");
                });
                return unset.ShowDialog();
            });
            Assert.Equal(new[] { true, true }, ticked);
            Assert.Equal(DateTime.MinValue, unset.MinDate);
            Assert.Equal(DateTime.MaxValue, unset.MaxDate);

            DateTime min = new DateTime(2020, 1, 2), max = new DateTime(2021, 3, 4);
            // Preset dates, then ticking no minimum and cancelling must keep both dates.
            FrmSelectDateRange range = new FrmSelectDateRange { MinDate = min, MaxDate = max };
            Ui.Run(() =>
            {
                Ui.When<FrmSelectDateRange>(f =>
                {
                    Ui.Field<CheckBox>(f, "_checkBoxNoMinimumDate").Checked = true;
                    Ui.Click(f, "_buttonCancel");
                });
                return range.ShowDialog();
            });
            Assert.Equal(min, range.MinDate);
            Assert.Equal(max, range.MaxDate);

            // The same form is shown again. Ticking both boxes and accepting must turn both ends
            // into the open values.
            Ui.Run(() =>
            {
                Ui.When<FrmSelectDateRange>(f =>
                {
                    Ui.Field<CheckBox>(f, "_checkBoxNoMinimumDate").Checked = true;
                    Ui.Field<CheckBox>(f, "_checkBoxNoMaximumDate").Checked = true;
                    Ui.Click(f, "_buttonAccept");
                });
                return range.ShowDialog();
            });
            Assert.Equal(DateTime.MinValue, range.MinDate);
            Assert.Equal(DateTime.MaxValue, range.MaxDate);
        }
    }
}
