/*
 * Tests the HTML exporter by calling its non-public pExport on the host's table and checking the
 * page's exact text. The title argument gives the title and the heading, the chosen CSS file is
 * inlined, and tasks become nested lists whose item classes mark done tasks as i_d.
 */
using System;
using System.IO;
using System.Xml;
using Xunit;

public class ExportHtmlTests
{
	/// <summary>
	/// Exports the host's open list as the Html menu's handler does, and checks that the page's
	/// markup is balanced.
	/// </summary>
	static string Export(ToDo.MainForm parHost, string parFile, string parCss)
	{
		Sample.Call(Sample.Plugin<ExportHtml.ExportHtml>(parHost), "pExport", parHost.ToDoItems, parFile, "My To Do List", parCss);
		string vPage = File.ReadAllText(parFile);
		XmlDocument vXml = new XmlDocument();
		// With no resolver, a DOCTYPE is not fetched, and LoadXml throws on unbalanced tags,
		// failing the test.
		vXml.XmlResolver = null;
		vXml.LoadXml(vPage);
		return vPage;
	}

	[Fact]
	public void ExportWritesTheListAsNestedListsWithTheChosenStyleInline()
	{
		string vList;
		using (ToDo.MainForm vHost = Sample.Open(out vList))
		{
			string vCss = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "plugins", "exporthtml", "Decreasing font size.css");
			string vPage = Export(vHost, vList + ".html", vCss);
			Assert.Contains("\t<title>My To Do List</title>", vPage);
			Assert.Contains("<style type=\"text/css\">\n" + File.ReadAllText(vCss) + "\t</style>", vPage);
			Assert.Contains("\t<h1>My To Do List</h1>\n\t<ul>\n" +
				"\t<li class=\"i_2\">Plan the garden\n" +
				"\t\t<ul>\n\t\t<li class=\"i_d\">Buy seeds &amp; compost\n" +
				"</li>\t\t<li class=\"i_2\">Dig the beds\n" +
				"\t\t\t<ul>\n\t\t\t<li class=\"i_0\">Borrow a spade\n" +
				"</li></ul></li></ul></li>\t<li class=\"i_3\">Write to the council\n" +
				"</li>\t</ul>\n", vPage);
		}
	}

	[Fact]
	public void ListEndingTwoLevelsDownIsClosedAndNoStyleWritesAnEmptyStyle()
	{
		string vList;
		using (ToDo.MainForm vHost = Sample.Open(out vList))
		{
			// Drops the last top-level task, so the table ends two levels down with Borrow a
			// spade; the export reads the table, not the tree.
			vHost.ToDoItems.Rows.RemoveAt(4);
			// An empty path for the style gives an empty style block.
			string vPage = Export(vHost, vList + ".html", "");
			Assert.Contains("<style type=\"text/css\">\n\t</style>", vPage);
			Assert.Contains("\t\t\t<li class=\"i_0\">Borrow a spade\n</li></ul></li></ul></li>\t</ul>\n", vPage);
		}
	}
}
