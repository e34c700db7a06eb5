/*
 * Adds an HTML export command to the host's Tools menu and writes the host's to-do table to a file
 * as nested XHTML lists. The constructor builds the menu item and wires its click handler, and
 * getAdditionalMenus hands that item to the host. A click shows the export dialog. On OK, pExport
 * receives the host's item table together with the file name, title and CSS path taken from the
 * dialog. Afterwards the user may open the new page.
 */
using System;
using System.IO;
using System.Data;
using System.Web;
using System.Windows.Forms;
using System.Diagnostics;
using ToDo.Plugin;

namespace ExportHtml
{
    public class ExportHtml : PluginBase{
        /// <summary>
        /// Created once in the constructor and returned by getAdditionalMenus, so the host always
        /// receives the same instance with the click handler already attached.
        /// </summary>
        protected ToDo.Plugin.MenuItem pMenuExpXHTML;

        public ExportHtml(IComunicator parComunicator):
            base(parComunicator)
        {
            pMenuExpXHTML = new ToDo.Plugin.MenuItem();
            pMenuExpXHTML.Where = MenuType.Tools;
            pMenuExpXHTML.mItem = new System.Windows.Forms.MenuItem("&Html...");
            pMenuExpXHTML.mItem.Click += new EventHandler(mnuHtml_Click);
        }

        public override string getPluginName()
        {
            return "HTML Export 1.1 Plugin by Sam Porter.\r\nAllows you to export the open To Do list in HTML format.";
        }

        private void mnuHtml_Click(object sender, EventArgs e)
        {
            frmExportXhtml vWizard = new frmExportXhtml();
            // Copying TopMost keeps the dialog from being hidden behind a main window that is set
            // to stay on top.
            vWizard.TopMost = Comunicator.ToDoForm.TopMost;
            if (vWizard.ShowDialog() == DialogResult.OK)
            {
                pExport(Comunicator.ToDoItems, vWizard.FileName, vWizard.ExpTitle, vWizard.FileCss);
                if (MessageBox.Show("Export complete! Would you like to open the page created?", "Export complete!", MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.Yes)
                {
                    // Process.Start with a file path opens the file in the shell's default handler
                    // for its extension.
                    Process.Start(vWizard.FileName);
                }
            }
        }

        public override ToDo.Plugin.MenuItem[] getAdditionalMenus()
        {
            // Returns a new one-element array on each call, but its element is always the same
            // shared menu item.
            ToDo.Plugin.MenuItem[] vMenus = new ToDo.Plugin.MenuItem[1];
            vMenus[0] = pMenuExpXHTML;
            return vMenus;
        }

        /// <summary>
        /// Overwrites or creates the target file. Rows are read in table order and must carry an
        /// integer "level", a boolean "checked", plus "priority" and "title" columns.
        /// </summary>
        protected void pExport(System.Data.DataTable parTable, string parFileName, string parTitle, string parCss)
        {
            FileStream vFile = File.Open(parFileName, FileMode.Create);
            StreamWriter vWriter = new StreamWriter(vFile);
            int vLevel = 0, vCount = 0;
            string vTabbing = "";

            //Creating normal HTML
            vWriter.WriteLine("<!DOCTYPE html PUBLIC \"-//W3C//DTD XHTML 1.0 Strict//EN\" \"http://www.w3.org/TR/xhtml1/DTD/xhtml1-strict.dtd\">");
            vWriter.WriteLine("<html>");
            vWriter.WriteLine("<head>");
            vWriter.WriteLine("\t<title>{0}</title>", HttpUtility.HtmlEncode(parTitle));
            vWriter.WriteLine("\t<meta name=\"generator\" content=\"http://www.todo-maker.example/ - ToDo\" />");
            vWriter.WriteLine("\t<style type=\"text/css\">");
            // An empty path skips embedding. Any error while opening or reading the stylesheet is
            // swallowed, which leaves an empty style block. The CSS text is written unencoded.
            if (parCss != "")
            {
                try
                {
                    FileStream vFileCss = File.Open(parCss, FileMode.Open);
                    StreamReader vReadCss = new StreamReader(vFileCss);
                    // The buffer is sized from the byte length, so it is at least as long as the
                    // decoded character count; only the characters read are written.
                    char[] vCssContent = new char[vFileCss.Length];
                    int vCssLength = vReadCss.Read(vCssContent, 0, Convert.ToInt32(vFileCss.Length));
                    vWriter.Write(vCssContent, 0, vCssLength);
                    vReadCss.Close();
                    vFileCss.Close();
                }
                catch
                {
                }
            }
            vWriter.WriteLine("\t</style>");
            vWriter.WriteLine("</head>");
            vWriter.WriteLine("<body>");
            vWriter.WriteLine("\t<h1>{0}</h1>", HttpUtility.HtmlEncode(parTitle));
            vWriter.WriteLine("\t<ul>");
            // Each li is left open so that deeper rows nest inside it. Example with levels
            // 0,1,1,0: row one writes an li. Row two is deeper, so it writes a ul and then an li.
            // Row three is at the same level and writes "</li>" first. Row four is shallower, so
            // it writes "</li></ul></li>" and then its own li.
            foreach (DataRow vItem in parTable.Rows)
            {
                vTabbing = new string('\t', (int)vItem["level"] + 1);
                if ((int)vItem["level"] < vLevel)
                {
                    vWriter.Write("</li>");
                    for (; (int)vItem["level"] < vLevel; vLevel--)
                    {
                        vWriter.Write("</ul></li>");
                    }
                }
                else if ((int)vItem["level"] > vLevel)
                {
                    vWriter.WriteLine(vTabbing + "<ul>");
                }
                else if (vCount > 0)
                {
                    vWriter.Write("</li>");
                }
                vLevel = (int)vItem["level"];
                // Checked items get class "i_d" and the others get "i_" plus their priority text,
                // which lets the stylesheet style items by state. Titles are HTML-encoded.
                vWriter.WriteLine("{0}<li class=\"i_{1}\">{2}", vTabbing, (bool)vItem["checked"] ? "d" : vItem["priority"].ToString(), HttpUtility.HtmlEncode(vItem["title"].ToString()));
                vCount++;
            }
            // Closes the last open li and then every list still nested above level 0. With no
            // rows, the output is just an empty ul.
            if (vCount > 0)
            {
                vWriter.Write("</li>");
            }
            for (; vLevel > 0; vLevel--)
            {
                vWriter.Write("</ul></li>");
            }
            vWriter.WriteLine("\t</ul>");
            vWriter.WriteLine("<p>Created with a little help from <a href=\"http://www.todo-maker.example/\">garlevan's ToDo</a></p>");
            vWriter.WriteLine("</body></html>");
            // The writer is flushed and closed before the underlying stream is closed.
            vWriter.Flush();
            vWriter.Close();
            vFile.Close();
        }
    }
}
