using System;
using System.IO;
using System.Reflection;
using Xunit;

// The host stand-in's windows are made one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Sample
{
	/// <summary>
	/// Opens a copy of the host's sample list, in a folder of its own, in the host stand-in.
	/// </summary>
	public static ToDo.MainForm Open(out string parFile)
	{
		string vDir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(vDir);
		parFile = Path.Combine(vDir, "list.xml");
		File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sample.xml"), parFile);
		return Start(parFile);
	}

	/// <summary>
	/// Starts the host stand-in on a list and shows its window, as the program does.
	/// </summary>
	public static ToDo.MainForm Start(string parFile)
	{
		ToDo.MainForm vHost = new ToDo.MainForm(parFile);
		vHost.Show();
		return vHost;
	}

	/// <summary>
	/// The host's plug-in of type T, and its protected method called as its menu handler calls it.
	/// </summary>
	public static T Plugin<T>(ToDo.MainForm parHost)
	{
		return (T)(object)Array.Find(parHost.Plugins, P => P is T);
	}

	public static void Call(object parPlugin, string parMethod, params object[] parArgs)
	{
		parPlugin.GetType().GetMethod(parMethod, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(parPlugin, parArgs);
	}
}
