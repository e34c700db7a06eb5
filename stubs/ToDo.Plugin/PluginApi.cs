// Stand-in for the host program's plug-in API, not the real one: only the members that the
// four plug-ins call, written from their calls.
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace ToDo.Plugin
{
	/// <summary>
	/// What the host hands to each plug-in: its events, the open list and its window.
	/// </summary>
	public interface IComunicator
	{
		event EventHandler SelectedItemChanged;
		event EventHandler SelectedItemModified;
		event EventHandler AfterLoad;
		event EventHandler AfterSave;

		/// <summary>The selected task, or null when none is.</summary>
		IToDoItem SelectedItem { get; }

		/// <summary>The open list's file, "" for a list that has no file yet.</summary>
		string FileName { get; }

		/// <summary>Columns guid, title, level (int), checked (bool), priority (int).</summary>
		DataTable ToDoItems { get; }

		Form ToDoForm { get; }
	}

	public interface IToDoItem
	{
		Guid Guid { get; }
		bool Done { get; set; }
		Color GetColor();
	}

	public enum MenuType
	{
		Tools,
		FileExport
	}

	/// <summary>
	/// A menu item that a plug-in adds, and the host menu it goes under.
	/// </summary>
	public class MenuItem
	{
		public MenuType Where;
		public System.Windows.Forms.MenuItem mItem;
	}

	public abstract class PluginBase
	{
		private IComunicator pComunicator;

		public PluginBase(IComunicator parComunicator)
		{
			pComunicator = parComunicator;
		}

		public IComunicator Comunicator
		{
			get { return pComunicator; }
		}

		public abstract string getPluginName();

		public virtual MenuItem[] getAdditionalMenus()
		{
			return new MenuItem[0];
		}

		/// <summary>Controls shown in the main window above the list.</summary>
		public virtual Control[] getAdditionalControls()
		{
			return new Control[0];
		}

		/// <summary>Controls shown in the selected task's detail window.</summary>
		public virtual Control[] getAdditionalDetailControls()
		{
			return new Control[0];
		}
	}
}
