using System;

namespace SdkHost
{
	/// <summary>
	/// Plays the SDK manager: starts a title module that connects to the label module, lets the
	/// connection complete, switches the language to German and stops the modules.
	/// </summary>
	static class Program
	{
		static void Main()
		{
			SdkManager manager = new SdkManager(AppDomain.CurrentDomain.BaseDirectory);
			manager.AddParameter("PV", 42, "");
			manager.AddParameter("MODE", 2, "");
			manager.AddParameter("SENSOR", 0, "TEMP");

			ParameterTitleModule title = new ParameterTitleModule(Console.Out, "PV", "MODE", "SENSOR");
			manager.StartModule("ParameterTitle", title, "");
			Console.WriteLine("title module: " + title.CurrentState);
			manager.ProcessRequests();
			Console.WriteLine("title module: " + title.CurrentState);

			Console.WriteLine("-- language de");
			manager.SetLanguage("de");

			manager.StopModules();
		}
	}
}
