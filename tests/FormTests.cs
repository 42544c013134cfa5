/*
 * Exercises frmMain end to end: each test opens the real form, sets control text as a user would,
 * and checks both the controls and the values kept under one registry key. Parallel runs are off
 * for the whole assembly because every test reads and writes that same key. answerDialog also
 * picks whichever open form is modal, so two tests at once could clash.
 */
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace UpdatePowerWebProfiles.Tests {
    using System;
    using System.Linq;
    using System.Windows.Forms;
    using Microsoft.Win32;
    using Xunit;

    /// <summary>
    /// Drives the real frmMain as a user would, through its designer-named controls.
    /// </summary>
    public class FormTests {
        /// <summary>
        /// Current-user key where the form keeps Setting, Value and ProfilesPath; tests seed it
        /// before opening the form and read it back afterwards.
        /// </summary>
        const string Key = "HKEY_CURRENT_USER\\SOFTWARE\\Teldavio\\AutoManager Meridian\\Tools\\UpdatePowerWebProfiles";

        /// <summary>
        /// Showing the form runs its start-up code, so restored choices are already in the controls
        /// when a test reads them.
        /// </summary>
        static frmMain open() {
            var form = new frmMain();
            form.Show();
            return form;
        }

        /// <summary>
        /// Looks a control up by designer name among the form's top-level controls; an unknown name
        /// yields null.
        /// </summary>
        static T control<T>(Form form, string name) where T : Control {
            return (T)form.Controls[name];
        }

        /// <summary>
        /// Gives null while the key or the value does not exist yet.
        /// </summary>
        static string stored(string name) {
            return (string)Registry.GetValue(Key, name, null);
        }

        [Fact]
        public void StartListsSettingsAndRestoresTheStoredChoice() {
            Registry.SetValue(Key, "Setting", "Language");
            Registry.SetValue(Key, "Value", "fr");
            Registry.SetValue(Key, "ProfilesPath", "/tmp/profiles");
            using (var form = open()) {
                // Distinct counts each setting name once, so this checks for 21 different names.
                Assert.Equal(21, control<ComboBox>(form, "cbSetting").Items.Cast<string>().Distinct().Count());
                Assert.Equal("Language", control<ComboBox>(form, "cbSetting").Text);
                Assert.Equal("fr", control<ComboBox>(form, "cbValue").Text);
                Assert.Equal("Français", control<TextBox>(form, "txtValueDescription").Text);
                Assert.Equal("/tmp/profiles", control<TextBox>(form, "txtProfilesFolder").Text);
            }
            // Opening and closing the form leaves the stored value as it was.
            Assert.Equal("fr", stored("Value"));

            // A first run: nothing stored yet, so the key itself does not exist.
            Registry.CurrentUser.DeleteSubKeyTree("SOFTWARE\\Teldavio\\AutoManager Meridian\\Tools\\UpdatePowerWebProfiles", false);
            using (var form = open()) {
                // With no key at all, the folder falls back to this default path.
                Assert.Equal(@"C:\inetpub\AMM\Templates", control<TextBox>(form, "txtProfilesFolder").Text);
            }
        }

        [Fact]
        public void ChooseSettingFillsValuesAndStoresIt() {
            using (var form = open()) {
                var cbSetting = control<ComboBox>(form, "cbSetting");
                cbSetting.Text = "Language";
                // Choosing a setting refills the value list, 11 entries for Language, and stores
                // the choice at once.
                Assert.Equal(11, control<ComboBox>(form, "cbValue").Items.Count);
                Assert.Equal("Language", stored("Setting"));

                cbSetting.Text = "SelectUserDialogThreshold";
                Assert.StartsWith("The number of users", control<TextBox>(form, "txtDescription").Text);
            }
        }

        [Fact]
        public void ChooseValueShowsItsDescriptionByDeclaredOrder() {
            using (var form = open()) {
                var cbSetting = control<ComboBox>(form, "cbSetting");
                var txtValueDescription = control<TextBox>(form, "txtValueDescription");
                cbSetting.Text = "EnableCopyPaste";
                control<ComboBox>(form, "cbValue").Text = "0";
                Assert.StartsWith("Do not enable the clipboard", txtValueDescription.Text);
                Assert.Equal("0", stored("Value"));

                // A setting without value descriptions shows none, not the last setting's.
                cbSetting.Text = "ColorScheme";
                Assert.Equal("", txtValueDescription.Text);
            }
        }

        // Answers Mono's modal dialog (a folder dialog or a message box) once it is open: selects
        // the first node of its tree, if it has one (the Desktop folder), then presses the named button.
        internal static void answerDialog(string button) {
            // Polls instead of waiting, because the caller's PerformClick blocks until the modal
            // dialog closes; the timer still ticks inside the dialog's message loop.
            var timer = new Timer { Interval = 200 };
            timer.Tick += (sender, e) => {
                var dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal);
                if (dialog == null) return;
                // Stopped before answering, so later ticks cannot press a button in the same or a
                // later dialog.
                timer.Stop();
                // Flattens the controls one level deep, each child's children plus the child
                // itself, so buttons inside a panel are found.
                var controls = dialog.Controls.Cast<Control>().SelectMany(c => c.Controls.Cast<Control>().Concat(new[] { c })).ToList();
                foreach (var tree in controls.OfType<TreeView>()) {
                    tree.SelectedNode = tree.Nodes[0];
                }
                controls.OfType<Button>().First(b => b.Text == button).PerformClick();
            };
            timer.Start();
        }

        [Fact]
        public void SelectFolderTakesTheChosenPathOnlyOnOk() {
            Registry.SetValue(Key, "ProfilesPath", "/tmp/before");
            using (var form = open()) {
                var txtProfilesFolder = control<TextBox>(form, "txtProfilesFolder");
                var btnSelectFolder = control<Button>(form, "btnSelectFolder");
                // Armed before the click, since the click returns only after the dialog is
                // answered.
                answerDialog("Cancel");
                btnSelectFolder.PerformClick();
                Assert.Equal("/tmp/before", txtProfilesFolder.Text);
                Assert.Equal("/tmp/before", stored("ProfilesPath"));

                answerDialog("OK");
                btnSelectFolder.PerformClick();
                // OK takes the selected first node's folder and stores it as the new profiles
                // path.
                Assert.Equal(Environment.GetFolderPath(Environment.SpecialFolder.Desktop), txtProfilesFolder.Text);
                Assert.Equal(txtProfilesFolder.Text, stored("ProfilesPath"));
            }
        }
    }
}
