// Stand-in for the host program (ToDo.exe), not the real one: a task of the open list, as the
// plug-ins see it.
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using ToDo.Plugin;

namespace ToDo
{
	public class ToDoItem : IToDoItem
	{
		// One colour per priority.
		private static Color[] pColors = { Color.SteelBlue, Color.SeaGreen, Color.DarkOrange, Color.Firebrick };
		private TreeNode pNode;
		private DataRow pRow;

		public ToDoItem(TreeNode parNode)
		{
			pNode = parNode;
			pRow = (DataRow)parNode.Tag;
		}

		public Guid Guid
		{
			get { return (Guid)pRow["guid"]; }
		}

		public bool Done
		{
			get { return (bool)pRow["checked"]; }
			// Ticks or unticks the task as the user would; the row follows in the list's AfterCheck.
			set { pNode.Checked = value; }
		}

		public Color GetColor()
		{
			return pColors[(int)pRow["priority"] % pColors.Length];
		}
	}
}
