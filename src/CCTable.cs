/*
 * Loads a fixed-width binary table whose column layout comes from a sectioned text definition
 * file. Callers can read and write typed column values by name, save the table back and show it in
 * a grid. CCTable's constructor parses the definition into CCColumnDef entries, and NewRow builds
 * a CCRow holding one zeroed CCColumnData buffer per column. Load reads rows until a row finds no
 * more data, and Save writes every row's buffers back-to-back with no header, so a saved file
 * reads back with the same definition. Rows stays null until Load runs, so Save and Display need
 * Load first.
 */
using System;
using System.IO;
using System.Data;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Text;

namespace BGEdit
{
	/// <summary>
	/// One column of a table definition: typeCode is one of B, W, I, S, P or H, and length is the
	/// column's byte width in each row.
	/// </summary>
	public class CCColumnDef
	{
		public string	name;
		public char		typeCode;
		public int		length;
		
		public CCColumnDef(string name, char typeCode, int length)
		{
			this.name = name; this.typeCode = typeCode; this.length = length;
		}
	}

	/// <summary>
	/// A row's copy of a column definition plus the column's raw bytes. data starts as length zero
	/// bytes, but the W, I, P and H setters replace the array.
	/// </summary>
	public class CCColumnData
	{
		public string	name;
		public char		typeCode;
		public int		length;
		public byte[]	data;

		public CCColumnData(string name, char typeCode, int length)
		{
			this.name = name; this.typeCode = typeCode;
			this.length = length;
			this.data = new byte [length];
		}
	}

	public class CCRow
	{
		/// <summary>
		/// Holds CCColumnData in the same order as table.Columns, which is also the order in which
		/// bytes are read and written.
		/// </summary>
		ArrayList		columns;
		CCTable			table;

		public CCRow(CCTable table)
		{
			this.table = table;
			columns = new ArrayList();
		
			for(int i=0; i<table.Columns.Count; ++i)
				columns.Add(new CCColumnData(
					((CCColumnDef)table.Columns[i]).name,
					((CCColumnDef)table.Columns[i]).typeCode,
					((CCColumnDef)table.Columns[i]).length));
		}

		public object this [string name]
		{
			get 
			{
				int i;
				for(i=0; i<columns.Count; ++i)
					if (((CCColumnData)columns[i]).name == name)
						break;

				if (i == columns.Count)
						throw new Exception("Column access failed for: '" + name + "'");


				char typeCode = ((CCColumnData)columns[i]).typeCode;
				byte[] data = ((CCColumnData)columns[i]).data;
				object returnValue = null;

				switch(typeCode)
				{
					case 'B':	returnValue = data[0];
							break;
					// The stored string ends at its first zero byte, and a buffer with no zero
					// throws. For a 6-byte column holding A, B, C, 0, 0, 0, i stops at 3 and bytes
					// 0-2 become the string.
					case 'S':
							for(i=0; i<data.Length; ++i)
								if (data[i] == 0)
									break;
							if (i == data.Length)
								throw new Exception("Null char not found");

							byte[] scratch = System.Text.Encoding.Convert(
													System.Text.Encoding.ASCII,
													System.Text.Encoding.Unicode,
													data, 0, i);

							returnValue = System.Text.Encoding.Unicode.GetString(scratch);
							break;
					// BitConverter uses the machine's byte order, and Write stores these bytes
					// unchanged.
					case 'W':	returnValue = BitConverter.ToInt16(data, 0);
							break;
					case 'I': 	returnValue = BitConverter.ToInt32(data, 0);
							break;
					case 'H':
					case 'P':	returnValue = data;
							break;
					default: throw new Exception("Unknown typeCode: " + typeCode);
				}
			
				return returnValue;
			}
	

			set
			{
				int i;
				for(i=0; i<columns.Count; ++i)
					if (((CCColumnData)columns[i]).name == name)
						break;

				if (i == columns.Count)
						throw new Exception("Column access failed for: '" + name + "'");

				char typeCode = ((CCColumnData)columns[i]).typeCode;

				switch(typeCode)
				{
					case 'B':
						((CCColumnData)columns[i]).data[0] = (byte)value;
						break;
					case 'W':
						((CCColumnData)columns[i]).data = BitConverter.GetBytes((short)value);
						break;
					case 'I': 
						((CCColumnData)columns[i]).data = BitConverter.GetBytes((int)value);
						break;
					case 'P':
					case 'H':
						((CCColumnData)columns[i]).data = (byte[])value;
						break;
					// Copies at most length-1 bytes and zero-fills the rest, so the stored string
					// always keeps the terminating zero that the getter needs. For an 8-byte
					// column, ABCDEFGHIJ keeps ABCDEFG plus one zero.
					case 'S':
						string s = (string)value;
						byte[] scratch = System.Text.Encoding.Convert(
														System.Text.Encoding.Unicode,
														System.Text.Encoding.ASCII,
														System.Text.Encoding.Unicode.GetBytes(s));
						int c;
						for(c=0; c<scratch.Length && c<((CCColumnData)columns[i]).data.Length-1; ++c)
							((CCColumnData)columns[i]).data[c] = scratch[c];
						for(; c<((CCColumnData)columns[i]).data.Length; ++c)
							((CCColumnData)columns[i]).data[c] = 0;
						break;
					default: throw new Exception("Unknown typeCode: " + typeCode);
				}
			}
		}

		/// <summary>
		/// Fills each column buffer in order straight from the stream. A short read on the first
		/// column means end of data and returns false so Load stops; a short read on any later
		/// column throws because the file ends mid-row.
		/// </summary>
		public bool Read(FileStream file)
		{
			int remaining = columns.Count;

			for(int i=0; i<remaining; ++i)
			{
				int numRead = file.Read(((CCColumnData)columns[i]).data, 0, ((CCColumnData)columns[i]).length);
				if (numRead < ((CCColumnData)columns[i]).length)
				{
						if (i == 0) // didn't find even one
							return false;
						else
							throw new Exception("Partially read row from file " + file.Name);

				}
			}

			return true;
		}

	
		/// <summary>
		/// Writes the first length bytes of each column in column order, wrapping any stream
		/// failure with the file name.
		/// </summary>
		public void Write(FileStream file)
		{
			int remaining = columns.Count;

			for(int i=0; i<remaining; ++i)
			{
				try
				{
					file.Write(((CCColumnData)columns[i]).data, 0, ((CCColumnData)columns[i]).length);
				}
				catch (Exception e)
				{
				   throw new Exception("Failure occured on write to file " + file.Name, e);		
				}			  
			}

			
		}

	}


	/// <summary>
	/// Holds the table definition and the loaded rows. Columns holds CCColumnDef objects in
	/// definition order, and every CCRow made by NewRow takes its layout from that list when it is
	/// created.
	/// </summary>
	public class CCTable
	{
		ArrayList	columns;
		List<CCRow>	rows;
		int			bytesRequired;	// would prefer to derive this every time, but that more frequently useful.
		/// <summary>
		/// Only the Modified property changes this; nothing in this class sets it when rows change.
		/// </summary>
		bool		modified;
		
		
		/// <summary>
		/// Reads the definition file from the line equal to [name] up to the next section header or
		/// end of file; a missing file or section throws. bytesRequired ends up as the sum of the
		/// column lengths, the same value RowLength recomputes.
		/// </summary>
		public CCTable(string defFilename, string name)
		{
			modified = false;
			columns = new ArrayList();
			StreamReader f;
			try
			{
				f = new StreamReader(defFilename);
			}
			catch (Exception)
			{
				throw new Exception("Failed to open table definition file " + defFilename);
			}
			if (!FindNamedSection(f, name))
				throw new Exception("Failed to find table definition section in " + defFilename);
			CCColumnDef colDef;
			while (ReadColumn(f, out colDef))
				columns.Add(colDef);
			f.Close();
			for(int i=0; i<columns.Count; ++i)
				bytesRequired += ((CCColumnDef)columns[i]).length;
		}


		public ArrayList Columns
		{
			get {return columns; }
		}

		public List<CCRow> Rows
		{
			get {return rows;}
		}

		public int RowLength
		{
			get
			{ 
				int length=0;	
				for(int i=0; i<columns.Count; ++i)
					length += ((CCColumnDef)columns[i]).length;
				return length;
			}
		}

		public bool Modified
		{
			get{return modified;}
			set{modified = value;}
		}

		/// <summary>
		/// Replaces Rows with a fresh list and reads rows until Read reports no more data; the row
		/// built for that last attempt is dropped. The file is closed even when a partial row
		/// throws, and in that case Rows keeps the rows read so far.
		/// </summary>
		public void Load(string filename)
		{
			FileStream ccFile;
			try
			{
				ccFile = new FileStream(filename, FileMode.Open);
			}
			catch (Exception)
			{
				throw new Exception("Failed to open file " + filename);
			}

			rows = new List<CCRow>();

			try
			{
				for(CCRow row=NewRow(); row.Read(ccFile);  row=NewRow())
				{
					rows.Add(row);
				}
			}
			finally
			{
				ccFile.Close();
			}
		}

		/// <summary>
		/// FileMode.Create overwrites any existing file. Rows are written in list order with no
		/// separators, matching what Load expects.
		/// </summary>
		public void Save(string filename)
		{
			FileStream ccFile;
			try
			{
				ccFile = new FileStream(filename, FileMode.Create);
			}
			catch
			{
				throw new Exception("Failed to create file " + filename);
			}

			CCRow row;
			try
			{
				for(int i=0; i<Rows.Count; ++i)
				{
					row = rows[i];
					row.Write(ccFile);
				}
			}
			finally
			{
				ccFile.Close();
			}
		}


		public CCRow NewRow()
		{
			return new CCRow(this);
		}


		/// <summary>
		/// Skips blank lines and lines starting with ';', and returns true once a line equals
		/// [name] exactly, leaving the reader just past it.
		/// </summary>
		bool FindNamedSection(StreamReader defFile, string name)
		{
			string line;
			string nameLine = "[" + name + "]";
			while((line = defFile.ReadLine())!=null)
			{
				if (line.Length == 0)
					continue;
				if (line[0] == ';')
					continue;
				if (line == nameLine)
					return true;
			}
			return false;
		}

		/// <summary>
		/// Returns the next column line of the current section, and a line starting with '[' ends
		/// the section. Blank and ';' lines are skipped, and any other line not starting with c or
		/// C throws.
		/// </summary>
		bool ReadColumn(StreamReader defFile, out CCColumnDef column)
		{
			column = null;
			string line;
			while((line = defFile.ReadLine())!=null)
			{
				if (line.Length == 0 || line[0] == ';')
					continue;
				if (line[0] == '[')
					return false;
				if ((line[0] != 'c') && (line[0] != 'C'))
					throw new Exception("Unrecognized line in table definition: " + line);
				string name;
				char typeCode;
				int length;
				ParseLine(line, out name, out length, out typeCode);

				column = new CCColumnDef(name, typeCode, length);
				break;
			}
			return column != null;
		}

		void ParseLine(
			string line,
			out string name,
			out int length,
			out char typeCode)
		{
			typeCode = ' ';
			length = 0;
			name = "";
			// parse the column name
			int startNameIndex, endNameIndex, typeCodeIndex;

			startNameIndex = line.IndexOf('"');
			endNameIndex = line.IndexOf('"', startNameIndex+1, line.Length-startNameIndex-1);
			name = line.Substring(startNameIndex+1, endNameIndex-startNameIndex-1);

			// verify the comma explicit there
			if (line[endNameIndex+1] != ',')
				throw new Exception("Comma expected after 2nd quote");

			// note the type code
			typeCode = line[endNameIndex+2];

			if ("BWISPH".IndexOf(typeCode) == -1)
				throw new Exception("Unexpected type code in line: " + line);

			int numIndex = 0;

			string scratchNumString;
			if (line.Length > endNameIndex+3)
			{
				if (line[endNameIndex+3] !=',')
					throw new Exception("Comma expected after type code in line: " + line);
				typeCodeIndex = endNameIndex+3;

				scratchNumString = "";
				for(numIndex=typeCodeIndex+1; (numIndex<line.Length) && (Char.IsDigit(line[numIndex])); ++numIndex)
					scratchNumString += line[numIndex];

				if (scratchNumString.Length > 0)
					length = int.Parse(scratchNumString);
			}

			switch (typeCode)
			{
				case 'B':	length = 1; return;
				case 'S': 	return;
				case 'W':	length = 2; return;
				case 'I':	length = 4; return;
				case 'H':
				case 'P':	return;
				default: throw new Exception("Unknown type code: " + typeCode);
			}
		}

		/// <summary>
		/// Copies every value into a string-only DataTable via ToString and shows it in a non-modal
		/// grid window. Edits made there do not reach the rows, and byte-array columns show only
		/// the array's type name.
		/// </summary>
		public void Display()
		{
			DataTable dataTable = new DataTable();
			int c;
			for(c = 0; c<columns.Count; ++c)
				dataTable.Columns.Add(new DataColumn(((CCColumnDef)columns[c]).name, typeof(string)));
			for(int r = 0; r<rows.Count; ++r)
			{
				DataRow dataRow = dataTable.NewRow();
				for(c = 0; c<columns.Count; ++c)
					dataRow[c] = rows[r][((CCColumnDef)columns[c]).name].ToString();
				dataTable.Rows.Add(dataRow);
			}

			Form form = new Form();
			DataGrid dataGrid = new DataGrid();
			dataGrid.DataSource = dataTable;
			dataGrid.Dock = DockStyle.Fill;
			form.Controls.Add(dataGrid);
			form.Show();
		}
	}
}
