/*
 * Checks that saving over the loaded file first copies the list as it was loaded into its _files
 * folder, and that saving under another name makes no copy.
 */
using System.Data;
using System.IO;
using Xunit;

public class AutoBackupTests
{
	[Fact]
	public void SaveToTheLoadedFileBacksUpTheListAsLoadedAndSaveUnderAnotherNameDoesNot()
	{
		string vList;
		using (ToDo.MainForm vHost = Sample.Open(out vList))
		{
			vHost.SelectedItem.Done = true;
			vHost.SaveFile(vList);
			// The "*_*" pattern skips advancedstatus.xml, which the other plug-in writes in the
			// same folder.
			string[] vBackups = Directory.GetFiles(vList.Replace(".xml", "_files"), "*_*.xml");
			Assert.Single(vBackups);
			Assert.Matches(@"/\d{8}_\d{6}\.xml$", vBackups[0]);
			DataSet vBackup = new DataSet();
			vBackup.ReadXml(vBackups[0]);
			// Read without a schema, the column holds strings, hence "false".
			Assert.Equal("false", vBackup.Tables["ToDoItems"].Rows[0]["checked"]);
			Assert.Contains("<checked>true</checked>", File.ReadAllText(vList));

			vHost.SaveFile(vList.Replace("list", "other"));
			Assert.Empty(Directory.GetFiles(vList.Replace("list.xml", "other_files"), "*_*.xml"));
			Assert.Single(Directory.GetFiles(vList.Replace(".xml", "_files"), "*_*.xml"));
		}
	}
}
