using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

namespace BGEdit.Tests
{
	// Small tables in the layout of Tables.ini, written by CCTable into a folder of the test's own.
	// Teams are written last first, so a team's Class is not its row index; pool quantities tell each pool entry apart.
	public static class Data
	{
		/// <summary>
		/// Pairs of { Date, Difficulty }. Each battlegroup's force pool gets one row for each pair,
		/// so 4 rows a pool.
		/// </summary>
		public static readonly int[][] Entries = { new[] { 0, 2 }, new[] { 1, 2 }, new[] { 0, 3 }, new[] { 1, 3 } };

		public static string Folder()
		{
			string folder = Path.Combine(Path.GetTempPath(), "bgedit-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
			return folder;
		}

		// A table of the given section, loaded from the folder, or empty when the file is missing
		public static CCTable Table(string folder, string name)
		{
			string fileName = Path.Combine(folder, name + ".txt");
			if (!File.Exists(fileName))
				File.WriteAllBytes(fileName, new byte[0]);
			CCTable table = new CCTable("Tables.ini", name);
			table.Load(fileName);
			return table;
		}

		// Writes AlsTeams, GETeams, BGroups and FPools into a new folder
		public static string Write()
		{
			string folder = Folder();
			Teams(folder, "AlsTeams", "Rifle Squad", 7, "HQ Section", 0, "Sherman", 34, "Bazooka", 5);
			Teams(folder, "GETeams", "Grenadiers", 7, "Panzer IV", 34, "MG 42", 11, "Tiger", 35);

			CCTable bgroups = Table(folder, "BGroups");
			string[] names = { "Allied Core", "101st Airborne", "2nd Armored", "German Core", "9th SS Panzer" };
			for (int i = 0; i < names.Length; i++)
			{
				CCRow row = bgroups.NewRow();
				row["Name"] = names[i];
				// The first three battlegroups are Allied (0), the last two German (1).
				row["Nationality"] = (byte)(i < 3 ? 0 : 1);
				row["Force Pool"] = i;
				for (int n = 1; n <= 15; n++)
					row["Team " + n + " Type"] = i + n;
				bgroups.Rows.Add(row);
			}
			bgroups.Save(Path.Combine(folder, "BGroups.txt"));

			CCTable fpools = Table(folder, "FPools");
			for (int i = 0; i < names.Length; i++)
			{
				foreach (int[] entry in Entries)
				{
					CCRow row = fpools.NewRow();
					row["Name"] = names[i] + " FP";
					row["Nationality"] = (byte)(i < 3 ? 0 : 1);
					row["Class"] = i;
					row["Date"] = entry[0];
					row["Difficulty"] = entry[1];
					for (int n = 1; n <= 45; n++)
					{
						// Slots 1 and 2 hold team classes 0 and 2. Slot 3 onward holds -1, the end
						// of the list.
						row["Team Class " + n] = (short)(n <= 2 ? (n - 1) * 2 : -1);
						// Only the first team has a quantity.
						row["Quantity " + n] = n == 1 ? Quantity(i, entry[0], entry[1]) : 0;
					}
					fpools.Rows.Add(row);
				}
			}
			fpools.Save(Path.Combine(folder, "FPools.txt"));
			return folder;
		}

		// Packs each .txt table of the folder into an .adb with Exe/repack.exe, leaving only the .adb
		public static void Pack(string folder)
		{
			foreach (string name in new[] { "AlsTeams", "GETeams", "BGroups", "FPools" })
			{
				string fileName = Path.Combine(folder, name);
				Tool("repack.exe", fileName + ".txt", fileName + ".adb");
				File.Delete(fileName + ".txt");
			}
		}

		// Runs the game's packing tool, or its stand-in, from Exe/
		public static void Tool(string exe, string input, string output)
		{
			// Waits so that the output exists before Pack deletes the input.
			Process.Start(Path.Combine(Application.StartupPath, "Exe", exe), "\"" + input + "\" \"" + output + "\"").WaitForExit();
		}

		// The quantity of the first team in the pool entry of class, date and difficulty
		public static int Quantity(int fpClass, int date, int difficulty)
		{
			// Example: Quantity(1, 0, 2) = 102 and Quantity(4, 1, 2) = 412. The digits stay
			// readable while date and difficulty are below 10.
			return 100 * fpClass + 10 * date + difficulty;
		}

		static void Teams(string folder, string name, params object[] teams)
		{
			CCTable table = Table(folder, name);
			// Written in reverse, so in AlsTeams the row at index 0 is Bazooka with Class 3, and
			// Sherman at index 1 has Class 2.
			for (int i = teams.Length / 2 - 1; i >= 0; i--)
			{
				CCRow row = table.NewRow();
				row["Name"] = teams[2 * i];
				// A boxed int can't be unboxed as short, hence the two casts.
				row["Type"] = (short)(int)teams[2 * i + 1];
				row["Class"] = (short)i;
				table.Rows.Add(row);
			}
			table.Save(Path.Combine(folder, name + ".txt"));
		}
	}
}
