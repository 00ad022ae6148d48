using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Utility;
using Xunit;

namespace BGEdit.Tests
{
	public class TableTests
	{
		// A table of each column type, from a definition file of its own
		static CCTable Kinds(string folder)
		{
			string definition = Path.Combine(folder, "Kinds.ini");
			if (!File.Exists(definition))
				File.WriteAllText(definition, "; one column a type\n[Kinds]\nc \"B\",B\nc \"W\",W\nc \"I\",I\n\nc \"S\",S,8\nC \"P\",P,3\nc \"H\",H,2\n");
			string fileName = Path.Combine(folder, "Kinds.txt");
			if (!File.Exists(fileName))
				File.WriteAllBytes(fileName, new byte[0]);
			CCTable table = new CCTable(definition, "Kinds");
			table.Load(fileName);
			return table;
		}

		[Fact]
		public void TableSavesAndLoadsFixedLengthRecordsOfEachType()
		{
			string folder = Data.Folder();
			CCTable table = Kinds(folder);
			CCRow row = table.NewRow();
			row["B"] = (byte)7;
			row["W"] = (short)-2;
			row["I"] = 70000;
			row["S"] = "abc";
			row["P"] = new byte[] { 1, 2, 3 };
			row["H"] = new byte[] { 4, 5 };
			table.Rows.Add(row);
			table.Save(Path.Combine(folder, "Kinds.txt"));

			Assert.Equal(new byte[] { 7, 0xFE, 0xFF, 0x70, 0x11, 1, 0, (byte)'a', (byte)'b', (byte)'c', 0, 0, 0, 0, 0, 1, 2, 3, 4, 5 }, File.ReadAllBytes(Path.Combine(folder, "Kinds.txt")));
			CCRow loaded = Kinds(folder).Rows.Single();
			Assert.Equal(new object[] { (byte)7, (short)-2, 70000, "abc" }, new[] { loaded["B"], loaded["W"], loaded["I"], loaded["S"] });
			Assert.Equal(new byte[] { 1, 2, 3 }, (byte[])loaded["P"]);
			Assert.Equal(new byte[] { 4, 5 }, (byte[])loaded["H"]);

			// a string as long as the column, or longer, keeps its NUL terminator
			loaded["S"] = "abcdefghij";
			Assert.Equal("abcdefg", loaded["S"]);
		}

		[Theory]
		[InlineData("[Other]\nc \"A\",B\n", "Failed to find table definition section in ")]
		[InlineData("[Kinds]\nx \"A\",B\n", "Unrecognized line in table definition: x \"A\",B")]
		[InlineData("[Kinds]\nc \"A\",Q\n", "Unexpected type code in line: c \"A\",Q")]
		[InlineData("[Kinds]\nc \"A\"B\n", "Comma expected after 2nd quote")]
		public void DefinitionErrorsAreRefused(string definition, string message)
		{
			string fileName = Path.Combine(Data.Folder(), "Kinds.ini");
			File.WriteAllText(fileName, definition);
			Assert.StartsWith(message, Assert.ThrowsAny<Exception>(() => new CCTable(fileName, "Kinds")).Message);
		}

		[Fact]
		public void RowErrorsAreRefused()
		{
			string folder = Data.Folder();
			File.WriteAllBytes(Path.Combine(folder, "Kinds.txt"), new byte[21]);
			Assert.StartsWith("Partially read row from file ", Assert.ThrowsAny<Exception>(() => Kinds(folder)).Message);

			folder = Data.Folder();
			File.WriteAllBytes(Path.Combine(folder, "Kinds.txt"), Enumerable.Repeat((byte)'x', 20).ToArray());
			CCRow row = Kinds(folder).Rows.Single();
			Assert.Equal("Null char not found", Assert.ThrowsAny<Exception>(() => row["S"]).Message);
			Assert.Equal("Column access failed for: 'Z'", Assert.ThrowsAny<Exception>(() => row["Z"]).Message);
		}

		[Fact]
		public void DisplayShowsARowPerRecord()
		{
			CCTable teams = Data.Table(Data.Write(), "AlsTeams");
			teams.Display();
			Form form = Application.OpenForms.Cast<Form>().Last();
			DataTable shown = (DataTable)App.Find<DataGrid>(form).Single().DataSource;
			form.Close();
			Assert.Equal(new[] { "Name", "Type", "Class" }, shown.Columns.Cast<DataColumn>().Select(column => column.ColumnName));
			Assert.Equal(new[] { "Bazooka 5 3", "Sherman 34 2", "HQ Section 0 1", "Rifle Squad 7 0" }, shown.Rows.Cast<DataRow>().Select(row => string.Join(" ", row.ItemArray)));
		}

		[Fact]
		public void AFormClosesItsDependentsAndTheyLeaveItsSource()
		{
			MyForm source = new MyForm();
			MyForm form = new MyForm();
			form.SourceForm = source;
			MyForm dependent = new MyForm();
			dependent.SourceForm = form;
			form.AddDependentForm(dependent, true);
			Assert.True(source.HasDependentForm(dependent) && form.HasAnyDependentTransactionForm());

			form.Show();
			dependent.Show();
			form.Close();
			Assert.True(dependent.IsDisposed);
			Assert.False(source.HasAnyDependentForm() || form.HasAnyDependentForm());
		}
	}
}
