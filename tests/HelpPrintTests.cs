using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace BGEdit.Tests
{
	public class HelpPrintTests
	{
		// Waits a bounded time for a file that another process writes
		static string WaitFor(Func<string> find)
		{
			// At most 600 × 100 ms, that is one minute.
			for (int i = 0; i < 600 && find() == null; i++)
				Thread.Sleep(100);
			return find();
		}

		[Fact]
		public void PrintSendsEachSidesReportToThePrinter()
		{
			string pdfFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "PDF");
			// Taken one second early so a PDF stamped within the same second still counts.
			DateTime start = DateTime.Now.AddSeconds(-1);
			string folder = Data.Write();
			App.Run(form =>
			{
				App.Open(form, Path.Combine(folder, "BGroups.txt"));
				// Answers the print dialog, which blocks File -> Print until it is closed.
				App.When(dialog => dialog.GetType().Name == "DialogForm", dialog => App.Press(dialog, "OK"));
				App.Click(form, 0, 1);
			});
			string pdf = WaitFor(() => Directory.Exists(pdfFolder) ? Directory.GetFiles(pdfFolder, "*.pdf").FirstOrDefault(file => File.GetLastWriteTime(file) >= start) : null);
			Assert.NotNull(pdf);
			// Gives the writer time to finish the file before pdftotext reads it.
			Thread.Sleep(1000);
			Process pdftotext = Process.Start(new ProcessStartInfo("pdftotext", "-layout \"" + pdf + "\" -") { UseShellExecute = false, RedirectStandardOutput = true });
			// Whitespace is collapsed so the column layout and line breaks don't matter.
			string text = Regex.Replace(pdftotext.StandardOutput.ReadToEnd(), @"\s+", " ");
			Assert.Contains("For Date = 0", text);
			Assert.Contains("Allied Battlegroups and ForcePools 101st Airborne Command Tank Crew", text);
			Assert.Contains("Squad 102 Sherman 0 2nd Armored Crew", text);
			Assert.Contains("German Battlegroups and ForcePools 9th SS Panzer Anti-Tank Infa Recon", text);
			Assert.Contains("ForcePool: Grenadiers 402 MG 42 0", text);
		}

		[Fact]
		public void HelpAllOpensTheHelpPageWithTheProgramThatShell32Names()
		{
			string bin = Data.Folder();
			string record = Path.Combine(bin, "opened");
			// A fake xdg-open placed first on PATH records the arguments it was given.
			File.WriteAllText(Path.Combine(bin, "xdg-open"), "#!/bin/sh\necho \"$@\" > " + record + "\n");
			Process.Start("chmod", "+x " + Path.Combine(bin, "xdg-open")).WaitForExit();
			string path = Environment.GetEnvironmentVariable("PATH");
			// The ":" separator assumes a Unix PATH. The old value is restored in the finally.
			Environment.SetEnvironmentVariable("PATH", bin + ":" + path);
			try
			{
				App.Run(form => App.Click(form, 3, 0));
			}
			finally
			{
				Environment.SetEnvironmentVariable("PATH", path);
			}
			Assert.NotNull(WaitFor(() => File.Exists(record) ? record : null));
			Assert.Equal(Path.Combine(Application.StartupPath, "BGEdit.htm"), File.ReadAllText(record).Trim());
		}

		[Fact]
		public void HelpAboutShowsTitleAndVersion()
		{
			string text = null;
			App.Run(form =>
			{
				App.When(dialog => dialog is AboutForm, dialog =>
				{
					text = dialog.Text + ": " + ((MessageForm)dialog).Label;
					dialog.Close();
				});
				App.Click(form, 3, 1);
			});
			// The label holds the title and the version on separate lines.
			Assert.Equal("About: " + Constants.Title + "\n" + Constants.Version, text);
		}
	}
}
