/*
 * Test the SDK label module through an SdkManager over the label data in the test output folder.
 * Modules attach with a Recorder, start observations for parameter texts and receive them through
 * Update, at once and again after each language switch. The int passed before the out handle comes
 * back as Update's handle, so Recorder.Texts is read by that number. Altered data is copied to a
 * temporary folder, which is deleted right after the module starts, so the data is read during
 * start.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using CWGenericSDKModule;
using SdkHost;
using SDKTYPELIBLib;
using Xunit;
using ZenbeFen.SDKModule.LabelModule;

public class LabelModuleTests
{
	const enumSDKAccessType Both = enumSDKAccessType.iSDK_ACC_BOTH;
	static readonly string DataDir = AppDomain.CurrentDomain.BaseDirectory;

	/// <summary>A module attached to the label module, keeping the last text per handle.</summary>
	class Recorder : ISDKLabelModuleCB
	{
		public readonly Dictionary<int, string> Texts = new Dictionary<int, string>();
		public Action OnFirstUpdate;
		public void Update(int hHandle, string text)
		{
			Texts[hHandle] = text;
			// The hook is cleared before it runs, so it runs once even if it makes Update run
			// again.
			Action first = OnFirstUpdate; OnFirstUpdate = null;
			if (first != null) first();
		}
		public void ReleaseLabelModule() { }
	}

	static LabelModuleBase StartLabelModule(string dataDir, string initString = "")
	{
		// MODE is 2 and SENSOR is "PRES"; these current values pick the enum item "Manual" and the
		// sensor's "PRES" label seen in the tests.
		SdkManager manager = new SdkManager(dataDir);
		manager.AddParameter("MODE", 2, "");
		manager.AddParameter("SENSOR", 0, "PRES");
		LabelModuleBase labelModule = new LabelModuleBase();
		manager.StartModule("LabelModule", labelModule, initString);
		return labelModule;
	}

	/// <summary>
	/// Copies the schema and DianavLoc.xml to a new temporary folder; when replace is given, every
	/// occurrence in the XML is replaced.
	/// </summary>
	static string CopyData(string replace = null, string by = null)
	{
		string dir = Path.Combine(Path.GetTempPath(), "SdkModuleTests-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		File.Copy(Path.Combine(DataDir, "Dianavloc_schema.xsd"), Path.Combine(dir, "Dianavloc_schema.xsd"));
		string xml = File.ReadAllText(Path.Combine(DataDir, "DianavLoc.xml"));
		File.WriteAllText(Path.Combine(dir, "DianavLoc.xml"), replace == null ? xml : xml.Replace(replace, by));
		return dir;
	}

	[Fact]
	public void InitString_SplitsPairs_UnescapesDoubledBar_AndIsReadOnceReady()
	{
		CWBaseSDKControl control = new CWBaseSDKControl();
		Hashtable items;
		// Pairs are split at a single bar, a doubled bar stands for one bar in the value, and keys
		// come back upper-cased.
		control.ParseInitString("Path=a||b|q=2", out items);
		Assert.Equal("a|b", items["PATH"]);
		Assert.Equal("2", items["Q"]);

		control.InitString = "Q=2";
		// Setting InitString alone exposes no parameters; they are readable only after Initialize,
		// and the lookup ignores case.
		Assert.Null(control.GetInitParameter("q"));
		control.Initialize("Control", 0, "Q=2", new SdkManager(DataDir));
		Assert.Equal("2", control.GetInitParameter("q"));
	}

	[Fact]
	public void TitleModule_ConnectsAsynchronously_AndReceivesTextsInEnglishThenGerman()
	{
		SdkManager manager = new SdkManager(DataDir);
		StringWriter output = new StringWriter();
		ParameterTitleModule title = new ParameterTitleModule(output, "MODE");
		manager.StartModule("Title", title, "");
		Assert.Equal(CWBaseSDKControl.MODULE_STATE.WAIT_FOR_LABELMODULE, title.CurrentState);
		// The title module waits for the label module until the manager processes pending
		// requests.
		manager.ProcessRequests();
		Assert.Equal(CWBaseSDKControl.MODULE_STATE.READY, title.CurrentState);

		manager.SetLanguage("de");
		manager.StopModules();
		// Both languages appear in the output, so the switch re-sent every text before the modules
		// stopped.
		string text = output.ToString();
		Assert.Contains("[en] MODE Label: Operating mode", text);
		Assert.Contains("[en] MODE EnumItemList: 1=Off|2=Manual|3=Automatic", text);
		Assert.Contains("[en] MODE Tooltip: How the device works", text);
		Assert.Contains("[de] MODE Label: Betriebsart", text);
		Assert.Contains("[de] MODE EnumItemList: 1=Aus|2=Hand|3=Automatik", text);
		Assert.Contains("[de] MODE Tooltip: Wie das Gerät arbeitet", text);
	}

	[Fact]
	public void Observations_FallBackByScopeAndLanguage_AndPickConditionalText()
	{
		LabelModuleBase lm = StartLabelModule(DataDir);
		Recorder rec = new Recorder();
		int hModule = lm.Attach(rec, "Test"), h;
		lm.StartLabelObservation(hModule, Both, "PV", null, "DEVICE", 1, out h);
		lm.StartLabelObservation(hModule, Both, "MODE", null, "DEVICE", 2, out h);
		lm.StartTooltipObservation(hModule, Both, "ALARM", "de", "GLOBAL", 3, out h);
		lm.StartLabelObservation(hModule, Both, "SENSOR", null, "GLOBAL", 4, out h);
		lm.StartHelpTopicObservation(hModule, Both, "PV", null, "GLOBAL", 5, out h);
		lm.StartEnumListObservation(hModule, Both, "MODE", "de", "GLOBAL", 6, out h);

		// PV in DEVICE scope has its own text, while MODE in DEVICE scope gets the same label as
		// in GLOBAL scope.
		Assert.Equal("Device process value", rec.Texts[1]);
		Assert.Equal("Operating mode", rec.Texts[2]);
		// The tooltip is asked for in German and comes back in English.
		Assert.Equal("Value above which an alarm is raised", rec.Texts[3]);
		// The SENSOR label is the one chosen by its "PRES" value.
		Assert.Equal("Pressure sensor", rec.Texts[4]);
		Assert.Equal("process_value", rec.Texts[5]);
		Assert.Equal("1=Aus|2=Hand|3=Automatik", rec.Texts[6]);
	}

	[Fact]
	public void LanguageSwitch_ResendsLabel_HelpTopic_AndCurrentEnumItemInNewLanguage()
	{
		// the German help file names its anchors after the parameter ids
		string dir = CopyData("device_de.chm\" ANCHORS=\"EQTOHELPTOPIC", "device_de.chm\" ANCHORS=\"EQTOID");
		LabelModuleBase lm = StartLabelModule(dir);
		Directory.Delete(dir, true);
		Recorder rec = new Recorder();
		int hModule = lm.Attach(rec, "Test"), h;
		lm.StartLabelObservation(hModule, Both, "SENSOR", null, "GLOBAL", 1, out h);
		lm.StartHelpTopicObservation(hModule, Both, "PV", null, "GLOBAL", 2, out h);
		lm.StartCurrentEnumItemObservation(hModule, Both, "MODE", null, "GLOBAL", false, 3, out h);
		// With no language given, the texts come in the current language, English.
		Assert.Equal(new[] { "Pressure sensor", "process_value", "Manual" }, new[] { rec.Texts[1], rec.Texts[2], rec.Texts[3] });

		lm.OnLanguageIDChange("de");
		// After the switch, the help topic is the parameter id, following the changed ANCHORS
		// setting, and the current enum item for value 2 is in German.
		Assert.Equal(new[] { "Drucksensor", "PV", "Hand" }, new[] { rec.Texts[1], rec.Texts[2], rec.Texts[3] });
	}

	[Fact]
	public void LanguageSwitch_BackToAConditionalLabel_ObservesTheDDStringAgain()
	{
		// in German the sensor has its plain label only
		string dir = CopyData(), file = Path.Combine(dir, "DianavLoc.xml");
		File.WriteAllText(file, File.ReadAllText(file).Replace("<LABEL DDSTRING=\"TEMP\">Temperatursensor</LABEL>", "")
			.Replace("<LABEL DDSTRING=\"PRES\">Drucksensor</LABEL>", ""));
		LabelModuleBase lm = StartLabelModule(dir);
		Directory.Delete(dir, true);
		Recorder rec = new Recorder();
		int hModule = lm.Attach(rec, "Test"), h;
		lm.StartLabelObservation(hModule, Both, "SENSOR", null, "GLOBAL", 1, out h);
		Assert.Equal("Pressure sensor", rec.Texts[1]);

		lm.OnLanguageIDChange("de");
		Assert.Equal("Sensor", rec.Texts[1]);
		// Switching back must pick the conditional label again instead of staying on the plain
		// one.
		lm.OnLanguageIDChange("en");
		Assert.Equal("Pressure sensor", rec.Texts[1]);
	}

	[Fact]
	public void StopAndDetach_EndObservations_EvenWhenACallbackStartsAnother()
	{
		LabelModuleBase lm = StartLabelModule(DataDir);
		Recorder a = new Recorder(), b = new Recorder();
		int hA = lm.Attach(a, "A"), hB = lm.Attach(b, "B"), outer, inner = 0, h;
		// Starts a second observation from inside the first one's first Update.
		a.OnFirstUpdate = () => lm.StartLabelObservation(hA, Both, "MODE", null, "GLOBAL", 2, out inner);
		Assert.Equal(0, lm.StartLabelObservation(hA, Both, "PV", null, "GLOBAL", 1, out outer));
		Assert.NotEqual(outer, inner);
		// Only the outer observation is stopped, and the inner one started during its callback
		// keeps running; Detach then ends B's observation.
		lm.StopObservation(outer);
		lm.StartLabelObservation(hB, Both, "PV", null, "GLOBAL", 3, out h);
		lm.Detach(hB);
		a.Texts.Clear(); b.Texts.Clear();

		lm.OnLanguageIDChange("de");
		// Only the inner observation, id 2, is re-sent after the switch.
		Assert.Equal(new Dictionary<int, string> { { 2, "Betriebsart" } }, a.Texts);
		Assert.Empty(b.Texts);
	}

	[Fact]
	public void MissingParameter_IsRefusedWithItsCode_AndABadAdditionalFileLeavesTheDataUsable()
	{
		string dir = CopyData();
		File.WriteAllText(Path.Combine(dir, "Extra.xml"), "<DIANAVLOC xmlns=\"http://www.zenbefen.biz/2003/dianavloc\">"
			+ "<LANG ID=\"en\"><HELPFILE FREF=\"extra.chm\" ANCHORS=\"NO\" /></LANG></DIANAVLOC>");
		// Extra.xml is loaded through the AdditionalFiles init parameter.
		LabelModuleBase lm = StartLabelModule(dir, "AdditionalFiles=Extra.xml");
		Directory.Delete(dir, true);
		Recorder rec = new Recorder();
		int hModule = lm.Attach(rec, "Test"), h;

		// An unknown parameter returns -2 and sets the handle to -1.
		Assert.Equal(-2, lm.StartLabelObservation(hModule, Both, "NOPE", null, "GLOBAL", 1, out h));
		Assert.Equal(-1, h);
		Assert.Equal(-1, lm.StartLabelObservation(hModule + 1, Both, "PV", null, "GLOBAL", 1, out h));
		// PV still resolves from the main data although the extra file was given.
		Assert.Equal(0, lm.StartLabelObservation(hModule, Both, "PV", null, "GLOBAL", 1, out h));
		Assert.Equal("Process value", rec.Texts[1]);
	}
}
