// Stand-in for the host program (ToDo.exe), not the real one: the shortest host that creates the
// four plug-ins with itself as their IComunicator and joins all that they offer.
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using ToDo.Plugin;
using MenuItem = System.Windows.Forms.MenuItem;

namespace ToDo
{
	public class MainForm : Form, IComunicator
	{
		public event EventHandler SelectedItemChanged;
		public event EventHandler SelectedItemModified;
		public event EventHandler AfterLoad;
		public event EventHandler AfterSave;

		public PluginBase[] Plugins;
		private DataSet pDS;
		private DataTable pItems;
		private string pFileName;
		private TreeView trvItems;
		// True while the list is filled, so that no check or selection raises an event.
		private bool pSwiFilling;

		[STAThread]
		public static void Main(string[] parArgs)
		{
			Application.Run(new MainForm(parArgs.Length > 0 ? parArgs[0] : ""));
		}

		public MainForm(string parFileName)
		{
			pDS = new DataSet("ToDoList");
			pItems = pDS.Tables.Add("ToDoItems");
			pItems.Columns.Add("guid", typeof(Guid));
			pItems.Columns.Add("title", typeof(string));
			pItems.Columns.Add("level", typeof(int));
			pItems.Columns.Add("checked", typeof(bool));
			pItems.Columns.Add("priority", typeof(int));
			pFileName = "";

			Text = "ToDo";
			ClientSize = new Size(480, 320);
			trvItems = new TreeView();
			trvItems.Dock = DockStyle.Fill;
			trvItems.CheckBoxes = true;
			trvItems.HideSelection = false;
			trvItems.AfterSelect += new TreeViewEventHandler(trvItems_AfterSelect);
			trvItems.AfterCheck += new TreeViewEventHandler(trvItems_AfterCheck);
			trvItems.DoubleClick += new EventHandler(trvItems_DoubleClick);
			Controls.Add(trvItems);

			Plugins = new PluginBase[] {
				new AdvancedStatus.Plugin(this),
				new AutoBackup.Plugin(this),
				new ExportHtml.ExportHtml(this),
				new ExportTxt.Exporter(this) };

			MenuItem mnuExport = new MenuItem("&Export");
			MenuItem mnuTools = new MenuItem("&Tools");
			Menu = new MainMenu(new MenuItem[] {
				new MenuItem("&File", new MenuItem[] {
					new MenuItem("&Open...", new EventHandler(mnuOpen_Click)),
					new MenuItem("&Save", new EventHandler(mnuSave_Click)),
					new MenuItem("Save &As...", new EventHandler(mnuSaveAs_Click)),
					mnuExport,
					new MenuItem("E&xit", new EventHandler(mnuExit_Click)) }),
				mnuTools,
				new MenuItem("&?", new MenuItem[] {
					new MenuItem("&Plug-ins...", new EventHandler(mnuPlugins_Click)) }) });
			foreach (PluginBase P in Plugins)
			{
				foreach (ToDo.Plugin.MenuItem M in P.getAdditionalMenus())
					(M.Where == MenuType.Tools ? mnuTools : mnuExport).MenuItems.Add(M.mItem);
				// Docked above the list, which fills what is left.
				Controls.AddRange(P.getAdditionalControls());
			}

			OpenFile(parFileName);
		}

		public IToDoItem SelectedItem
		{
			get { return trvItems.SelectedNode == null ? null : new ToDoItem(trvItems.SelectedNode); }
		}

		public string FileName
		{
			get { return pFileName; }
		}

		public DataTable ToDoItems
		{
			get { return pItems; }
		}

		public Form ToDoForm
		{
			get { return this; }
		}

		/// <summary>
		/// Opens a list file, or the empty list for "".
		/// </summary>
		public void OpenFile(string parFileName)
		{
			pSwiFilling = true;
			trvItems.Nodes.Clear();
			pDS.Clear();
			if (parFileName != "") pDS.ReadXml(parFileName);
			pFileName = parFileName;
			TreeNode vLast = null;
			foreach (DataRow R in pItems.Rows)
			{
				TreeNode N = new TreeNode((string)R["title"]);
				N.Checked = (bool)R["checked"];
				N.Tag = R;
				// A task goes under the last task one level up.
				while (vLast != null && vLast.Level >= (int)R["level"])
					vLast = vLast.Parent;
				(vLast == null ? trvItems.Nodes : vLast.Nodes).Add(N);
				vLast = N;
			}
			trvItems.ExpandAll();
			pSwiFilling = false;
			Text = "ToDo - " + pFileName;
			if (AfterLoad != null) AfterLoad(this, EventArgs.Empty);
			if (trvItems.Nodes.Count > 0) trvItems.SelectedNode = trvItems.Nodes[0];
		}

		public void SaveFile(string parFileName)
		{
			pDS.WriteXml(parFileName);
			pFileName = parFileName;
			Text = "ToDo - " + pFileName;
			if (AfterSave != null) AfterSave(this, EventArgs.Empty);
		}

		/// <summary>
		/// The detail window of the selected task, with every plug-in's detail controls.
		/// </summary>
		public DetailForm CreateDetailForm()
		{
			List<Control> vControls = new List<Control>();
			foreach (PluginBase P in Plugins)
				vControls.AddRange(P.getAdditionalDetailControls());
			return new DetailForm(trvItems.SelectedNode.Text, vControls.ToArray());
		}

		private void trvItems_AfterSelect(object sender, TreeViewEventArgs e)
		{
			if (!pSwiFilling && SelectedItemChanged != null) SelectedItemChanged(this, EventArgs.Empty);
		}

		private void trvItems_AfterCheck(object sender, TreeViewEventArgs e)
		{
			if (pSwiFilling) return;
			((DataRow)e.Node.Tag)["checked"] = e.Node.Checked;
			if (SelectedItemModified != null) SelectedItemModified(this, EventArgs.Empty);
		}

		private void trvItems_DoubleClick(object sender, EventArgs e)
		{
			if (trvItems.SelectedNode == null) return;
			// Disposing the window destroys the plug-ins' detail controls, which is when they
			// write back what was confirmed with OK.
			using (DetailForm F = CreateDetailForm())
				F.ShowDialog(this);
		}

		private void mnuOpen_Click(object sender, EventArgs e)
		{
			OpenFileDialog dlgOpen = new OpenFileDialog();
			dlgOpen.Filter = "ToDo lists (*.xml)|*.xml";
			if (dlgOpen.ShowDialog() == DialogResult.OK)
				OpenFile(dlgOpen.FileName);
		}

		private void mnuSave_Click(object sender, EventArgs e)
		{
			if (pFileName == "")
				mnuSaveAs_Click(sender, e);
			else
				SaveFile(pFileName);
		}

		private void mnuSaveAs_Click(object sender, EventArgs e)
		{
			SaveFileDialog dlgSave = new SaveFileDialog();
			dlgSave.Filter = "ToDo lists (*.xml)|*.xml";
			if (dlgSave.ShowDialog() == DialogResult.OK)
				SaveFile(dlgSave.FileName);
		}

		private void mnuExit_Click(object sender, EventArgs e)
		{
			Close();
		}

		private void mnuPlugins_Click(object sender, EventArgs e)
		{
			List<string> vNames = new List<string>();
			foreach (PluginBase P in Plugins)
				vNames.Add(P.getPluginName());
			MessageBox.Show(String.Join("\r\n\r\n", vNames.ToArray()), "Plug-ins");
		}
	}
}
