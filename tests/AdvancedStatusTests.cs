using System.IO;
using System.Linq;
using System.Windows.Forms;
using AdvancedStatus;
using ToDo;
using Xunit;

public class AdvancedStatusTests
{
	static StatusControl Status(Control parWindow)
	{
		// Null when the window holds no StatusControl, which is how a detail window without the
		// control is detected.
		return parWindow.Controls.OfType<StatusControl>().SingleOrDefault();
	}

	/// <summary>
	/// Selects the task of that title in the host's list, as a click on it does.
	/// </summary>
	static TreeNode Select(MainForm parHost, string parTitle)
	{
		TreeView vList = parHost.Controls.OfType<TreeView>().Single();
		// A title that no task has, such as "", gives null and so leaves no task selected.
		vList.SelectedNode = Find(vList.Nodes, parTitle);
		return vList.SelectedNode;
	}

	static TreeNode Find(TreeNodeCollection parNodes, string parTitle)
	{
		foreach (TreeNode N in parNodes)
		{
			// Depth-first, with each parent tried before its subtasks, so the first match in list
			// order wins.
			TreeNode vFound = N.Text == parTitle ? N : Find(N.Nodes, parTitle);
			if (vFound != null) return vFound;
		}
		return null;
	}

	static MenuItem Menu(MainForm parHost, int parIndex)
	{
		// Index 0 of the plug-in's first menu decides whether the control shows in the main
		// window, and index 1 whether it goes into the detail window, as the menu test checks.
		return Sample.Plugin<Plugin>(parHost).getAdditionalMenus()[0].mItem.MenuItems[parIndex];
	}

	[Fact]
	public void ShowsTheSelectedTasksPercentageInItsColourStartingAt0OrAt100WhenDone()
	{
		string vList;
		using (MainForm vHost = Sample.Open(out vList))
		{
			// OpenFile selects the first task, which is not done and has no stored percentage.
			Assert.Equal(0, Status(vHost).Value);
			Assert.Equal(vHost.SelectedItem.GetColor(), Status(vHost).StatusColor);
			Select(vHost, "Buy seeds & compost");
			Assert.Equal(100, Status(vHost).Value);
			Assert.Equal(vHost.SelectedItem.GetColor(), Status(vHost).StatusColor);
		}
	}

	[Fact]
	public void ReachingOrLeaving100SetsDoneAndATickedTaskShows100()
	{
		string vList;
		using (MainForm vHost = Sample.Open(out vList))
		{
			// Reaching 100 ticks the selected task, and leaving 100 unticks it.
			Status(vHost).Value = 100;
			Assert.True(Select(vHost, "Plan the garden").Checked);
			Status(vHost).Value = 40;
			Assert.False(Select(vHost, "Plan the garden").Checked);
			// With no task selected, the bar changes no task.
			Select(vHost, "");
			Status(vHost).Value = 70;
			Select(vHost, "Plan the garden");
			Assert.Equal(40, Status(vHost).Value);

			// Ticking the selected task in the tree goes through the host's AfterCheck and
			// SelectedItemModified, and the bar follows with 100.
			Select(vHost, "Dig the beds").Checked = true;
			Assert.Equal(100, Status(vHost).Value);
		}
	}

	[Fact]
	public void ValuesOutside0To100AreIgnored()
	{
		string vList;
		using (MainForm vHost = Sample.Open(out vList))
		{
			Status(vHost).Value = 40;
			Status(vHost).Value = 101;
			Status(vHost).Value = -1;
			Assert.Equal(40, Status(vHost).Value);
			// The rejected 101 must not have ticked the task either.
			Assert.False(vHost.SelectedItem.Done);
		}
	}

	[Fact]
	public void PercentagesAreSavedBesideTheListAndReadBackForThatListOnly()
	{
		string vList, vOther;
		using (MainForm vHost = Sample.Open(out vList))
		{
			Status(vHost).Value = 40;
			vHost.SaveFile(vList);
		}
		// For list.xml this is list_files/advancedstatus.xml in the same folder.
		Assert.True(File.Exists(vList.Replace(".xml", "_files/advancedstatus.xml")));
		using (MainForm vHost = Sample.Start(vList))
		{
			Assert.Equal(40, Status(vHost).Value);
			// A second fresh copy of the sample whose host is closed at once; only its file is
			// used.
			Sample.Open(out vOther).Dispose();
			vHost.OpenFile(vOther);
			Assert.Equal(0, Status(vHost).Value);
		}
	}

	[Fact]
	public void StoredPercentageOfATaskAlreadyDoneIsForcedTo100()
	{
		string vList;
		using (MainForm vHost = Sample.Open(out vList))
		{
			Select(vHost, "Buy seeds & compost");
			Status(vHost).Value = 40;
			Select(vHost, "Buy seeds & compost").Checked = true;
			vHost.SaveFile(vList);
		}
		string vStored = vList.Replace(".xml", "_files/advancedstatus.xml");
		// Every ">100<" in the stored file becomes ">40<", so the done task's stored entry
		// disagrees with its tick.
		File.WriteAllText(vStored, File.ReadAllText(vStored).Replace(">100<", ">40<"));
		using (MainForm vHost = Sample.Start(vList))
		{
			Select(vHost, "Buy seeds & compost");
			// The tick in the list wins over the stored 40.
			Assert.Equal(100, Status(vHost).Value);
		}
	}

	[Fact]
	public void MenuChoicesHideTheControlAddItToTheDetailWindowAndLastToTheNextStart()
	{
		string vSettings = Application.LocalUserAppDataPath + "/advancedstatus.xml";
		// Deleting the settings first makes the test start from the defaults, and the finally
		// block removes what the test writes.
		File.Delete(vSettings);
		try
		{
			string vList;
			using (MainForm vHost = Sample.Open(out vList))
			{
				// By default the control is left out of the detail window.
				Assert.Null(Status(vHost.CreateDetailForm()));
				Menu(vHost, 0).PerformClick();
				Menu(vHost, 1).PerformClick();
				Assert.False(Status(vHost).Visible);
			}
			using (MainForm vHost = Sample.Start(vList))
			{
				Assert.False(Status(vHost).Visible);
				Assert.False(Menu(vHost, 0).Checked);
				Assert.True(Menu(vHost, 1).Checked);
				Assert.NotNull(Status(vHost.CreateDetailForm()));
				Menu(vHost, 0).PerformClick();
				Assert.True(Status(vHost).Visible);
			}
		}
		finally
		{
			File.Delete(vSettings);
		}
	}

	[Fact]
	public void DetailWindowWritesItsPercentageToTheTaskOnOkOnly()
	{
		string vList;
		using (MainForm vHost = Sample.Open(out vList))
		{
			// The choice is a toggle kept between starts, so it is clicked only when it is not
			// already on.
			if (!Menu(vHost, 1).Checked) Menu(vHost, 1).PerformClick();
			using (DetailForm vDetail = vHost.CreateDetailForm())
			{
				vDetail.Show();
				Status(vDetail).Value = 100;
				((Button)vDetail.AcceptButton).PerformClick();
			}
			// Leaving the using block disposes the window, and only then, with the OK tags set,
			// has 100 reached the task.
			Assert.True(vHost.SelectedItem.Done);
			Assert.Equal(100, Status(vHost).Value);

			using (DetailForm vDetail = vHost.CreateDetailForm())
			{
				vDetail.Show();
				Status(vDetail).Value = 30;
				((Button)vDetail.CancelButton).PerformClick();
			}
			// Cancel leaves the tags unset, so the 30 is dropped.
			Assert.True(vHost.SelectedItem.Done);
			Assert.Equal(100, Status(vHost).Value);
		}
	}
}
