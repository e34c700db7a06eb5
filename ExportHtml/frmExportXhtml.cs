/*
 * A modal dialog that collects an output file name, a page title and a style for the HTML export.
 * Its constructor replaces the designer's list entries with the .css files found in the plugin
 * folder. Picking a style loads a matching preview image. Export closes the dialog with OK only
 * when a file name is given, and the caller then reads FileName, ExpTitle and FileCss.
 */
using System;
using System.IO;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;

namespace ExportHtml
{
    public class frmExportXhtml : Form
    {
        private Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.CheckBox SwiDesc;   
        private System.Windows.Forms.CheckBox swiDone;
        private System.Windows.Forms.TextBox txFileName;
        private System.Windows.Forms.CheckBox SwiExp;
        private TextBox txTitle;
        private System.Windows.Forms.Button pulExp;
        private Panel panel1;
        private System.Windows.Forms.Button pulBrowse;
        private SaveFileDialog sfd;
        private System.Windows.Forms.Button pulAnn;
        private PictureBox picPreview;
        private ListBox lstStyle;

        public frmExportXhtml()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // Styles are found by listing *.css in the plugin folder. Entry 0 is always "<no
            // style>", so list index n maps to file n-1 and index 0 means none.
            String vDir = Application.StartupPath + "\\plugins\\exporthtml";
            // If the folder does not exist, GetFiles throws and nothing here catches it, so the
            // dialog cannot be created.
            String[] vFiles = Directory.GetFiles(vDir, "*.css");

            // Clearing drops the two placeholder entries added in InitializeComponent, so the list
            // holds only the no-style entry and the real files.
            lstStyle.Items.Clear();
            lstStyle.Items.Add("<no style>");
            foreach(string vFile in vFiles)
            {
                lstStyle.Items.Add(StripPathAndExtension(vFile));
            }
            // Moving from -1 to 0 raises SelectedIndexChanged, which sets the preview to none.
            lstStyle.SelectedIndex = 0;
        }

        /// <summary>
        /// Drops the folder and the last extension, e.g. "C:\\app\\plugins\\exporthtml\\blue.css"
        /// becomes "blue". A name starting with a dot keeps its text.
        /// </summary>
        protected string StripPathAndExtension(string parPath)
        {
            parPath = Path.GetFileName(parPath);
            // Example: "dark.blue.css" is cut at its last dot to "dark.blue", while ".css" has its
            // first dot at 0 and is returned unchanged.
            if (parPath.IndexOf(".") > 0) { parPath = parPath.Substring(0, parPath.LastIndexOf(".")); }
            return parPath;
        }

        public string FileName
        {
            get { return txFileName.Text; }
        }

        public string ExpTitle
        {
            get { return txTitle.Text; }
        }

        /// <summary>
        /// Index 0 is the no-style entry, not a style file.
        /// </summary>
        public int Style
        {
            get { return lstStyle.SelectedIndex; }
        }

        /// <summary>
        /// These three check boxes are hidden, so the getters return the designer defaults: Expand
        /// and ExportDone true, ExportDescriptions false.
        /// </summary>
        public bool Expand
        {
            get { return SwiExp.Checked; }
        }

        public bool ExportDescriptions
        {
            get { return SwiDesc.Checked; }
        }

        public bool ExportDone
        {
            get { return swiDone.Checked; }
        }

        /// <summary>
        /// Rebuilds the path from the displayed name, so the list text must match a file name in
        /// the plugin folder.
        /// </summary>
        public string FileCss
        {
            get {
                // Both -1 (nothing selected) and 0 (the no-style entry) fall through to the empty
                // string, which the exporter reads as no style.
                if (lstStyle.SelectedIndex > 0)
                {
                    return String.Format("{0}\\plugins\\exporthtml\\{1}.css",
                        Application.StartupPath, lstStyle.SelectedItem);
                }
                return "";
            }
        }

        private void InitializeComponent()
        {
            ResourceManager resources = new System.Resources.ResourceManager(typeof(frmExportXhtml));
            this.lstStyle = new System.Windows.Forms.ListBox();
            this.picPreview = new System.Windows.Forms.PictureBox();
            this.pulAnn = new System.Windows.Forms.Button();
            this.sfd = new System.Windows.Forms.SaveFileDialog();
            this.pulBrowse = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.pulExp = new System.Windows.Forms.Button();
            this.txTitle = new System.Windows.Forms.TextBox();
            this.SwiExp = new System.Windows.Forms.CheckBox();
            this.txFileName = new System.Windows.Forms.TextBox();
            this.swiDone = new System.Windows.Forms.CheckBox();
            this.SwiDesc = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // lstStyle
            // 
            this.lstStyle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.lstStyle.IntegralHeight = false;
            this.lstStyle.Items.AddRange(new object[] {
                                                          "No Style",
                                                          "Decreasing font size"});
            this.lstStyle.Location = new System.Drawing.Point(8, 104);
            this.lstStyle.Name = "lstStyle";
            this.lstStyle.Size = new System.Drawing.Size(200, 224);
            this.lstStyle.TabIndex = 4;
            this.lstStyle.SelectedIndexChanged += new System.EventHandler(this.LstStyleSelectedIndexChanged);
            // 
            // picPreview
            // 
            this.picPreview.Location = new System.Drawing.Point(0, 0);
            this.picPreview.Name = "picPreview";
            this.picPreview.Size = new System.Drawing.Size(112, 80);
            this.picPreview.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.picPreview.TabIndex = 0;
            this.picPreview.TabStop = false;
            // 
            // pulAnn
            // 
            this.pulAnn.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
            this.pulAnn.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.pulAnn.Location = new System.Drawing.Point(320, 336);
            this.pulAnn.Name = "pulAnn";
            this.pulAnn.Size = new System.Drawing.Size(80, 24);
            this.pulAnn.TabIndex = 7;
            this.pulAnn.Text = " &Cancel ";
            this.pulAnn.Click += new System.EventHandler(this.PulAnnClick);
            // 
            // sfd
            // 
            this.sfd.Filter = "HTML Files (.htm, .html) |*.html;*.htm";
            this.sfd.Title = "Save as HTML...";
            // 
            // pulBrowse
            // 
            this.pulBrowse.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
            this.pulBrowse.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.pulBrowse.Location = new System.Drawing.Point(328, 22);
            this.pulBrowse.Name = "pulBrowse";
            this.pulBrowse.Size = new System.Drawing.Size(72, 24);
            this.pulBrowse.TabIndex = 2;
            this.pulBrowse.Text = " Browse... ";
            this.pulBrowse.Click += new System.EventHandler(this.PulBrowseClick);
            // 
            // panel1
            // 
            this.panel1.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right);
            this.panel1.AutoScroll = true;
            this.panel1.BackColor = System.Drawing.SystemColors.Window;
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel1.Controls.Add(this.picPreview);
            this.panel1.Location = new System.Drawing.Point(216, 104);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(184, 224);
            this.panel1.TabIndex = 5;
            // 
            // pulExp
            // 
            this.pulExp.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
            this.pulExp.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.pulExp.Location = new System.Drawing.Point(232, 336);
            this.pulExp.Name = "pulExp";
            this.pulExp.Size = new System.Drawing.Size(80, 24);
            this.pulExp.TabIndex = 6;
            this.pulExp.Text = " &Export ";
            this.pulExp.Click += new System.EventHandler(this.PulExpClick);
            // 
            // txTitle
            // 
            this.txTitle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txTitle.Location = new System.Drawing.Point(8, 64);
            this.txTitle.Name = "txTitle";
            this.txTitle.Size = new System.Drawing.Size(392, 21);
            this.txTitle.TabIndex = 8;
            this.txTitle.Text = "My To Do List";
            // 
            // SwiExp
            // 
            this.SwiExp.Checked = true;
            this.SwiExp.CheckState = System.Windows.Forms.CheckState.Checked;
            this.SwiExp.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.SwiExp.Location = new System.Drawing.Point(8, 336);
            this.SwiExp.Name = "SwiExp";
            this.SwiExp.Size = new System.Drawing.Size(112, 16);
            this.SwiExp.TabIndex = 10;
            this.SwiExp.Text = "Expand all";
            this.SwiExp.Visible = false;
            // 
            // txFileName
            // 
            this.txFileName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txFileName.Location = new System.Drawing.Point(8, 24);
            this.txFileName.Name = "txFileName";
            this.txFileName.Size = new System.Drawing.Size(320, 21);
            this.txFileName.TabIndex = 0;
            this.txFileName.Text = "";
            // 
            // swiDone
            // 
            this.swiDone.Checked = true;
            this.swiDone.CheckState = System.Windows.Forms.CheckState.Checked;
            this.swiDone.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.swiDone.Location = new System.Drawing.Point(8, 352);
            this.swiDone.Name = "swiDone";
            this.swiDone.Size = new System.Drawing.Size(120, 16);
            this.swiDone.TabIndex = 12;
            this.swiDone.Text = "Export done items";
            this.swiDone.Visible = false;
            // 
            // SwiDesc
            // 
            this.SwiDesc.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.SwiDesc.Location = new System.Drawing.Point(136, 344);
            this.SwiDesc.Name = "SwiDesc";
            this.SwiDesc.Size = new System.Drawing.Size(88, 16);
            this.SwiDesc.TabIndex = 11;
            this.SwiDesc.Text = "Export extended descriptions";
            this.SwiDesc.Visible = false;
            // 
            // label1
            // 
            this.label1.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.label1.Location = new System.Drawing.Point(8, 8);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(168, 16);
            this.label1.TabIndex = 1;
            this.label1.Text = "File name:";
            // 
            // label2
            // 
            this.label2.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.label2.Location = new System.Drawing.Point(8, 88);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(160, 16);
            this.label2.TabIndex = 3;
            this.label2.Text = "Select the export style...";
            // 
            // label3
            // 
            this.label3.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.label3.Location = new System.Drawing.Point(8, 48);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(168, 16);
            this.label3.TabIndex = 9;
            this.label3.Text = "Page title:";
            // 
            // frmExportXhtml
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
            this.ClientSize = new System.Drawing.Size(408, 363);
            this.Controls.Add(this.swiDone);
            this.Controls.Add(this.SwiDesc);
            this.Controls.Add(this.SwiExp);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.txTitle);
            this.Controls.Add(this.pulAnn);
            this.Controls.Add(this.pulExp);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.lstStyle);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.pulBrowse);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.txFileName);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "frmExportXhtml";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "HTML Export wizard";
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        private void PulBrowseClick(object sender, System.EventArgs e)
        {
            if (sfd.ShowDialog() == DialogResult.OK)
            {
                // The picked path replaces any typed text; the dialog's filter shows only .html
                // and .htm files.
                txFileName.Text = sfd.FileName;
            }
        }

        private void PulAnnClick(object sender, System.EventArgs e)
        {
            // With a Cancel result, the exporter writes nothing.
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// DialogResult is set only when a file name is given, so the dialog stays open otherwise
        /// and the caller never gets OK with an empty name.
        /// </summary>
        private void PulExpClick(object sender, System.EventArgs e)
        {
            if (txFileName.Text == "") { MessageBox.Show("Please choose a filename.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning); return; }
            // Setting DialogResult on a modal form ends ShowDialog with OK.
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// The preview is a .png with the same base name as the style. A missing or unreadable
        /// image is ignored and the previous picture stays shown.
        /// </summary>
        private void LstStyleSelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (lstStyle.SelectedIndex > 0)
            {
                // Example: selecting "blue" loads plugins\exporthtml\blue.png under the
                // application folder.
                try {picPreview.Image = System.Drawing.Image.FromFile(Path.Combine(Application.StartupPath, "plugins", "exporthtml", lstStyle.SelectedItem + ".png"));}
                catch {}
            }
            else
            {
                // The no-style entry has no preview, so the picture is cleared.
                picPreview.Image = null;
            }
        }
    }
}
