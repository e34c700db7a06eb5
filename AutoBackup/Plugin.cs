/*
 * Keeps timestamped XML backups of a to-do list file. On load it reads the file into a DataSet
 * snapshot and records its path; on each save to that same path it writes the snapshot into a
 * "<name>_files" folder beside the file. It then rereads the saved file.
 */
using System;
using ToDo.Plugin;
using System.Data;
using System.IO;
namespace AutoBackup
{
    public class Plugin : PluginBase
    {
        DataSet pDS;
        string pFileName;

        public Plugin(IComunicator c)
            : base(c)
        {
            c.AfterLoad += new EventHandler(AfterLoad);
            c.AfterSave += new EventHandler(AfterSave);
        }

        public override string getPluginName()
        {
            return "Automatic list Backup 1.0 by Sam Example." +
                "\r\nAutomatically saves a copy of your To Do list when you make changes.";
        }

        void AfterLoad(object sender, EventArgs e)
        {
            pDS = new DataSet();
            // An empty name means no file to read, so the snapshot stays empty and the recorded
            // path keeps its earlier value.
            if (Comunicator.FileName != "")
            {
                pDS.ReadXml(Comunicator.FileName);
                pFileName = Comunicator.FileName;
            }
        }

        void AfterSave(object sender, EventArgs e)
        {
            // A save under a different path records that path and writes no backup.
            if (pFileName == Comunicator.FileName)
            {
                string bak = Comunicator.FileName;
                bak = bak.Substring(0, bak.LastIndexOf('.')) + "_files";
                if (!Directory.Exists(bak))
                {
                    Directory.CreateDirectory(bak);
                }

                string fileName = string.Format("{0}_files\\{1}.xml",
                    pFileName.Substring(0, pFileName.LastIndexOf('.')),
                    DateTime.Now.ToString("yyyyMMdd_HHmmss"));
                // The snapshot written here is the one read at load time or after the last save, so
                // the backup holds the list as it was before this save.
                pDS.WriteXml(fileName, XmlWriteMode.IgnoreSchema);
            }
            else
            {
                pFileName = Comunicator.FileName;
            }
            // Rereading the file makes the next backup hold the content of this save.
            AfterLoad(sender, e);
        }
    }
}
