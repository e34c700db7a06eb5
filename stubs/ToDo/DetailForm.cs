// Stand-in for the host program (ToDo.exe), not the real one: the detail window of a task.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ToDo
{
	public class DetailForm : Form
	{
		private Control[] pControls;

		public DetailForm(string parTitle, Control[] parControls)
		{
			pControls = parControls;
			Text = "Task details";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			ClientSize = new Size(460, 80);
			Label labTitle = new Label();
			labTitle.UseMnemonic = false;
			labTitle.Text = parTitle;
			labTitle.SetBounds(8, 8, 444, 16);
			Controls.Add(labTitle);
			int vTop = 32;
			foreach (Control C in parControls)
			{
				C.Location = new Point(8, vTop);
				vTop += C.Height + 8;
				Controls.Add(C);
			}

			Button pulOk = new Button();
			pulOk.Text = "OK";
			pulOk.SetBounds(292, vTop + 8, 76, 24);
			pulOk.Click += new EventHandler(pulOk_Click);
			Button pulCancel = new Button();
			pulCancel.Text = "Cancel";
			pulCancel.SetBounds(376, vTop + 8, 76, 24);
			pulCancel.DialogResult = DialogResult.Cancel;
			Controls.Add(pulOk);
			Controls.Add(pulCancel);
			AcceptButton = pulOk;
			CancelButton = pulCancel;
			ClientSize = new Size(460, vTop + 40);
		}

		/// <summary>
		/// Tags each plug-in control true before the window closes, so that the plug-ins write
		/// back its value; Cancel leaves the tags as they are.
		/// </summary>
		private void pulOk_Click(object sender, EventArgs e)
		{
			foreach (Control C in pControls)
				C.Tag = true;
			DialogResult = DialogResult.OK;
		}
	}
}
