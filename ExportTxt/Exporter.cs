/*
 * Adds a "Text file..." entry to the host's file-export menu and writes the open to-do list to a
 * chosen text file. The constructor builds the menu item, and getAdditionalMenus hands it to the
 * host. A click asks for a path, and pExport writes one line per to-do row.
 */
using System;
using System.Data;
using System.IO;
using System.Windows.Forms;
using ToDo.Plugin;
using MenuItem = ToDo.Plugin.MenuItem;

namespace ExportTxt
{
	public class Exporter: PluginBase
	{

		protected MenuItem pMenuItem;

		public Exporter(IComunicator c): base(c)	{

			pMenuItem = new MenuItem();

			pMenuItem.Where = MenuType.FileExport;
			pMenuItem.mItem = new System.Windows.Forms.MenuItem(
				"Text file...",
				new EventHandler(mnuExpTxt_Click)
				);



		}

		public override MenuItem[] getAdditionalMenus() {

			MenuItem[] rMenus = new MenuItem[1];
			rMenus[0] = pMenuItem;

			return rMenus;

		}

		public override string getPluginName() {

			return ("Text File Export Plugin 1.1 by Sam Sample\r\nAllows you to export the open To Do list as a text file.");

		}

		protected void mnuExpTxt_Click(Object Sender, System.EventArgs e) {
			SaveFileDialog dlgSave = new SaveFileDialog();
			dlgSave.Filter = "Text files (*.txt)|*.txt";

			// If the dialog is cancelled, no file is created.
			if(dlgSave.ShowDialog()==DialogResult.OK) {
				pExport(dlgSave.FileName);
			}
		}

		protected void pExport(string parFileName) {

			DataTable td = Comunicator.ToDoItems;

			StreamWriter sw = File.CreateText(parFileName);

			foreach(DataRow r in td.Rows) {
				string dline= "";

				// The row's level sets the number of tab characters, so level 2 gives two tabs and
				// level 0 gives none.
				for(int i=0; i< (int)r["level"]; i++) {
					dline += "\t";
				}

				if((bool)r["checked"]) {
					dline += "[X] ";
				}
				else {
					dline += "[ ] ";
				}

				// A checked level-1 row titled "Milk" becomes "\t[X] Milk\r\n".
				dline += r["title"].ToString() + "\r\n";

				sw.Write(dline);

			}

			// Closing the writer flushes the buffered text to the file.
			sw.Close();

		}
	
	
	}
}
