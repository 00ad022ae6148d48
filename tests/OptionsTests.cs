using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace BGEdit.Tests
{
	public class OptionsTests
	{
		[Fact]
		public void StartShowsBothTabsMakesTempAndReadsTheOptions()
		{
			string temp = Path.Combine(Application.StartupPath, "Temp");
			if (Directory.Exists(temp))
				Directory.Delete(temp, true);
			App.Run(form =>
			{
				Assert.Equal(Constants.Title, form.Text);
				Assert.Equal(new[] { "Allied BG's", "German BG's" }, MainForm.BGTabControl.TabPages.Cast<TabPage>().Select(page => page.Text));
				Assert.True(Directory.Exists(temp));
				// 95 matches the columns Data writes: Name, Nationality, Class, Date and
				// Difficulty, plus 45 × 2 slot columns.
				Assert.Equal(95, MainForm.FPools.Columns.Count);
				Assert.Equal(new object[] { 3, 1, FileType.Txt }, new object[] { MainForm.Date, MainForm.Difficulty, MainForm.DefaultFileType });
			}, App.Options("txt", 3, 1));
		}

		[Fact]
		public void OptionsOutOfRangeAreIgnored()
		{
			App.Run(form =>
			{
				// "zip", 25 and 5 are rejected, so the defaults that Run set remain.
				Assert.Equal(new object[] { 0, 2, FileType.Adb }, new object[] { MainForm.Date, MainForm.Difficulty, MainForm.DefaultFileType });
			}, App.Options("zip", 25, 5));
		}

		[Fact]
		public void OkRefreshesThePoolsCancelChangesNothingAndTheChoiceIsKept()
		{
			string folder = Data.Write();
			App.Run(form =>
			{
				App.Open(form, Path.Combine(folder, "BGroups.txt"));
				App.Answer("OptionsForm", dialog =>
				{
					App.Find<RadioButton>(dialog, "txtRadioButton").Checked = true;
					App.Find<ComboBox>(dialog, "dateComboBox").SelectedIndex = 1;
					App.Press(dialog, "okButton");
				});
				App.Click(form, 1, 0);
				// 112 is Data.Quantity(1, 1, 2) and 412 is Data.Quantity(4, 1, 2): the pools for
				// date 1.
				Assert.Equal("Rifle Squad 112", App.Pool(MainForm.AlliedBGForm)[0]);
				Assert.Equal("Grenadiers 412", App.Pool(MainForm.GermanBGForm)[0]);

				App.Answer("OptionsForm", dialog =>
				{
					App.Find<ComboBox>(dialog, "difficultyComboBox").SelectedIndex = 3;
					App.Press(dialog, "cancelButton");
				});
				App.Click(form, 1, 0);
				Assert.Equal(2, MainForm.Difficulty);
				Assert.Equal("Rifle Squad 112", App.Pool(MainForm.AlliedBGForm)[0]);
			});
			// This run reads the BGEdit.xml that the previous run saved on Exit.
			App.Run(form =>
			{
				Assert.Equal(new object[] { 1, 2, FileType.Txt }, new object[] { MainForm.Date, MainForm.Difficulty, MainForm.DefaultFileType });
			}, File.ReadAllText(App.OptionsFile));
		}

		[Fact]
		public void ExitClosesTheWindowAndSavesTheOptions()
		{
			MainForm window = null;
			App.Run(form => window = form);
			Assert.True(window.IsDisposed);
			// The date 0 is the one App.Run set before start.
			Assert.Contains("<add key=\"date\" value=\"0\" />", File.ReadAllText(App.OptionsFile));
		}
	}
}
