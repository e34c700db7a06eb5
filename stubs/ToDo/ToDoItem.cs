// Stand-in for the host program (ToDo.exe), not the real one: a task of the open list, as the
// plug-ins see it.
using System;
using System.Data;
using System.Drawing;
using ToDo.Plugin;

namespace ToDo
{
	public class ToDoItem : IToDoItem
	{
		// One colour per priority.
		private static Color[] pColors = { Color.SteelBlue, Color.SeaGreen, Color.DarkOrange, Color.Firebrick };
		private MainForm pHost;
		private DataRow pRow;

		public ToDoItem(MainForm parHost, DataRow parRow)
		{
			pHost = parHost;
			pRow = parRow;
		}

		public Guid Guid
		{
			get { return (Guid)pRow["guid"]; }
		}

		public bool Done
		{
			get { return (bool)pRow["checked"]; }
			set { pHost.SetDone(pRow, value); }
		}

		public Color GetColor()
		{
			return pColors[(int)pRow["priority"] % pColors.Length];
		}
	}
}
