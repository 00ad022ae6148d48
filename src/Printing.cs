/*
 * Builds a plain-text report of battlegroups and their force pools for the current date and
 * difficulty, and sends it to a printer chosen in the print dialog. Print writes the whole report
 * into a memory stream, Allied section first, then a form-feed line, then German, and rewinds it.
 * The PrintDocument then calls HandlePrintPage once per page, which reads lines from the shared
 * reader until the page is full or a form-feed line is met. Each battlegroup contributes three
 * rows of five team types, then its force pool entries named from the side's team table.
 */
using System;
using System.IO;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace BGEdit
{
	/// <summary>
	/// Summary description for Printing.
	/// </summary>
	public class Printing
	{
		/// <summary>
		/// Number of Team Class and Quantity column pairs in a force pool row; the list ends
		/// earlier at the first class of -1.
		/// </summary>
		private const int MaxTeamClass = 45;
		/// <summary>
		/// The report buffer and its reader are set in Print and consumed by HandlePrintPage while
		/// pd.Print runs.
		/// </summary>
		private MemoryStream memStream;
		private StreamReader streamToPrint;
		private Font printFont;

		public void Print()
		{
			CCTable bgTable = MainForm.BGroups;
			CCTable fpTable = MainForm.FPools;

			// Nothing is printed, and no dialog is shown, unless both tables have rows.
			if ( bgTable.Rows.Count == 0 || fpTable.Rows.Count == 0 )
			{
				return;
			}
			
			PrintDocument pd = new PrintDocument();
			PrinterSettings printerSettings = new PrinterSettings();

			PrintDialog printDlg = new PrintDialog();
			printDlg.PrinterSettings = printerSettings;

			if ( printDlg.ShowDialog() != DialogResult.OK )
			{
				return;
			}

			pd.PrinterSettings = printDlg.PrinterSettings;
			pd.PrintPage += new PrintPageEventHandler( this.HandlePrintPage );
			printFont = new System.Drawing.Font(FontFamily.GenericMonospace, 10);

			memStream = new MemoryStream ( 4096 );
			StreamWriter writer = new StreamWriter ( memStream );

			writer.WriteLine ( "Battlegroups and Forcepools" );
			writer.WriteLine ( "For Date = " + MainForm.Date.ToString() + " Difficulty = " + MainForm.Difficulty.ToString() );
			writer.WriteLine();
			writer.WriteLine();
			PrintNationBGs ( writer, TeamSide.Allied );
			// WriteLine puts a newline after the form feed, so the line read back starts with
			// '\f', which HandlePrintPage treats as a page break.
			writer.WriteLine ( "\f" );
			PrintNationBGs ( writer, TeamSide.German );
			writer.Flush();

			// Rewinding after Flush lets the reader start at the first report line with all
			// buffered text present.
			memStream.Position = 0;
			streamToPrint = new StreamReader ( memStream );
			// The font and streams are released only after Print has finished producing all pages.
			pd.Print();
			printFont.Dispose();
			streamToPrint.Close();
			memStream.Close();
			writer.Close();
		}
		
		// Print report of given nation's battlegroups only
		private void PrintNationBGs ( StreamWriter writer, TeamSide side )
		{
			writer.WriteLine ( side + "  Battlegroups and ForcePools" );
			writer.WriteLine();

			string bgName;
			int i;

			for ( i = 0; i < MainForm.BGroups.Rows.Count; i++ )
			{
				bgName = (string)(MainForm.BGroups.Rows[i]["Name"]);
				
				// Battlegroups whose names contain Allied, American or German are left out of the
				// report.
				if ( bgName.IndexOf ( "Allied" ) == -1 && 
					bgName.IndexOf ( "American" ) == -1 &&
					bgName.IndexOf ( "German" ) == -1 )
				{
					byte nation = (byte)MainForm.BGroups.Rows[i]["Nationality"];

					if ( nation == (byte)side )
					{
						PrintBG ( writer, i, bgName, side );
					}
				}
			}
		}

		// Print report of given battlegroup indicated by BGroups index
		private void PrintBG ( StreamWriter writer, int bgIndex, string bgName, TeamSide side )
		{
			writer.WriteLine();
			writer.WriteLine ( bgName );
			// Platoons start at team slots 0, 5 and 10, covering columns Team 1 through Team 15.
			PrintPlatoon ( 0, writer, bgIndex, bgName, side );
			PrintPlatoon ( 5, writer, bgIndex, bgName, side );
			PrintPlatoon ( 10, writer, bgIndex, bgName, side );
			PrintFP ( writer, bgIndex, side );
		}
		
		// Print one platoon
		private void PrintPlatoon ( int platoonNo, StreamWriter writer, int bgIndex, string bgName, TeamSide side )
		{
			string teamType, colName;
			int index;

			for ( int i = platoonNo; i < platoonNo + 5; i++ )
			{						  
				// Example: platoonNo 5 reads Team 6 Type through Team 10 Type.
				colName = "Team " + ( i + 1 ) + " Type";
				index = (int)MainForm.BGroups.Rows[bgIndex][colName];

				// Codes above 38 throw here, before MainForm.TeamTypes is indexed.
				if ( index > 38 )
				{
					string side_string;

					side_string = (string)MainForm.BGroups.Rows[bgIndex]["Name"];
					throw ( new System.Exception ( "Invalid team type " + index + " in " + side_string + 
						"  battlegroup \"" + bgName + "\".  Team type codes cannot be greater than 38." ) );
				}

				teamType = MainForm.TeamTypes[index];

				// Each name fills exactly 14 characters, with two spaces between names and none
				// after the last, so a platoon row is 5*14 + 4*2 = 78 characters and columns align
				// in the monospace font.
				if ( teamType.Length > 14 )
				{
					teamType = teamType.Substring ( 0, 14 );
				}
				else if ( teamType.Length < 14 )
				{
					teamType = teamType.PadRight ( 14 );
				}

				if ( i < platoonNo + 4 )
				{
					writer.Write ( "{0}  ", teamType );
				}
				else
				{
					writer.Write ( "{0}", teamType );
				}
			}

			writer.WriteLine();
		}

		private void PrintFP ( StreamWriter writer, int bgIndex, TeamSide side )
		{
			int i, j, fpIndex, quantity;
			short teamClass;
			bool found;
			CCTable fpTable;
			CCTable sideTeams;
			string teamClassCol, fullTeamName, quantityCol;
			if ( side == TeamSide.Allied )
			{
				sideTeams = MainForm.AlsTeams;
			}
			else
			{
				sideTeams = MainForm.GETeams;
			}

			writer.WriteLine ( "ForcePool:" );
			
			fpIndex = (int)MainForm.BGroups.Rows[bgIndex]["Force Pool"];

			// Locate first Force Pool corresponding to battlegroup's "Force Pool"
			// belonging to user-selected Date and Difficulty
			fpTable = MainForm.FPools;
			// Finds the first row whose Class equals the battlegroup's Force Pool value; the while
			// loop below then scans forward only while Class stays equal, looking for the current
			// date and difficulty.
			for ( i = 0; i < fpTable.Rows.Count; i++ )
			{
				if ( fpIndex == (int)fpTable.Rows[i]["Class"] )
				{
					break;
				}
			}
			
			if ( i == fpTable.Rows.Count )
			{
				throw ( new System.Exception ( "Failed to locate Force Pool" ) );
			}
			
			found = false;
			int fpStartIndex = -1;
			while ( i < fpTable.Rows.Count && ( fpIndex == (int)fpTable.Rows[i]["Class"] ) )
			{
				if ( MainForm.Date == (int)fpTable.Rows[i]["Date"] &&
					MainForm.Difficulty == (int)fpTable.Rows[i]["Difficulty"] )
				{
					found = true;
					fpStartIndex = i;
					break;
				}

				i++;
			}

			if ( !found )
			{
				throw ( new System.Exception ( "Failed to locate Date and Difficulty in Force Pool" ) );
			}

			for ( i = 1; i <= MaxTeamClass; i++ )
			{
				teamClassCol = "Team Class " + i;
				quantityCol = "Quantity " + i;
				teamClass = (short)fpTable.Rows[fpStartIndex][teamClassCol];
				quantity = (int)fpTable.Rows[fpStartIndex][quantityCol];

				// A class of -1 ends the entry list; its quantity is not printed.
				if ( teamClass == -1 )
				{
					break;
				}

				// Look up team name
				for ( j = 0; j < sideTeams.Rows.Count; j++ )
				{
					if ( teamClass == (short)(sideTeams.Rows[j]["Class"]) )
					{
						break;
					}
				}

				// The search loop ran off the end, meaning no team row has this class.
				if ( j == sideTeams.Rows.Count )
				{
					string sideFile;
					string fpName = (string)fpTable.Rows[fpStartIndex]["Name"];
					
					if ( side == TeamSide.Allied )
					{
						sideFile = "AlsTeams";
					}
					else
					{
						sideFile = "GETeams";
					}

					throw new System.Exception ( "Failed to locate team class " + teamClass + 
						" contained in force pool \"" + fpName + "\" (Date = " + MainForm.Date.ToString() + 
						", Difficulty = " + MainForm.Difficulty.ToString() + ") from " + sideFile + " file." );
				}

				fullTeamName = (string)sideTeams.Rows[j][Constants.TeamName];
				
				// Names are padded or cut to exactly 20 characters so that the quantities line up
				// in one column.
				if ( fullTeamName.Length < 20 )
				{
					fullTeamName = fullTeamName.PadRight ( 20 );
				}
				else
				{
					fullTeamName = fullTeamName.Substring ( 0, 20 );
				}

				writer.WriteLine ( "{0} {1}", fullTeamName, quantity );
			}
		}

		private void HandlePrintPage ( object sender, PrintPageEventArgs ev )
		{
			float linesPerPage = 0;
			float yPos = 0;
			int count = 0;
			float leftMargin = ev.MarginBounds.Left;
			float topMargin = ev.MarginBounds.Top;
			string line = null;

			// Calculate # of of lines per page
			linesPerPage = 
				ev.MarginBounds.Height / printFont.GetHeight ( ev.Graphics );

			// Print each line of the file.
			while ( count < linesPerPage && 
				( ( line = streamToPrint.ReadLine() ) != null ) )
			{
				// The form-feed line is consumed but not drawn; line stays non-null, so a new page
				// is requested and the next section starts at its top.
				if ( line.Length > 0 && line[0] == '\f' )
				{
					break;
				}

				// Each line's top is the top margin plus count line heights; the loop continues
				// while count is below the fractional linesPerPage.
				yPos = topMargin + 
					( count * printFont.GetHeight ( ev.Graphics ) );
				
				using ( StringFormat format = new StringFormat() )
				{
					ev.Graphics.DrawString ( line, printFont, Brushes.Black,
						leftMargin, yPos, format );
				}
				count++;
			}

			// If more lines exist, print another page.
			if ( line != null )
			{
				// A non-null line means the loop stopped on a full page or a form feed; null means
				// the reader is exhausted.
				ev.HasMorePages = true;
			}
			else
			{
				ev.HasMorePages = false;
			}
		}
	}
}
