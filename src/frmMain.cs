/*
 * Shows a form where a setting name and a value are picked from fixed lists and then written into
 * every *.prf file in a chosen folder. The constructor fills a shared list of Setting entries and
 * loads their names into the setting combo box. It then restores the last setting, value and
 * folder from the current user's registry. Picking a setting refills the value combo box from that
 * entry's values, and picking a value shows the matching description. Both handlers save their
 * choice back to the registry as they run. The Apply button walks the folder's profiles and writes
 * the current pair into each one through IniFile.
 */
namespace UpdatePowerWebProfiles {
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;
    using System.IO;
    using Microsoft.Win32;

    public class frmMain : System.Windows.Forms.Form {
        /// <summary>
        /// Static, so one list is shared by every frmMain instance; the constructor appends the
        /// entries each time it runs, and getSetting searches the list by name.
        /// </summary>
        static List<Setting> settings = new List<Setting>();

        private Label label1;
        private ComboBox cbSetting;
        private Label label2;
        private TextBox txtDescription;
        private TextBox txtValueDescription;
        private ComboBox cbValue;
        private Button btnApply;
        private Label label3;
        private TextBox txtProfilesFolder;
        private Button btnSelectFolder;

        /// <summary>
        /// Returns the first entry whose Name equals the text exactly, case included. First throws
        /// InvalidOperationException when nothing matches, so both handlers rely on cbSetting.Text
        /// holding one of the listed names.
        /// </summary>
        private Setting getSetting(string name) {
            return settings.Where(m => m.Name == name).First();
        }
        /// <summary>
        /// Stays null here because InitializeComponent creates no container, and Dispose checks for
        /// that.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        public frmMain() {
            // Must run first: the combo boxes and text boxes used below are null until it creates
            // them. It also wires the SelectedIndexChanged handlers that the later Text
            // assignments can trigger.
            InitializeComponent();
            // DownloadDocumentWithRefs
            settings.Add(new Setting {
                Name = "DownloadDocumentWithRefs", Description = "",
                values = new string[] { "1", "0" },
                valueDescriptions = new string[] { "When PowerWeb commands download documents to Local Workspace, also download referenced document",
                                                   "When PowerWeb commands download documents to Local Workspace, do not download referenced document" }
            });
            // UseDocumentMimeType
            settings.Add(new Setting {
                Name = "UseDocumentMimeType", Description = "",
                values = new string[] { "1", "0" },
                valueDescriptions = new string[] { "When documents are downloaded to Local Workspace by PowerWeb, open the document immediately using the registered Windows MIME application",
                                                   "When documents are downloaded to Local Workspace by PowerWeb, do not open the document" }
            });
            // UpdateThumbnailOnCheckin
            settings.Add(new Setting {
                Name = "UpdateThumbnailOnCheckin", Description = "",
                values = new string[] { "1", "0" },
                valueDescriptions = new string[] { "Update thumbnail images when documents are released from under change by PowerWeb",
                                                   "Do not update thumbnail images when documents are released from under change by PowerWeb" }
            });
            // UpdateThumbnailOnCreate
            settings.Add(new Setting {
                Name = "UpdateThumbnailOnCreate", Description = "",
                values = new string[] { "1", "0" },
                valueDescriptions = new string[] { "Create thumbnail images when documents are imported by PowerWeb",
                                                   "Do not create thumbnail images when documents are imported by PowerWeb" }
            });
            // LockOnCheckOut
            settings.Add(new Setting {
                Name = "LockOnCheckOut", Description = "",
                values = new string[] { "1", "0" },
                valueDescriptions = new string[] { "Documents are locked in the user's local workspace after workflow actions that allow the documents to be edited",
                                                   "Documents are not locked in the user's local workspace after workflow actions that allow the documents to be edited" }
            });
            // SaveLastLocation
            settings.Add(new Setting {
                Name = "SaveLastLocation", Description = "",
                values = new string[] { "0", "1" },
                valueDescriptions = null
            });
            // ItemsPerCall
            settings.Add(new Setting {
                Name = "ItemsPerCall", Description = "",
                values = null,
                valueDescriptions = new string[] { "Number of documents per page"}
            });
            // EnableCopyPaste
            settings.Add(new Setting {
                Name = "EnableCopyPaste", Description = "",
                values = new string[] { "1", "0" },
                valueDescriptions = new string[] { "Enable the clipboard Cut, Copy, and Paste command when PowerWeb is used", "Do not enable the clipboard Cut, Copy, and Paste command when PowerWeb is used." }
            });
            // EnableBaseLines
            settings.Add(new Setting {
                Name = "EnableBaseLines", Description = "",
                values = new string[] { "1", "0" },
                valueDescriptions = new string[] { "Enables viewing the vault at a baseline or specific date or time", "Do not enable viewing the vault at a baseline or specific date or time" }
            });
            // ViewRenditions
            settings.Add(new Setting {
                Name = "ViewRenditions", Description = "",
                values = new string[] { "1", "0" },
                valueDescriptions = new string[] { "Document renditions are shown by default", "The native document is shown by default" }
            });
            // SiteCache
            settings.Add(new Setting {
                Name = "SiteCache", Description = "",
                values = new string[] { "1", "0" },
                valueDescriptions = new string[] { "All PowerWeb sessions will use the site cache that is specified for the Site Cache URL option in the user's preferences",
                                                   "No site cache will be used"
                }
            });
            // ViewPanel
            settings.Add(new Setting {
                Name = "ViewPanel", Description = "",
                values = new string[] { "1", "0" },
                valueDescriptions = new string[] { "The view bar is available in PowerWeb",
                                                   "The view bar is hidden"
                }
            });
            // AddRoleAssignmentsInDialog
            settings.Add(new Setting {
                Name = "AddRoleAssignmentsInDialog", Description = "",
                values = new string[] { "1", "0" },
                valueDescriptions = new string[] { "Enable advanced dialog box for assigning roles to a folder", "Disable advanced dialog box for assigning roles to a folder" }
            });
            // SelectUserDialogThreshold
            settings.Add(new Setting {
                Name = "SelectUserDialogThreshold", Description = "The number of users at which to show an advanced Select User (to-do) dialog box for workflow transition", values = null,
                valueDescriptions = null
            });
            // ProjectsFolderTree
            settings.Add(new Setting {
                Name = "ProjectsFolderTree", Description = "",
                values = new string[] { "1", "0" },
                valueDescriptions = new string[] { "The user is allowed to navigate a folder tree to select the destination folder", "The user is not allowed to navigate a folder tree to select the destination folder" }
            });
            // Datalist
            settings.Add(new Setting {
                Name = "Datalist", Description = "",
                values = new string[] { "1", "0" },
                valueDescriptions = new string[] { "An alternative drop-down control for lookup lists that provides type-ahead value matching is shown",
                                                   "A standard drop-down control is shown"
                }
            });
            // TimeZone
            settings.Add(new Setting {
                Name = "TimeZone", Description = "",
                values = null,
                valueDescriptions = new string[] { "Time zone for the users" }
            });
            // ColorScheme
            settings.Add(new Setting {
                Name = "ColorScheme", Description = "",
                values = new string[] {"Beltatra", "GarveTia", "Classic", "Windows10" },
                valueDescriptions = null
            });
            // UseColorScheme
            settings.Add(new Setting {
                Name = "UseColorScheme", Description = "",
                values = new string[] { "0", "1" },
                valueDescriptions = new string[] { "" }
            });
            // Language
            settings.Add(new Setting {
                Name = "Language", Description = "",
                values = new string[] { "en-US", "de", "fr", "it", "pt-BR", "es", "fi", "pl", "sv", "zh-CN", "ja" },
                valueDescriptions = new string[] { "English", "Deutsch", "Français", "Italiano", "Portugues do Brasil", "Español", "Suomen", "Polski", "Svenska", "中文（简体）", "日本語" }
            });
            // Locale
            settings.Add(new Setting {
                Name = "Locale", Description = "",
                values = null,
                valueDescriptions = null
            });

            // Populate combobox controls
            cbSetting.Items.Clear();
            // cbSetting is Sorted, so names appear alphabetically rather than in the order they
            // were added above.
            foreach (var setting in settings) {
                cbSetting.Items.Add(setting.Name);
            }
            // Assigning a known name here can select that item and raise
            // cbSetting_SelectedIndexChanged, which refills cbValue and resets it to its first
            // item, and that item is stored under Value. The saved value is therefore read before
            // the setting is assigned, and restored after it.
            string value = (string)Registry.GetValue("HKEY_CURRENT_USER\\SOFTWARE\\Teldavio\\AutoManager Meridian\\Tools\\UpdatePowerWebProfiles", "Value", "");
            cbSetting.Text = (string)Registry.GetValue("HKEY_CURRENT_USER\\SOFTWARE\\Teldavio\\AutoManager Meridian\\Tools\\UpdatePowerWebProfiles", "Setting", "");
            cbValue.Text = value;
            // When the key itself is missing, GetValue returns null instead of the default and the
            // text box then reads as empty, so the next line supplies the path. This also replaces
            // the designer's initial folder text.
            txtProfilesFolder.Text = (string)Registry.GetValue("HKEY_CURRENT_USER\\SOFTWARE\\Teldavio\\AutoManager Meridian\\Tools\\UpdatePowerWebProfiles", "ProfilesPath", @"C:\inetpub\AMM\Templates");
            if (txtProfilesFolder.Text == "") txtProfilesFolder.Text = @"C:\inetpub\AMM\Templates";
        }

        /// <summary>
        /// Raised when a setting is chosen, including by the constructor's Text assignment. It
        /// shows the setting's description, clears the old value description, saves the setting
        /// name and then rebuilds cbValue. A setting whose values are null leaves cbValue with no
        /// items.
        /// </summary>
        private void cbSetting_SelectedIndexChanged(object sender, EventArgs e) {
            var setting = getSetting(cbSetting.Text);
            txtDescription.Text = setting.Description;
            txtValueDescription.Text = "";
            Registry.SetValue("HKEY_CURRENT_USER\\SOFTWARE\\Teldavio\\AutoManager Meridian\\Tools\\UpdatePowerWebProfiles", "Setting", cbSetting.Text);

            cbValue.Items.Clear();
            if (setting.values != null) {
                foreach (var value in setting.values) {
                    cbValue.Items.Add(value);
                    // Because cbValue is Sorted, Items[0] is the alphabetically first value, not
                    // values[0]. For { "1", "0" } the items end as "0", "1" and the box shows "0";
                    // for ColorScheme it shows "Beltatra". Each assignment can select the item and
                    // raise cbValue_SelectedIndexChanged, which stores that value in the registry.
                    cbValue.Text = (string)cbValue.Items[0];
                }
            }
        }
        /// <summary>
        /// Saves the value text, then maps it to a description by its position in the entry's
        /// unsorted values array, not by its position in cbValue.
        /// </summary>
        private void cbValue_SelectedIndexChanged(object sender, EventArgs e) {
            var setting = getSetting(cbSetting.Text);
            Registry.SetValue("HKEY_CURRENT_USER\\SOFTWARE\\Teldavio\\AutoManager Meridian\\Tools\\UpdatePowerWebProfiles", "Value", cbValue.Text);
            if (setting.valueDescriptions != null && setting.values != null) {
                // Example: DownloadDocumentWithRefs with "0" gives index 1, which selects the
                // second description. A value that is not in values, such as typed text, gives -1
                // and no description is shown.
                int index = Array.IndexOf(setting.values, cbValue.Text);
                // The length check covers entries with fewer descriptions than values.
                // UseColorScheme has only one, so "1" (index 1) leaves the description box as it
                // was.
                if (index >= 0 && index < setting.valueDescriptions.Length) {
                    txtValueDescription.Text = setting.valueDescriptions[index];
                }
            }
        }

        /// <summary>
        /// Writes the same name/value pair, taken from the combo boxes' current text, into every
        /// matching file in the folder. A three-letter extension pattern such as *.prf also matches
        /// longer extensions that begin with prf.
        /// </summary>
        private void btnApply_Click(object sender, EventArgs e) {
            try {
                // Get list of profile (*.prf) files.
                string[] profiles = Directory.GetFiles(txtProfilesFolder.Text, "*.prf");

                // Files are updated one at a time in the order GetFiles returns them. If a write
                // throws, the loop stops: files already written keep the change and the rest are
                // left untouched.
                foreach (var profile in profiles) {
                    // Update prf with setting/value
                    var prf = new IniFile(profile);
                    // Nothing checks that cbValue.Text is one of the entry's values, so free text
                    // typed for ItemsPerCall, TimeZone or Locale is written as it stands.
                    prf.Write(cbSetting.Text, cbValue.Text, "");
                }
            } catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException || ex is ArgumentException) {
                // An empty or missing folder, or a file that can't be written, is reported.
                MessageBox.Show(ex.Message, Text);
            }
        }

        /// <summary>
        /// Only a path chosen through the dialog is saved to the registry. Text typed straight into
        /// txtProfilesFolder is used by Apply but is not remembered for the next start.
        /// </summary>
        private void btnSelectFolder_Click(object sender, EventArgs e) {
            FolderBrowserDialog dialog = new FolderBrowserDialog();
            DialogResult result = dialog.ShowDialog();
            if (result == DialogResult.OK) {
                txtProfilesFolder.Text = dialog.SelectedPath;
                Registry.SetValue("HKEY_CURRENT_USER\\SOFTWARE\\Teldavio\\AutoManager Meridian\\Tools\\UpdatePowerWebProfiles", "ProfilesPath", txtProfilesFolder.Text);
            }
        }
        /// <summary>
        /// Disposes the designer container when there is one, then lets the base form release its
        /// controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Creates and lays out the controls and wires their events. Both combo boxes are Sorted,
        /// which sets the order the user sees and decides which value cbValue starts on after a
        /// setting is picked.
        /// </summary>
        private void InitializeComponent() {
            this.label1 = new System.Windows.Forms.Label();
            this.cbSetting = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.txtDescription = new System.Windows.Forms.TextBox();
            this.txtValueDescription = new System.Windows.Forms.TextBox();
            this.cbValue = new System.Windows.Forms.ComboBox();
            this.btnApply = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.txtProfilesFolder = new System.Windows.Forms.TextBox();
            this.btnSelectFolder = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(23, 17);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(45, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Settings";
            // 
            // cbSetting
            // 
            this.cbSetting.FormattingEnabled = true;
            this.cbSetting.Location = new System.Drawing.Point(108, 17);
            this.cbSetting.Name = "cbSetting";
            this.cbSetting.Size = new System.Drawing.Size(216, 21);
            this.cbSetting.Sorted = true;
            this.cbSetting.TabIndex = 1;
            this.cbSetting.SelectedIndexChanged += new System.EventHandler(this.cbSetting_SelectedIndexChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(23, 77);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(34, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Value";
            // 
            // txtDescription
            // 
            this.txtDescription.Location = new System.Drawing.Point(330, 16);
            this.txtDescription.Multiline = true;
            this.txtDescription.Name = "txtDescription";
            this.txtDescription.ReadOnly = true;
            this.txtDescription.Size = new System.Drawing.Size(500, 44);
            this.txtDescription.TabIndex = 3;
            // 
            // txtValueDescription
            // 
            this.txtValueDescription.Location = new System.Drawing.Point(330, 77);
            this.txtValueDescription.Multiline = true;
            this.txtValueDescription.Name = "txtValueDescription";
            this.txtValueDescription.ReadOnly = true;
            this.txtValueDescription.Size = new System.Drawing.Size(500, 44);
            this.txtValueDescription.TabIndex = 4;
            // 
            // cbValue
            // 
            this.cbValue.FormattingEnabled = true;
            this.cbValue.Location = new System.Drawing.Point(108, 77);
            this.cbValue.Name = "cbValue";
            this.cbValue.Size = new System.Drawing.Size(216, 21);
            this.cbValue.Sorted = true;
            this.cbValue.TabIndex = 5;
            this.cbValue.SelectedIndexChanged += new System.EventHandler(this.cbValue_SelectedIndexChanged);
            // 
            // btnApply
            // 
            this.btnApply.Location = new System.Drawing.Point(108, 174);
            this.btnApply.Name = "btnApply";
            this.btnApply.Size = new System.Drawing.Size(139, 23);
            this.btnApply.TabIndex = 6;
            this.btnApply.Text = "Apply to all profiles";
            this.btnApply.UseVisualStyleBackColor = true;
            this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(23, 148);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(70, 13);
            this.label3.TabIndex = 7;
            this.label3.Text = "Profiles folder";
            // 
            // txtProfilesFolder
            // 
            this.txtProfilesFolder.Location = new System.Drawing.Point(108, 148);
            this.txtProfilesFolder.Name = "txtProfilesFolder";
            this.txtProfilesFolder.Size = new System.Drawing.Size(722, 20);
            this.txtProfilesFolder.TabIndex = 8;
            this.txtProfilesFolder.Text = "C:\\Temp\\Profiles";
            // 
            // btnSelectFolder
            // 
            this.btnSelectFolder.Location = new System.Drawing.Point(836, 148);
            this.btnSelectFolder.Name = "btnSelectFolder";
            this.btnSelectFolder.Size = new System.Drawing.Size(66, 23);
            this.btnSelectFolder.TabIndex = 9;
            this.btnSelectFolder.Text = "Select...";
            this.btnSelectFolder.UseVisualStyleBackColor = true;
            this.btnSelectFolder.Click += new System.EventHandler(this.btnSelectFolder_Click);
            // 
            // frmMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(966, 204);
            this.Controls.Add(this.btnSelectFolder);
            this.Controls.Add(this.txtProfilesFolder);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.btnApply);
            this.Controls.Add(this.cbValue);
            this.Controls.Add(this.txtValueDescription);
            this.Controls.Add(this.txtDescription);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.cbSetting);
            this.Controls.Add(this.label1);
            this.Name = "frmMain";
            this.Text = "Update PowerWeb Profiles";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
