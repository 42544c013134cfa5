namespace UpdatePowerWebProfiles.Tests {
    using System.IO;
    using System.Windows.Forms;
    using Xunit;

    /// <summary>
    /// Apply to all profiles, through the form and IniFile as the program joins them.
    /// </summary>
    public class ApplyTests {
        // Opens the form on a new folder holding the given files, chooses EnableCopyPaste = 0 and
        // clicks Apply; returns the folder.
        static string apply(params string[] nameThenText) {
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            for (int i = 0; i < nameThenText.Length; i += 2) {
                File.WriteAllText(Path.Combine(folder, nameThenText[i]), nameThenText[i + 1]);
            }
            using (var form = new frmMain()) {
                form.Show();
                form.Controls["txtProfilesFolder"].Text = folder;
                form.Controls["cbSetting"].Text = "EnableCopyPaste";
                form.Controls["cbValue"].Text = "0";
                ((Button)form.Controls["btnApply"]).PerformClick();
            }
            return folder;
        }

        [Fact]
        public void ApplyWritesThePairIntoEveryProfileOnly() {
            string folder = apply("a.prf", "Datalist=1\nEnableCopyPaste=1\nViewPanel=0\n",
                                  "b.prf", "Datalist=1\n[Other]\nViewPanel=0\n",
                                  "c.txt", "EnableCopyPaste=1\n");
            Assert.Equal(new[] { "Datalist=1", "EnableCopyPaste=0", "ViewPanel=0" }, File.ReadAllLines(Path.Combine(folder, "a.prf")));
            Assert.Equal(new[] { "Datalist=1", "EnableCopyPaste=0", "[Other]", "ViewPanel=0" }, File.ReadAllLines(Path.Combine(folder, "b.prf")));
            Assert.Equal("EnableCopyPaste=1\n", File.ReadAllText(Path.Combine(folder, "c.txt")));

            // A missing folder is reported in a message box, not thrown out of the click handler.
            using (var form = new frmMain()) {
                form.Show();
                form.Controls["txtProfilesFolder"].Text = Path.Combine(folder, "missing");
                FormTests.answerDialog("OK");
                ((Button)form.Controls["btnApply"]).PerformClick();
            }
        }

        [Fact]
        public void ApplyMatchesTheKeyIgnoringCaseBeforeTheFirstHeaderOnly() {
            string folder = apply("a.prf", " ENABLECOPYPASTE = 1\n[Other]\nEnableCopyPaste=1\n");
            Assert.Equal(new[] { "EnableCopyPaste=0", "[Other]", "EnableCopyPaste=1" }, File.ReadAllLines(Path.Combine(folder, "a.prf")));
        }
    }
}
