/*
 * Shows completion as a colored label, a progress bar and a percent spinner, all kept on one value
 * from 0 to 100. Clicks on the bar and edits in the spinner both go through the Value setter,
 * which calls SetValue and then raises ValueChanged. A flag set during SetValue makes the
 * spinner's handler ignore the change SetValue itself causes.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace AdvancedStatus
{
	/// <summary>
	/// Summary description for StatusControl.
	/// </summary>
	public class StatusControl : UserControl
	{
		private Label labPercent;
		private Label labColor;
		private ProgressBar pbCompletion;
		private NumericUpDown udPercent;

		// To know whether Value is changed by user or programmatically
		private bool pSwiSettingValue;

		// If this control belongs to the user interface
		// then ToDoItem is null
		// otherwise Listbox control must set it
		internal ToDo.Plugin.IToDoItem ToDoItem;

		// If this control belongs to the ColumnHeaderContextMenu
		// then AssociatedRow is null
		// otherwise Listbox control must set it
		internal System.Data.DataRow AssociatedRow;

		public StatusControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			pSwiSettingValue = false;
			ToDoItem = null;
			AssociatedRow = null;
		}
		
		protected override void OnParentChanged(EventArgs e)
		{
			if (Parent != null)
			{
				if (ToDoItem == null)
					Dock = DockStyle.Top;
				else
				{
					// Keeps equal margins on both sides, so a parent width of 300 with Left 4
					// gives a width of 292, and the anchor then stretches the control with its
					// parent.
					Width = Parent.Width - Left*2;
					Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
				}
				BackColor = Parent.BackColor;
			}
			base.OnParentChanged (e);
		}


		public event EventHandler ValueChanged;

		public Color StatusColor
		{
			get {return labColor.BackColor;}
			set
			{
				labColor.BackColor = value;
				labPercent.BackColor = value;
				udPercent.BackColor = value;
			
				labPercent.ForeColor = Color.White;
				udPercent.ForeColor = Color.White;
			}
		}

		public int Value
		{
			get {return pbCompletion.Value;}
			set
			{
				if (SetValue(value))
					if (ValueChanged != null)
						ValueChanged(this, EventArgs.Empty);
			}
		}
		
		/// <summary>
		/// Values outside 0 to 100 change nothing and return false, and a direct call raises no
		/// ValueChanged.
		/// </summary>
		public bool SetValue(int parValue)
		{
			if (parValue >= 0 && parValue <= 100)
			{
				pSwiSettingValue = true;
				try
				{
					// Writing the spinner fires UdPercentValueChanged at once, and the flag set
					// above keeps that handler from assigning Value again.
					pbCompletion.Value = parValue;
					udPercent.Value = parValue;
				}
				finally
				{
					pSwiSettingValue = false;
				}
				return true;
			}
			return false;
		}

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.udPercent = new System.Windows.Forms.NumericUpDown();
			this.pbCompletion = new System.Windows.Forms.ProgressBar();
			this.labColor = new System.Windows.Forms.Label();
			this.labPercent = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.udPercent)).BeginInit();
			this.SuspendLayout();
			// 
			// udPercent
			// 
			this.udPercent.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.udPercent.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.udPercent.Location = new System.Drawing.Point(328, 1);
			this.udPercent.Name = "udPercent";
			this.udPercent.Size = new System.Drawing.Size(88, 13);
			this.udPercent.TabIndex = 13;
			this.udPercent.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.udPercent.UpDownAlign = System.Windows.Forms.LeftRightAlignment.Left;
			this.udPercent.ValueChanged += new System.EventHandler(this.UdPercentValueChanged);
			// 
			// pbCompletion
			// 
			this.pbCompletion.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.pbCompletion.Location = new System.Drawing.Point(104, 0);
			this.pbCompletion.Name = "pbCompletion";
			this.pbCompletion.Size = new System.Drawing.Size(220, 16);
			this.pbCompletion.TabIndex = 12;
			this.pbCompletion.MouseMove += new System.Windows.Forms.MouseEventHandler(this.PbCompletionMouseMove);
			this.pbCompletion.MouseDown += new System.Windows.Forms.MouseEventHandler(this.PbCompletionMouseDown);
			// 
			// labColor
			// 
			this.labColor.Location = new System.Drawing.Point(4, 1);
			this.labColor.Name = "labColor";
			this.labColor.Size = new System.Drawing.Size(96, 14);
			this.labColor.TabIndex = 11;
			// 
			// labPercent
			// 
			this.labPercent.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.labPercent.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.labPercent.Location = new System.Drawing.Point(416, 1);
			this.labPercent.Name = "labPercent";
			this.labPercent.Size = new System.Drawing.Size(16, 14);
			this.labPercent.TabIndex = 7;
			this.labPercent.Text = "%";
			this.labPercent.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// StatusControl
			// 
			this.BackColor = System.Drawing.Color.White;
			this.Controls.Add(this.udPercent);
			this.Controls.Add(this.pbCompletion);
			this.Controls.Add(this.labColor);
			this.Controls.Add(this.labPercent);
			this.Name = "StatusControl";
			this.Size = new System.Drawing.Size(436, 16);
			((System.ComponentModel.ISupportInitialize)(this.udPercent)).EndInit();
			this.ResumeLayout(false);
		}

		private void PbCompletionMouseDown(object sender, MouseEventArgs e)
		{
			// Maps the click's x position to a percent, so x 110 on a 220-pixel bar gives 50,
			// while points right of the bar give more than 100 and SetValue rejects them.
			if (e.Button == MouseButtons.Left)
				Value = (int) ((float)e.X/pbCompletion.Width*100);
		}

		private void UdPercentValueChanged(object sender, EventArgs e)
		{
			if (!pSwiSettingValue)
				Value = (int)udPercent.Value;
		}

		private void PbCompletionMouseMove(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
				Value = (int) ((float)e.X/pbCompletion.Width*100);
		}
	}
}
