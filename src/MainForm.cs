using System;
using System.Windows.Forms;
using System.Data;
using System.IO;
using System.Diagnostics;
using System.Xml;
using Microsoft.Win32;
using System.Text;   

namespace BGEdit
{
	public class MainForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Current date option; LoadOptions accepts only values from 0 to Constants.MaxDate, and
		/// SaveOptions writes it back on exit.
		/// </summary>
		public static int Date = 0;

		/// <summary>
		/// Index into DifficultyLabels; the default 2 selects VetLabel. LoadOptions accepts only 0
		/// to DifficultyLabels.Length - 1, that is 0 to 4.
		/// </summary>
		public static int Difficulty = 2;

		public static bool replicateDate = false;

		public static bool replicateDifficulty = false;

		/// <summary>
		/// Format used by the next save. It is taken from the extension of the file picked in the
		/// Open dialog, so opening BGroups.txt makes later saves write .txt even when
		/// DefaultFileType is Adb.
		/// </summary>
		public static FileType SaveFileType = FileType.Adb;

		/// <summary>
		/// Preferred format read from the options file; here it only chooses the Open dialog's
		/// default file name and filter, and SaveOptions persists it.
		/// </summary>
		public static FileType DefaultFileType = FileType.Adb;

		/// <summary>
		/// Directory of the last successful load and the target of every save. It stays null until
		/// a load succeeds, and while it is null the Open dialog starts in the game's Data\Base
		/// folder instead.
		/// </summary>
		public static string SourceDir = null;

		/// <summary>
		/// Set once by the constructor so code outside this form can reach the per-side editors.
		/// </summary>
		public static BGForm AlliedBGForm = null;

		public static BGForm GermanBGForm = null;

		public static TabControl BGTabControl = null;

		/// <summary>
		/// The four tables are created in Main before the form runs; LoadFiles reloads these same
		/// instances through Load rather than replacing them, so references held elsewhere stay
		/// current.
		/// </summary>
		public static CCTable GETeams;

		public static CCTable AlsTeams;

		public static CCTable BGroups;

		public static CCTable FPools;

		public static string[] TeamTypes;

		/// <summary>
		/// Index 0 holds AlsTeams and index 1 holds GETeams, filled in Main.
		/// </summary>
		public static CCTable[] TeamPair;

		/// <summary>
		/// Ordered from hardest to easiest; a stored Difficulty value is a position in this array.
		/// </summary>
		public static string[] DifficultyLabels = new string[]{Constants.HeroLabel,
																  Constants.SuperVetLabel,
																  Constants.VetLabel,
																  Constants.SubVetLabel,
																  Constants.RecruitLabel};

		public static StatusBar StatusBar;

		/// <summary>
		/// Kept static so the Save and Print items, which start disabled, can be enabled once a
		/// load succeeds.
		/// </summary>
		public static MenuItem SaveMenuItem;

		public static MenuItem PrintMenuItem;

		private TabControl tabControl;

		/// <summary>
		/// Raised by OnBGroupsFPoolsLoaded only after all four tables load successfully.
		/// </summary>
		public static event EventHandler BGroupsFPoolsLoaded;

		/// <summary>
		/// Pairs a base file name with its table; LoadFiles and the save handler use the name to
		/// build both the .adb and the .txt path.
		/// </summary>
		private struct CCFile
		{
			public string name;
			public CCTable table;

			public CCFile(string name, CCTable table)
			{
				this.name = name;
				this.table = table;
			}
		}

		private System.ComponentModel.Container components = null;

		public MainForm()
		{
			InitializeComponent();
			MainMenu mainMenu = new MainMenu();

			//
			// "File" Menu

			// submenu "Open BGroups/FPools"
			MenuItem fileOpenMenuItem =
				new MenuItem("&Open BGroups/FPools",
							 new System.EventHandler(this.HandleOpenBGroupsFPools));

			// submenu "Save BGroups/FPools"
			MenuItem fileSaveMenuItem =
				new MenuItem("&Save BGroups/FPools",
							 new System.EventHandler(this.HandleSaveBGroupsFPools));
			// Saving combines paths with SourceDir, which stays null until a load succeeds, so
			// Save remains disabled until then.
			fileSaveMenuItem.Enabled = false;
			SaveMenuItem = fileSaveMenuItem;

			// submenu "Print BGroups/FPools"
			MenuItem filePrintMenuItem =
				new MenuItem("&Print BGroups/FPools",
							 new System.EventHandler(this.HandlePrint));
			filePrintMenuItem.Enabled = false;
			PrintMenuItem = filePrintMenuItem;

			// submenu "Exit"
			MenuItem fileExitMenuItem =
				new MenuItem("E&xit",
							 new System.EventHandler(this.HandleExit));

			//
			// "Options" Menu

			// submenu "All"
			MenuItem optionsAllMenuItem =
				new MenuItem("&All",
							 new System.EventHandler(this.HandleAllOptions));

			//
			// "Help" Menu

			// submenu "All"
			MenuItem helpAllMenuItem =
				new MenuItem("&All",
							 new System.EventHandler(this.HandleHelpAll));

			// submenu "About"
			MenuItem helpAboutMenuItem =
				new MenuItem("A&bout",
							 new System.EventHandler(this.HandleHelpAbout));

			//
			// Create the MenuItems

			// create File menu items
			MenuItem fileMenu = new MenuItem("&File");
			// The order of these Add calls sets the menu order: Open, Print, Save, Exit.
			fileMenu.MenuItems.Add(fileOpenMenuItem);
			fileMenu.MenuItems.Add(filePrintMenuItem);
			fileMenu.MenuItems.Add(fileSaveMenuItem);
			fileMenu.MenuItems.Add(fileExitMenuItem);

			// create Options menu items
			MenuItem optionsMenu = new MenuItem("&Options");
			optionsMenu.MenuItems.Add(optionsAllMenuItem);

			// create Tools menu items
			MenuItem toolsMenu = new MenuItem("&Tools");
			toolsMenu.MenuItems.Add("&Replicate", new System.EventHandler(this.HandleReplicate));
			toolsMenu.MenuItems.Add("Replicate across d&ate", new System.EventHandler(this.HandleReplicateByDate));
			toolsMenu.MenuItems.Add("Replicate across d&ifficulty", new System.EventHandler(this.HandleReplicateByDifficulty));
			toolsMenu.MenuItems.Add("Replace &Team", new System.EventHandler(this.HandleTeamReplace));

			// create Help menu items
			MenuItem helpMenu = new MenuItem("&Help");
			helpMenu.MenuItems.Add(helpAllMenuItem);
			helpMenu.MenuItems.Add(helpAboutMenuItem);

			//
			// Add the main menu items

			mainMenu.MenuItems.Add(fileMenu);
			mainMenu.MenuItems.Add(optionsMenu);
			mainMenu.MenuItems.Add(toolsMenu);
			mainMenu.MenuItems.Add(helpMenu);
			this.Menu = mainMenu;

			//
			// create the tab control

			tabControl = new TabControl();

			// Allied
			TabPage alliedPage = new TabPage();
			BGForm alliedBGForm = new BGForm(TeamSide.Allied);
			alliedBGForm.Dock = DockStyle.Fill;
			alliedPage.Text = "Allied BG's";
			alliedPage.Controls.Add(alliedBGForm);
			MainForm.AlliedBGForm = alliedBGForm;

			// German page
			TabPage germanPage = new TabPage();
			BGForm germanBGForm = new BGForm(TeamSide.German);
			germanBGForm.Dock = DockStyle.Fill;
			germanPage.Text = "German BG's";
			germanPage.Controls.Add(germanBGForm);
			MainForm.GermanBGForm = germanBGForm;

			// set tab control's properties
			tabControl.Dock = DockStyle.Fill;
			tabControl.TabPages.Add(alliedPage);
			tabControl.TabPages.Add(germanPage);
			MainForm.BGTabControl = tabControl;

			// add controls to form
			this.Controls.Add(tabControl);
			MainForm.StatusBar = new StatusBar();
			this.Controls.Add(MainForm.StatusBar);
			
			// set form properties
			this.ClientSize = new System.Drawing.Size(950, 665);
			this.Location = new System.Drawing.Point(0, 0);
			this.Text = Constants.Title;
		}


		//
		// main

		[STAThread]
		public static void Main()
		{
			// start the form
			MainForm form = new MainForm();
			// The form is shown before the tables are created and is then handed to
			// Application.Run below, which runs the message loop until it closes.
			form.Show();

			// try to load each table, leave blank if the load fails
			MainForm.AlsTeams = new CCTable("Tables.ini", "AlsTeams");
			MainForm.GETeams = new CCTable("Tables.ini", "GETeams");
			MainForm.BGroups = new CCTable("Tables.ini", "BGroups");
			MainForm.FPools = new CCTable("Tables.ini", "FPools");

			InitTeamTypes();
			MainForm.TeamPair = new CCTable[2];
			MainForm.TeamPair[0] = MainForm.AlsTeams;
			MainForm.TeamPair[1] = MainForm.GETeams;

			// Called after the tables and team types are set up. It can overwrite DefaultFileType,
			// Date and Difficulty, which otherwise keep their static defaults.
			LoadOptions();

			string appDir = System.Windows.Forms.Application.StartupPath;
			string tempDir = Path.Combine(appDir, "Temp");
			// Created up front because LoadFiles and the save handler both throw when Temp is
			// missing.
			if (!Directory.Exists(tempDir))
			{
				try {
					Directory.CreateDirectory(tempDir);
				}
				catch {
					throw (new System.Exception("Failed to create directory" + tempDir));
				}
			}

			// Blocks until the main form closes. SaveOptions runs only afterwards, so an exception
			// escaping Run skips writing the options.
			System.Windows.Forms.Application.Run(form);

			SaveOptions();
		}

		/// <summary>
		/// Reads every &lt;add&gt; element anywhere in BGEdit.xml and ignores unknown keys; an
		/// out-of-range value keeps the current setting, for example difficulty 7 is rejected
		/// because only 0 to 4 fit. A missing key or value attribute, or a non-numeric date or
		/// difficulty, makes this throw.
		/// </summary>
		private static void LoadOptions()
		{
			// determine location of xml file
			string xmlFileName = Path.Combine(System.Windows.Forms.Application.StartupPath, "BGEdit.xml");
			if (!File.Exists(xmlFileName))
			{
				// no XML file
				return;
			}

			// open the file
			XmlDocument doc = new XmlDocument();
			// With no resolver, Load fetches no external DTDs or entities.
			doc.XmlResolver = null;
			doc.Load(xmlFileName);

			// get the XML nodes
			XmlNodeList elementNodes = doc.GetElementsByTagName("add");
			foreach (XmlNode node in elementNodes)
			{
				// get key and values
				string key = node.Attributes["key"].Value;
				string svalue = node.Attributes["value"].Value;

				// process
				if (key == "filetype")
				{
					// filetype
					if (svalue.ToLower() == "txt")
					{
						MainForm.DefaultFileType = FileType.Txt;
					}
					else if (svalue.ToLower() == "adb")
					{
						MainForm.DefaultFileType = FileType.Adb;
					}
				}
				else if (key == "date")
				{
					// date
					int i = int.Parse(svalue);
					if (i >= 0 && i <= Constants.MaxDate)
					{
						MainForm.Date = i;
					}
				}
				else if (key == "difficulty")
				{
					// difficulty
					int i = int.Parse(svalue);
					if (i >= 0 && i < MainForm.DifficultyLabels.Length)
					{
						MainForm.Difficulty = i;
					}
				}
			}
		}

		/// <summary>
		/// Rewrites BGEdit.xml as an appSettings element holding three add elements, the same shape
		/// LoadOptions reads.
		/// </summary>
		private static void SaveOptions()
		{
			// determine location of xml file
			string xmlFileName = Path.Combine(System.Windows.Forms.Application.StartupPath, "BGEdit.xml");

			// create the document
			XmlDocument doc = new XmlDocument();
			// The empty encoding argument leaves the encoding attribute out of the declaration.
			XmlDeclaration declaration = doc.CreateXmlDeclaration("1.0", "", "yes");
			doc.PrependChild(declaration);

			// create the main node
			XmlElement appSettingsNode = doc.CreateElement("appSettings");
			doc.AppendChild(appSettingsNode);

			// process
			AddSetting(doc, appSettingsNode,
					   "filetype", (MainForm.DefaultFileType == FileType.Adb ? "adb" : "txt") );
			AddSetting(doc, appSettingsNode,
					   "date", MainForm.Date.ToString() );
			AddSetting(doc, appSettingsNode,
					   "difficulty", MainForm.Difficulty.ToString() );

			// save the doc
			doc.Save(xmlFileName);
		}

		/// <summary>
		/// Appends &lt;add key="..." value="..."/&gt; under the given appSettings element.
		/// </summary>
		private static void AddSetting(XmlDocument doc, XmlElement appSettings,
									   string key, string tvalue)
		{
			XmlElement node = doc.CreateElement("add");
			XmlAttribute attr = doc.CreateAttribute("key");
			attr.Value = key;
			node.Attributes.Append(attr);
			attr = doc.CreateAttribute("value");
			attr.Value = tvalue;
			node.Attributes.Append(attr);
			appSettings.AppendChild(node);
		}

		/// <summary>
		/// The position in this array is the only link between an index and a name here, so
		/// inserting or reordering entries shifts every later index.
		/// </summary>
		private static void InitTeamTypes()
		{
			MainForm.TeamTypes = new string[]{"Command Infantry",
												 "Command Halftrack",
												 "Command Tank",
												 "Crew",
												 "Sniper",
												 "Anti-Tank Infantry",
												 "Recon",
												 "Rifle",
												 "Heavy Rifle",
												 "Assault Infantry",
												 "Engineer",
												 "Machine Gun",
												 "Mortar",
												 "Light Infantry Gun",
												 "Medium Infantry Gun",
												 "Heavy Infantry Gun",
												 "Light Flak Gun",
												 "Medium Flak Gun",
												 "Heavy Flak Gun",
												 "Light AT Gun",
												 "Medium AT Gun",
												 "Heavy AT Gun",
												 "Truck",
												 "Halftrack",
												 "Recon Vehicle",
												 "Flak Vehicle",
												 "Lt Assault Gun",
												 "Md Assault Gun",
												 "Hvy Assault Gun",
												 "Jmb Assault Gun",
												 "Lt Tank Destroyer",
												 "Md Tank Destroyer",
												 "Hvy Tank Destroyer",
												 "Light Tank",
												 "Medium Tank",
												 "Heavy Tank",
												 "Jumbo Tank",
												 "Scout Car",
												 "Mortar Vehicle"};
		}

		/// <summary>
		/// The user picks any single file, but only its folder and extension are used: all four
		/// tables are loaded from that folder in the chosen format.
		/// </summary>
		private void HandleOpenBGroupsFPools(object sender, System.EventArgs e)
		{
			OpenFileDialog openDialog = new OpenFileDialog();
			openDialog.Filter = "ADB files (*.adb)|*.adb|TXT files (*.txt)|*.txt|All files (*.*)|*.*";
			// Overwritten in both branches below; only the branch for DefaultFileType decides the
			// initial name and filter.
			openDialog.FileName = "BGroups.adb";
			if (MainForm.DefaultFileType == FileType.Adb)
			{
				openDialog.DefaultExt = "adb";
				openDialog.FileName = "BGroups.adb";
				openDialog.FilterIndex = 1;
			}
			else
			{
				openDialog.DefaultExt = "txt";
				openDialog.FileName = "BGroups.txt";
				openDialog.FilterIndex = 2;
			}
			if (MainForm.SourceDir == null)
			{
				// GetCCPath returns null when the registry key or value is missing, and the dialog
				// then opens in its default directory.
				string rootDir = GetCCPath();
				if (rootDir != null)
				{
					openDialog.InitialDirectory = Path.Combine(rootDir, "Data", "Base");
				}
			}
			else
			{
				openDialog.InitialDirectory = MainForm.SourceDir;
			}
			if (openDialog.ShowDialog() != DialogResult.OK)
			{
				return;
			}
			string ext;
			FileType saveFileType;
			// Files with any other extension, including one picked through the All files filter,
			// make the handler return without loading.
			if (Path.GetExtension(openDialog.FileName).ToLower() == ".adb")
			{
				ext = "adb";
				saveFileType = FileType.Adb;
			}
			else if (Path.GetExtension(openDialog.FileName).ToLower() == ".txt")
			{
				ext = "txt";
				saveFileType = FileType.Txt;
			}
			else
			{
				// do nothing;
				return;
			}
			string sourceDir = Path.GetDirectoryName(openDialog.FileName);
			if (!LoadFiles(sourceDir, ext))
			{
				return;
			}
			// These are set only after LoadFiles succeeds, so a failed open keeps the previous
			// directory and format for saving.
			MainForm.SourceDir = sourceDir;
			MainForm.SaveFileType = saveFileType;

			// enable File/Save BGroups/FPools
			MainForm.SaveMenuItem.Enabled = true;

			// enable File/Print BGroups/FPools
			MainForm.PrintMenuItem.Enabled = true;
		}

		/// <summary>
		/// Returns false after showing a message when an .adb file is missing or unpack.exe exits
		/// with a non-zero code. It throws when unpack.exe or the Temp directory is missing. If a
		/// later file fails, the tables already reloaded in this call keep their new contents and
		/// the loaded event is not raised.
		/// </summary>
		private bool LoadFiles(string sourceDir, string ext)
		{
			// file spec
			CCFile[] fileSpec = new CCFile[4];
			fileSpec[0] = new CCFile("AlsTeams", MainForm.AlsTeams);
			fileSpec[1] = new CCFile("GETeams", MainForm.GETeams);
			fileSpec[2] = new CCFile("BGroups", MainForm.BGroups);
			fileSpec[3] = new CCFile("FPools", MainForm.FPools);

			// create progress form
			ProgressForm progressForm = new ProgressForm();
			ProgressBar progressBar = progressForm.ProgressBar;
			// The bar runs from 0 to 4, one step per file; each iteration sets it to the index of
			// the file about to load, and it reaches 4 only after the loop.
			progressBar.Maximum = fileSpec.Length;
			progressBar.Minimum = 0;
			progressBar.Value = 0;
			progressForm.Show();

			if (ext == "adb")
			{
				string exeDir = Path.Combine(System.Windows.Forms.Application.StartupPath, "Exe");
				string unpackExe = Path.Combine(exeDir, "unpack.exe");
				if (!File.Exists(unpackExe))
				{
					progressForm.Close();
					throw (new System.Exception(unpackExe + " does not exist"));
				}
				string tempDir = Path.Combine(System.Windows.Forms.Application.StartupPath, "Temp");
				if (!Directory.Exists(tempDir))
				{
					progressForm.Close();
					throw (new System.Exception("Directory " + tempDir + " does not exist"));
				}

				// process info - unpack
				ProcessStartInfo psi = new ProcessStartInfo();
				psi.FileName = unpackExe;
				psi.CreateNoWindow = true;
				psi.WindowStyle = ProcessWindowStyle.Hidden;

				// unpack individually
				progressForm.Text = "Loading AlsTeams.adb, GETeams.adb, BGroups.adb, and FPools.adb";
				for (int i = 0; i < fileSpec.Length; i++)
				{
					progressBar.Value = i;

					// create the adb file name
					string adbFileName = Path.Combine(sourceDir, fileSpec[i].name + ".adb");

					// check to make sure it exists
					if (!File.Exists(adbFileName))
					{
						MessageBox.Show("Failed to load BGroups/FPools because file " + adbFileName +
										" does not exist");
						progressForm.Close();
						return false;
					}

					// start the process
					psi.Arguments = "\"" + adbFileName + "\" \"" + Path.Combine(tempDir, fileSpec[i].name + ".txt") + "\"";
					Process proc = Process.Start(psi);
					// Waiting for the process to exit first is required, because reading ExitCode
					// while the process is still running throws.
					proc.WaitForExit();
					int exitCode = proc.ExitCode;
					proc.Close();
					if (exitCode != 0)
					{
						MessageBox.Show("Failed to load BGroups/FPools because file " + adbFileName +
										" could not be unpacked");
						progressForm.Close();
						return false;
					}

					// load the table
					fileSpec[i].table.Load(Path.Combine(tempDir, fileSpec[i].name + ".txt"));
				}
			}
			else
			{
				progressForm.Text = "Loading AlsTeams.txt, GETeams.txt, BGroups.txt, and FPools.txt";
				for (int i = 0; i < fileSpec.Length; i++)
				{
					progressBar.Value = i;
					// The loop runs on the UI thread, so Refresh repaints the progress form
					// between loads.
					progressForm.Refresh();

					// load the table
					fileSpec[i].table.Load(Path.Combine(sourceDir, fileSpec[i].name + ".txt"));
				}
			}

			progressBar.Value = fileSpec.Length;
			progressForm.Close();

			// signal that BGroup and FPools are loaded
			OnBGroupsFPoolsLoaded();
			return true;
		}

		/// <summary>
		/// Writes only BGroups and FPools; the team tables are never saved. The handler returns
		/// silently if either table is empty. Both target files are checked for the read-only
		/// attribute before anything is written, so a blocked file stops the whole save instead of
		/// leaving only one of them updated.
		/// </summary>
		private void HandleSaveBGroupsFPools(object sender, System.EventArgs e)
		{
			if (MainForm.BGroups.Rows.Count == 0 || MainForm.FPools.Rows.Count == 0)
			{
				return;
			}

			// file spec
			CCFile[] fileSpec = new CCFile[]{new CCFile("BGroups", MainForm.BGroups),
											new CCFile("FPools", MainForm.FPools)};

			string ext;
			if (MainForm.SaveFileType == FileType.Adb)
			{
				ext = "adb";
			}
			else
			{
				ext = "txt";
			}

			// check to make sure that it is okay to save both (neither has Read-Only attribute)
			for (int i = 0; i < fileSpec.Length; i++)
			{
				// SourceDir is non-null here because the Save item is enabled only after a
				// successful load.
				string fileName = Path.Combine(MainForm.SourceDir, fileSpec[i].name + "." + ext);
				if (File.Exists(fileName) &&
					(File.GetAttributes(fileName) & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
				{
					MessageBox.Show("Cannot save BGroups/FPools because one or both files has the Read-Only property set in " +
									MainForm.SourceDir);
					return;
				}
			}

			// create progress form
			ProgressForm progressForm = new ProgressForm();
			ProgressBar progressBar = progressForm.ProgressBar;
			progressBar.Maximum = fileSpec.Length;
			progressBar.Minimum = 0;
			progressBar.Value = 0;
			progressForm.Show();

			if (MainForm.SaveFileType == FileType.Adb)
			{
				string repackExe = Path.Combine(System.Windows.Forms.Application.StartupPath, "Exe");
				repackExe = Path.Combine(repackExe, "repack.exe");
				if (!File.Exists(repackExe))
				{
					progressForm.Close();
					throw (new System.Exception(repackExe + " does not exist"));
				}
				string tempDir = Path.Combine(System.Windows.Forms.Application.StartupPath, "Temp");
				if (!Directory.Exists(tempDir))
				{
					progressForm.Close();
					throw (new System.Exception("Directory " + tempDir + " does not exist"));
				}

				// process info - repack
				ProcessStartInfo psi = new ProcessStartInfo();
				psi.FileName = repackExe;
				psi.CreateNoWindow = true;
				psi.WindowStyle = ProcessWindowStyle.Hidden;

				// repack individually
				progressForm.Text = "Saving BGroups.adb and FPools.adb";
				for (int i = 0; i < fileSpec.Length; i++)
				{
					progressBar.Value = i;
					progressForm.Refresh();

					// save the txt file before repackaging
					fileSpec[i].table.Save(Path.Combine(tempDir, fileSpec[i].name + ".txt"));

					// start the process
					psi.Arguments = "\"" + Path.Combine(tempDir, fileSpec[i].name + ".txt") + "\" \"" +
									Path.Combine(MainForm.SourceDir, fileSpec[i].name + ".adb") + "\"";
					// Each repack runs to completion before the next file is saved.
					Process proc = Process.Start(psi);
					proc.WaitForExit();
					proc.Close();
				}
			}
			else
			{
				// save as txt
				progressForm.Text = "Saving BGroups.txt and FPools.txt";
				for (int i = 0; i < fileSpec.Length; i++)
				{
					progressBar.Value = i;
					progressForm.Refresh();

					// save the table
					fileSpec[i].table.Save(Path.Combine(MainForm.SourceDir, fileSpec[i].name + ".txt"));
				}
			}

			progressBar.Value = fileSpec.Length;
			progressForm.Refresh();
			progressForm.Close();
		}

		private void OnBGroupsFPoolsLoaded()
		{
			// The event is null while it has no subscribers, so it is raised only after this
			// check; the sender is this form.
			if (MainForm.BGroupsFPoolsLoaded != null)
			{
				MainForm.BGroupsFPoolsLoaded(this, new EventArgs());
			}
		}

		private void HandleAllOptions(object sender, System.EventArgs e)
		{
			OptionsForm form = new OptionsForm();
			form.ShowDialog();
		}

		/// <summary>
		/// Each Tools and Options handler shows its form modally, blocking this window until that
		/// form closes.
		/// </summary>
		private void HandleReplicate(object sender, System.EventArgs e)
		{
			ReplicateForm form = new ReplicateForm();
			form.ShowDialog();
		}

		private void HandleReplicateByDate(object sender, System.EventArgs e)
		{
			DateReplicateForm form = new DateReplicateForm();
			form.ShowDialog();
		}

		private void HandleReplicateByDifficulty(object sender, System.EventArgs e)
		{
			DiffReplicateForm form = new DiffReplicateForm();
			form.ShowDialog();
		}

		private void HandleTeamReplace(object sender, System.EventArgs e)
		{
			TeamReplaceForm form = new TeamReplaceForm();
			form.ShowDialog();
		}

		private void HandleExit(object sender, System.EventArgs e)
		{
			this.Close();
		}

		/// <summary>
		/// FindExecutable fills the 256-byte buffer with a program path for BGEdit.htm in the
		/// startup folder; the bytes are read as ASCII, turned into a string, and that program is
		/// started with the help file's full path as its argument.
		/// </summary>
		private void HandleHelpAll(object sender, System.EventArgs e)
		{
			string fileName = Path.Combine(System.Windows.Forms.Application.StartupPath, "BGEdit.htm");
			byte[] buffer = new byte[256];
			APICall.FindExecutable("BGEdit.htm", System.Windows.Forms.Application.StartupPath, buffer);
			byte[] unicodeBuffer = Encoding.Convert(Encoding.ASCII, Encoding.Unicode, buffer);
			string prog = Encoding.Unicode.GetString(unicodeBuffer);
			ProcessStartInfo psi = new ProcessStartInfo(prog, fileName);
			Process.Start(psi);
		}

		private void HandlePrint(object sender, System.EventArgs e)
		{
			Printing print = new Printing();
			print.Print();
		}

		private void HandleHelpAbout(object sender, System.EventArgs e)
		{
			AboutForm form = new AboutForm();
			form.ShowDialog();
		}

		/// <summary>
		/// Returns the InstalledTo value under Constants.RegistryKey in HKEY_LOCAL_MACHINE, or null
		/// when the key or the value is missing; a value that is not a string makes the cast throw.
		/// </summary>
		private string GetCCPath()
		{
			RegistryKey machine = Registry.LocalMachine;
			RegistryKey key = machine.OpenSubKey(Constants.RegistryKey);
			if (key == null)
			{
				return null;
			}

			object objValue = key.GetValue("InstalledTo");
			// The value has already been read, so the key can be closed before the null check.
			key.Close();
			if (objValue == null)
			{
				return null;
			}

			return (string)objValue;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			// 
			// MainForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(776, 685);
			this.Name = "MainForm";
			this.Text = "MainForm";

		}
	}
}
