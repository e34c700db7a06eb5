/*
 * Checks the text export: one tab per level, [X] for done and [ ] otherwise, each task on its own
 * CRLF line.
 */
using System.IO;
using Xunit;

public class ExportTxtTests
{
	[Fact]
	public void ExportWritesTheOpenListAsText()
	{
		string vList;
		using (ToDo.MainForm vHost = Sample.Open(out vList))
		{
			Sample.Call(Sample.Plugin<ExportTxt.Exporter>(vHost), "pExport", vList + ".txt");
			Assert.Equal("[ ] Plan the garden\r\n\t[X] Buy seeds & compost\r\n\t[ ] Dig the beds\r\n" +
				"\t\t[ ] Borrow a spade\r\n[ ] Write to the council\r\n", File.ReadAllText(vList + ".txt"));
		}
	}
}
