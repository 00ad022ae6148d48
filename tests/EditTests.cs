using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace BGEdit.Tests
{
	public class EditTests
	{
		static CCRow PoolRow(int fpClass)
		{
			// Date 0 and Difficulty 2 are the defaults that App.Run sets. First throws if no such
			// row exists.
			return MainForm.FPools.Rows.First(row => (int)row["Class"] == fpClass && (int)row["Date"] == 0 && (int)row["Difficulty"] == 2);
		}

		static short[] Teams(CCRow pool, int count)
		{
			return Enumerable.Range(1, count).Select(n => (short)pool["Team Class " + n]).ToArray();
		}

		static void SelectTeam(string name)
		{
			TreeView tree = App.Find<TreeView>(MainForm.AlliedBGForm, "treeView");
			// Searches two levels of the tree, each node's children before the node itself.
			tree.SelectedNode = tree.Nodes.Cast<TreeNode>().SelectMany(node => node.Nodes.Cast<TreeNode>().Concat(new[] { node })).First(node => node.Text.StartsWith(name));
		}

		[Fact]
		public void PickingABattlegroupShowsItAndAComboBoxWritesItsTeamType()
		{
			string folder = Data.Write();
			App.Run(form =>
			{
				App.Open(form, Path.Combine(folder, "BGroups.txt"));
				App.Find<ListBox>(MainForm.AlliedBGForm, "bgListBox").SelectedIndex = 1;
				ComboBox comboBox = App.Find<ComboBox>(MainForm.AlliedBGForm, "comboBox15");
				Assert.Equal(MainForm.TeamTypes[17], comboBox.Text);
				// 202 is Data.Quantity(2, 0, 2), the pool of class 2. Sherman is team class 2 and
				// has quantity 0.
				Assert.Equal(new[] { "Rifle Squad 202", "Sherman 0" }, App.Pool(MainForm.AlliedBGForm));

				App.Choose(comboBox, 33);
				Assert.Equal(33, (int)MainForm.BGroups.Rows[2]["Team 15 Type"]);
			});
		}

		[Fact]
		public void AddRemoveAndQuantityEditTheForcePool()
		{
			string folder = Data.Write();
			App.Run(form =>
			{
				App.Open(form, Path.Combine(folder, "BGroups.txt"));
				SelectTeam("Bazooka");
				App.Press(MainForm.AlliedBGForm, "addButton");
				// 102 is Data.Quantity(1, 0, 2), the pool of class 1.
				Assert.Equal(new[] { "Rifle Squad 102", "Sherman 0", "Bazooka 0" }, App.Pool(MainForm.AlliedBGForm));

				// sorted by Name, as a click on its header does: Bazooka, Rifle Squad, Sherman
				DataGrid grid = App.Find<DataGrid>(MainForm.AlliedBGForm, "dataGrid");
				((DataView)grid.DataSource).Sort = "Name";
				DataRowView bazooka = ((DataView)grid.DataSource)[0];
				bazooka.BeginEdit();
				bazooka["Quantity"] = 7;
				bazooka.EndEdit();
				// Row 2 of the sorted view is Sherman, so Sherman is the team removed.
				grid.CurrentCell = new DataGridCell(2, 1);
				App.Press(MainForm.AlliedBGForm, "removeButton");

				Assert.Equal(new[] { "Rifle Squad 102", "Bazooka 7" }, App.Pool(MainForm.AlliedBGForm));
				CCRow pool = PoolRow(1);
				// Rifle Squad (0) and Bazooka (3), then the -1 that ends the list.
				Assert.Equal(new short[] { 0, 3, -1 }, Teams(pool, 3));
				Assert.Equal(7, (int)pool["Quantity 2"]);
			});
		}

		[Fact]
		public void AddRefusesACategoryATeamAlreadyThereAndAFullPool()
		{
			string folder = Data.Write();
			CCTable fpools = Data.Table(folder, "FPools");
			// Row 8 is the first row of class 2 (4 rows a pool), with Date 0 and Difficulty 2.
			// Slots 1 to 44 are filled, leaving slot 45 as -1.
			for (int n = 1; n < 45; n++)
				fpools.Rows[8]["Team Class " + n] = (short)2;
			fpools.Save(Path.Combine(folder, "FPools.txt"));
			App.Run(form =>
			{
				App.Open(form, Path.Combine(folder, "BGroups.txt"));
				SelectTeam("Infantry");
				App.Press(MainForm.AlliedBGForm, "addButton");
				// Set up before the Sherman press because its message box blocks PerformClick
				// until the timer closes it.
				App.CloseMessage();
				SelectTeam("Sherman");
				App.Press(MainForm.AlliedBGForm, "addButton");
				Assert.Equal(new short[] { 0, 2, -1 }, Teams(PoolRow(1), 3));

				App.Find<ListBox>(MainForm.AlliedBGForm, "bgListBox").SelectedIndex = 1;
				// Answers the Bazooka press on the class 2 pool filled above.
				App.CloseMessage();
				SelectTeam("Bazooka");
				App.Press(MainForm.AlliedBGForm, "addButton");
				Assert.Equal(new[] { "Team already exists in Force Pool", "Out of team space" }, App.Messages);
				// A refused add leaves the last slot empty.
				Assert.Equal(-1, (short)PoolRow(2)["Team Class 45"]);
			});
		}

		[Fact]
		public void OpenStopsAtABadTeamTypeOrAMissingPool()
		{
			string folder = Data.Write();
			CCTable bgroups = Data.Table(folder, "BGroups");
			bgroups.Rows[1]["Team 1 Type"] = 39;
			bgroups.Save(Path.Combine(folder, "BGroups.txt"));
			App.Run(form =>
			{
				Exception error = Assert.ThrowsAny<Exception>(() => App.Open(form, Path.Combine(folder, "BGroups.txt")));
				Assert.StartsWith("Invalid team type 39 in Allied  battlegroup \"101st Airborne\"", error.Message);
			});

			folder = Data.Write();
			// Data writes only dates 0 and 1, so no pool exists for date 5.
			App.Run(form =>
			{
				Exception error = Assert.ThrowsAny<Exception>(() => App.Open(form, Path.Combine(folder, "BGroups.txt")));
				Assert.Equal("Failed to update Force Pool", error.Message);
			}, App.Options("txt", 5, 2));
		}
	}
}
