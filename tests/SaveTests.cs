using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace BGEdit.Tests
{
	public class SaveTests
	{
		// Picks a new type for the first team of the selected battlegroup
		static void EditTeamType()
		{
			App.Choose(App.Find<ComboBox>(MainForm.AlliedBGForm, "comboBox1"), 12);
		}

		[Fact]
		public void SaveTxtWritesBothTables()
		{
			string folder = Data.Write();
			App.Run(form =>
			{
				App.Open(form, Path.Combine(folder, "BGroups.txt"));
				EditTeamType();
				MainForm.FPools.Rows[5]["Quantity 1"] = 77;
				App.Click(form, 0, 2);
			});
			Assert.Equal(12, (int)Data.Table(folder, "BGroups").Rows[1]["Team 1 Type"]);
			Assert.Equal(77, (int)Data.Table(folder, "FPools").Rows[5]["Quantity 1"]);
		}

		[Fact]
		public void SaveAdbRepacksBothTables()
		{
			string folder = Data.Write();
			Data.Pack(folder);
			App.Run(form =>
			{
				App.Open(form, Path.Combine(folder, "BGroups.adb"));
				EditTeamType();
				App.Click(form, 0, 2);
			});
			string unpacked = Data.Folder();
			foreach (string name in new[] { "BGroups", "FPools" })
				Data.Tool("unpack.exe", Path.Combine(folder, name + ".adb"), Path.Combine(unpacked, name + ".txt"));
			Assert.Equal(12, (int)Data.Table(unpacked, "BGroups").Rows[1]["Team 1 Type"]);
			Assert.Equal(20, Data.Table(unpacked, "FPools").Rows.Count);
		}

		[Fact]
		public void SaveRefusesAReadOnlyFile()
		{
			string folder = Data.Write();
			string fpools = Path.Combine(folder, "FPools.txt");
			File.SetAttributes(fpools, FileAttributes.ReadOnly);
			byte[] bgroups = File.ReadAllBytes(Path.Combine(folder, "BGroups.txt"));
			App.Run(form =>
			{
				App.Open(form, Path.Combine(folder, "BGroups.txt"));
				EditTeamType();
				App.CloseMessage();
				App.Click(form, 0, 2);
			});
			Assert.Equal("Cannot save BGroups/FPools because one or both files has the Read-Only property set in " + folder, App.Messages.Single());
			Assert.Equal(bgroups, File.ReadAllBytes(Path.Combine(folder, "BGroups.txt")));
		}
	}
}
