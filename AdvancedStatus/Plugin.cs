/*
 * Tracks a completion percentage for each to-do item, keyed by the item's Guid in an in-memory
 * "Items" table, and shows it through a StatusControl on the main list and, optionally, a new one
 * on the detail window. Selection and modification events from the communicator refresh the main
 * control, which finds or creates the item's row. Edits on a control write back to the row and set
 * the item's Done flag exactly when the value is 100. The table is rebuilt and read from a
 * "_files" folder beside the to-do file after each load, and written there after each save. Two
 * menu toggles choose where the control appears and are saved to a per-user settings XML file.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.IO;
namespace AdvancedStatus
{
	public class Plugin : ToDo.Plugin.PluginBase
	{
		/// <summary>
		/// Main-list control shared across selection changes; its AssociatedRow is repointed to the
		/// selected item's row on each refresh.
		/// </summary>
		protected  StatusControl pCtl;
		/// <summary>
		/// Holds one "Items" table of ItemGuid/PercentComplete rows and is replaced wholesale by
		/// pReloadDS.
		/// </summary>
		protected  DataSet pDS;
		protected  ToDo.Plugin.MenuItem pMenuItem;
		protected  System.Windows.Forms.MenuItem pMnuOnMaster;
		protected  System.Windows.Forms.MenuItem pMnuOnDetails;
		private DataSet pDsSettings;
		private string pFileCfg;

		public Plugin(ToDo.Plugin.IComunicator parComunicator)
			:base(parComunicator)
		{
			// Runs before pCtl is created, so pReloadDS skips clearing the control's row here.
			pReloadDS();
			pCtl = new StatusControl();
			parComunicator.SelectedItemChanged += new EventHandler(pUpdate);
			parComunicator.SelectedItemModified += new EventHandler(pUpdate);
			parComunicator.AfterLoad += new EventHandler(AfterLoad);
			parComunicator.AfterSave += new EventHandler(AfterSave);
			pCtl.ValueChanged += new EventHandler(ValueChanged);

			pMenuItem = new ToDo.Plugin.MenuItem();
			pMenuItem.Where = ToDo.Plugin.MenuType.Tools;
			
			pMenuItem.mItem = new System.Windows.Forms.MenuItem("AdvancedStatus");
			pMnuOnMaster = new System.Windows.Forms.MenuItem("Show on the ToDo list");
			pMnuOnMaster.Checked = true;
			pMnuOnMaster.Click += new EventHandler(pMnuOnMaster_Click);
			pMenuItem.mItem.MenuItems.Add(pMnuOnMaster);
			pMnuOnDetails = new System.Windows.Forms.MenuItem("Show on the detail window");
			pMnuOnDetails.Checked = false;
			pMnuOnDetails.Click += new EventHandler(pMnuOnDetails_Click);
			pMenuItem.mItem.MenuItems.Add(pMnuOnDetails);

			pFileCfg = Application.LocalUserAppDataPath +@"\advancedstatus.xml";
			pDsSettings = new DataSet("AdvancedStatus");
			DataTable T = new DataTable("Settings");
			T.Columns.Add(new DataColumn("ShowOnMaster", typeof(bool)));
			T.Columns.Add(new DataColumn("ShowOnDetail", typeof(bool)));
			pDsSettings.Tables.Add(T);

			// An unreadable file is ignored, which leaves the table empty so the defaults below
			// apply.
			if (File.Exists(pFileCfg))
				try {pDsSettings.ReadXml(pFileCfg);}
				catch{}

			T = pDsSettings.Tables["Settings"];

			// Row 0 must exist after this block, because both menu click handlers write to it
			// without checking.
			if (T.Rows.Count > 0)
			{
				pMnuOnMaster.Checked = (bool)T.Rows[0]["ShowOnMaster"];
				pMnuOnDetails.Checked = (bool)T.Rows[0]["ShowOnDetail"];
				pCtl.Visible = pMnuOnMaster.Checked;
			}
			else
			{
				// Defaults are added only in memory; the file is first written when a menu item is
				// toggled.
				DataRow R = T.NewRow();
				R["ShowOnMaster"] = true;
				R["ShowOnDetail"] = false;
				T.Rows.Add(R);
			}
		}

		private void pMnuOnMaster_Click(object sender, System.EventArgs e)
		{
			// Flips the check mark, applies it to the control and saves the settings file at once.
			pMnuOnMaster.Checked =! pMnuOnMaster.Checked;
			pCtl.Visible = pMnuOnMaster.Checked;
			pDsSettings.Tables["Settings"].Rows[0]["ShowOnMaster"] = pMnuOnMaster.Checked;
			pDsSettings.WriteXml(pFileCfg);
		}

		private void pMnuOnDetails_Click(object sender, System.EventArgs e)
		{
			pMnuOnDetails.Checked =! pMnuOnDetails.Checked;
			pDsSettings.Tables["Settings"].Rows[0]["ShowOnDetail"] = pMnuOnDetails.Checked;
			pDsSettings.WriteXml(pFileCfg);
		}

		public override string getPluginName()
		{
			return "Advanced Status 1.0 by Jamie Doe\r\nAllows you to set a completion percentage for each task.";
		}

		private void pReloadDS()
		{
			// definizione del dataset
			pDS = new DataSet("advancedstatus");
			DataTable T = new DataTable("Items");
			T.Columns.Add(new DataColumn("ItemGuid", typeof(Guid)));
			T.Columns.Add(new DataColumn("PercentComplete", typeof(int)));
			pDS.Tables.Add(T);
			// Clears the control's row so it no longer points into the discarded table.
			if (pCtl != null)
			{
				pCtl.AssociatedRow = null;
			}

		}

		public override ToDo.Plugin.MenuItem[] getAdditionalMenus()
		{
			ToDo.Plugin.MenuItem[] Items = new ToDo.Plugin.MenuItem[1];
			Items[0] = pMenuItem;
			return Items;
		}

		
		public override Control[] getAdditionalControls()
		{
			Control[] T = new Control[1];
			T[0] = pCtl;
			return T;
		}

		public override Control[] getAdditionalDetailControls()
		{
			if (pMnuOnDetails.Checked)
			{
				// Builds a new control on each call, bound to the item selected at that moment and
				// filled from its row.
				StatusControl pDetCtl = new StatusControl();
				pDetCtl.ToDoItem = this.Comunicator.SelectedItem;
				// The detail control's value is committed when its handle is destroyed, not on
				// each edit.
				pDetCtl.HandleDestroyed += new EventHandler(DtlCtl_Removed);
				pUpdateControl(pDetCtl, pDetCtl.ToDoItem);
				Control[] T = new Control[1];
				T[0] = pDetCtl;
				return T;
			}
			else 
				return base.getAdditionalControls ();
		}

		private void DtlCtl_Removed(object sender, EventArgs e)
		{
			StatusControl ctl = (StatusControl) sender;
			// Commits only when Tag holds true, then refreshes the main control so it shows the
			// same value.
			if (ctl.Tag != null && (bool)ctl.Tag)
			{
				ctl.AssociatedRow["PercentComplete"] = ctl.Value;
				if (ctl.ToDoItem.Done != (ctl.Value == 100))
					ctl.ToDoItem.Done = (ctl.Value == 100);
				this.pUpdateControl(this.pCtl, this.Comunicator.SelectedItem);
			}
		}
		
		private void pUpdateControl(StatusControl parCtl, ToDo.Plugin.IToDoItem parItem)
		{
			if (parItem != null)
			{
				// cerco l'item...
				DataRow[] Rows = pDS.Tables["Items"].Select("ItemGuid='"+parItem.Guid.ToString()+"'");
				if (Rows.Length > 0)
				{
					parCtl.AssociatedRow = Rows[0];
					// A done item is forced to 100, overriding a stored lower value: stored 40
					// with Done set gives 100 in both the row and the control.
					if (parItem.Done) parCtl.AssociatedRow["PercentComplete"] = 100;
					parCtl.SetValue((int)parCtl.AssociatedRow["PercentComplete"]);

				}
				else
				{
					// For an unseen item the row starts at 100 if done and 0 otherwise, and it is
					// added to the table so that later edits and saves include it.
					parCtl.AssociatedRow = pDS.Tables["Items"].NewRow();
					parCtl.AssociatedRow["ItemGuid"] = parItem.Guid;
					if (parItem.Done)
						parCtl.SetValue(100);
					else
						parCtl.SetValue(0);
					parCtl.AssociatedRow["PercentComplete"] = parCtl.Value;
					pDS.Tables["Items"].Rows.Add(parCtl.AssociatedRow);
				}
				parCtl.StatusColor = parItem.GetColor();
			}
		}

		protected void pUpdate(object s, EventArgs e)
		{
			pUpdateControl(pCtl, this.Comunicator.SelectedItem);
		}

		protected void ValueChanged(object s, EventArgs e)
		{
			StatusControl ctl = (StatusControl)s;
			// Writes are skipped until a row is bound and an item is selected; a value of 100 sets
			// Done and 99 clears it, and the comparison avoids assigning an unchanged flag.
			if (ctl.AssociatedRow != null && this.Comunicator.SelectedItem != null)
			{
				ctl.AssociatedRow["PercentComplete"] = ctl.Value;
				if (this.Comunicator.SelectedItem.Done != (ctl.Value == 100))
					this.Comunicator.SelectedItem.Done = (ctl.Value == 100);
			}
		}

		protected void AfterLoad(object s, EventArgs e)
		{
			// Rebuilds even for an unnamed file, so percentages from the previous file don't carry
			// over.
			pReloadDS();
			if (this.Comunicator.FileName != "")
			{
				string fname;
				string dir = this.Comunicator.FileName;
				dir = dir.Substring(0,dir.LastIndexOf('.')) + "_files";
				fname = dir + @"\advancedstatus.xml";
				try 
				{
					pDS.ReadXml(fname);
				}
				catch {}
			}
		}

		protected void AfterSave(object s, EventArgs e)
		{
			if (this.Comunicator.FileName != "")
			{
				string fname;
				string dir = this.Comunicator.FileName;
				dir = dir.Substring(0,dir.LastIndexOf('.')) + "_files";
				// The folder is created on the first save, and only the rows are written, without
				// an inline schema.
				if (!Directory.Exists(dir)) Directory.CreateDirectory(dir);
				fname = dir + @"\advancedstatus.xml";
				try 
				{
					pDS.WriteXml(fname, System.Data.XmlWriteMode.IgnoreSchema);
				}
				catch (Exception ex)
				{
					// A save failure is reported to the user instead of being thrown to the
					// caller.
					MessageBox.Show("The completion percentages could not be saved:\r\n" + ex.Message, "AdvancedStatus", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
		}
	}
}
