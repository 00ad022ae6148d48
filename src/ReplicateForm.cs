using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace BGEdit
{
	/// <summary>
	/// Summary description for ReplicateForm.
	/// </summary>
	public class ReplicateForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Number of "Team Class N" / "Quantity N" column pairs in a force pool row, numbered 1 to
		/// 45.
		/// </summary>
		private const int MaxTeamClass = 45;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.RadioButton allRadioButton;
		private System.Windows.Forms.RadioButton sideRadioButton;
		private System.Windows.Forms.RadioButton singleRadioButton;
		private System.Windows.Forms.Button closeButton;
		private System.Windows.Forms.Label descLabel;
		private System.Windows.Forms.Button startButton;

		private System.ComponentModel.Container components = null;
		private bool ready;

		enum ReplicateMode { All, Side, FP };

		public ReplicateForm()
		{
			components = null;
			InitializeComponent();

			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			startButton.Click += new EventHandler ( HandleStartButtonClick );
			closeButton.Click += new EventHandler ( HandleCloseButtonClick );
			singleRadioButton.Checked = true;
			ready = false;

			// Assumes each tab's first control is a BGForm; the selected tab decides the side and
			// the source pool.
			BGForm form = (BGForm)MainForm.BGTabControl.SelectedTab.Controls[0];

			// While nothing is loaded, ready stays false and Start only shows a message, so no
			// table is read here.
			if ( !form.Empty )
			{	// Allow replication if BGs/FPools loaded
				ready = true;
				int fpIndex = form.SelectedFP;
				TeamSide curSide = form.Side;
				string fpName = (string)MainForm.FPools.Rows[fpIndex]["Name"];

				singleRadioButton.Text = "Replicate to force pools within \"" + fpName + "\" only";
				sideRadioButton.Text = "Replicate force pools within all " + curSide + " force pools";
				descLabel.Text = "Replicate from force pool for Date = " + MainForm.Date.ToString() + 
					", Difficulty = " + MainForm.DifficultyLabels[MainForm.Difficulty] + 
					", to all force pools other than Difficulty = " + MainForm.DifficultyLabels[MainForm.Difficulty] + 
					" and Date = " + MainForm.Date.ToString();
			}
		}

		private void HandleStartButtonClick ( object sender, EventArgs e )
		{
			if ( !ready )
			{
				MessageBox.Show ( "BGroups/FPools must be loaded" );
				return;
			}

			ReplicateMode replicateMode;
			
			if ( singleRadioButton.Checked )
			{
				replicateMode = ReplicateMode.FP;
			}
			else if ( sideRadioButton.Checked )
			{
				replicateMode = ReplicateMode.Side;
			}
			else if ( allRadioButton.Checked )
			{
				replicateMode = ReplicateMode.All;
			}
			else
			{
				throw new Exception ( "Unknown replication mode" );
			}

			// Read again at click time, so the pool selected when Start is pressed is the source,
			// not the one selected when the dialog opened.
			BGForm form = (BGForm)MainForm.BGTabControl.SelectedTab.Controls[0];
			ReplicateForcePool ( replicateMode, form.Side, MainForm.Date, MainForm.Difficulty, form.SelectedFP );
		}

		// Replicate force pool indicated by current date/difficulty,	within force pools of interest 
		// determined by "replicateMode" - all force pools, force pools that share the same team 
		// side as that of the given fpIndex, or force pools of the same type as that of the given
		// fpIndex (all of Allied Infantry, for example)
		private void ReplicateForcePool ( ReplicateMode replicateMode, TeamSide curSide, 
			int curDate, int curDifficulty, int curFPIndex )
		{
			int i;
			CCTable fpTable = MainForm.FPools;
			ProgressBar progressBar;
			ProgressForm progressForm = new ProgressForm();

			progressForm.Text = "Replicating force pool";

			if ( replicateMode != ReplicateMode.FP )
			{
				progressForm.Text += "s";
			}

			progressBar = progressForm.ProgressBar;
			progressBar.Minimum = 0;
			// Maximum is Count - 1 because the loop sets Value to each row index i.
			progressBar.Maximum = fpTable.Rows.Count - 1;
			progressBar.Value = 0;
			progressForm.Show();

			byte nation;
			int classval;
			int lastClassVal = -1;
			int sourceFPIndex = curFPIndex;
			// Read before the loop. In FP mode only rows of this class are written, always from
			// curFPIndex.
			int origClassVal = (int)fpTable.Rows[curFPIndex]["Class"];

			try
			{
				for ( i = 0; i < fpTable.Rows.Count; i++ )
				{
					if ( i != progressBar.Value )
					{
						progressBar.Value = i;
					}

					// Don't replicate so-called core-less "allied" or "american" force pools.
					string fpName = (string)fpTable.Rows[i]["Name"];

					// IndexOf is case-sensitive and matches anywhere in the name, so a name like
					// "German Core FP" is skipped in every mode.
					if ( fpName.IndexOf ( "Allied" ) != -1 || fpName.IndexOf ( "American" ) != -1 ||
						fpName.IndexOf ( "German" ) != -1 )
					{
						continue;
					}

					nation = (byte)fpTable.Rows[i]["Nationality"];
					classval = (int)fpTable.Rows[i]["Class"];
				
					if ( replicateMode == ReplicateMode.All || 
						( replicateMode == ReplicateMode.Side && nation == (byte)curSide ) )
					{
						// The current fpIndex may pertain to the proper side, but, since replication
						// is within all FP's from both sides, need to find an FP from the matching
						// type on the other side, though kept with the same date/difficulty (normal/normal
						// or mission/mission)
						if ( classval != lastClassVal )
						{
							// Looked up only when the class differs from the previous row's, so
							// this relies on rows of one class being adjacent. The search starts
							// at i, so the source must lie at or after the first row of the run.
							sourceFPIndex = FindSourceFP ( i, classval, curDate, curDifficulty );
						}
					}
				
					if ( replicateMode == ReplicateMode.All || 
						( replicateMode == ReplicateMode.Side && nation == (byte)curSide ) ||
						( replicateMode == ReplicateMode.FP && classval == origClassVal ) )
					{
						// Need to replicate this force pool
						if ( (int)fpTable.Rows[i]["Date"] != curDate ||
							(int)fpTable.Rows[i]["Difficulty"] != curDifficulty )
						{
							// The row with the current date and difficulty is the source itself
							// and is left as it is.
							CopyForcePool ( sourceFPIndex, i );
						}
					}
				
					// Set for every row not skipped by name, including other-side rows in Side
					// mode, so a run of one class is tracked by adjacency only.
					lastClassVal = classval;
				}

				MessageBox.Show ( "Replication complete" );
			}
			finally
			{
				progressForm.Close();
			}
			// Reached only on success. After an exception, the finally has closed the progress
			// form but this dialog stays open.
			this.Close();
		}

		// Given a force pool that's not the same as the one being copied from, find the 
		// force pool of the appropriate type (all "227th Mobile", for example)
		// that corresponds to the curDate and curDifficulty values - either "normal/normal" or
		// "mission/mission"
		private int FindSourceFP ( int fpIndex, int fpClass, int curDate, int curDifficulty )
		{
			// Rows before fpIndex are never searched.
			for ( int i = fpIndex; i < MainForm.FPools.Rows.Count; i++ )
			{
				int date = (int)MainForm.FPools.Rows[i]["Date"];
				int difficulty = (int)MainForm.FPools.Rows[i]["Difficulty"];
				int classval = (int)MainForm.FPools.Rows[i]["Class"];

				if ( date == curDate && difficulty == curDifficulty && classval == fpClass )
				{
					return i;
				}
			}

			// Propagates through ReplicateForcePool, so "Replication complete" is not shown and
			// this dialog stays open. Rows already copied keep their new values.
			throw ( new Exception ( "Failed to find source force pool" ) );
		}

		// Given a source force pool and a destination force pool, replicate values
		private void CopyForcePool ( int sourceFPIndex, int destFPIndex )
		{
			int i, quantity;
			short teamClass;
			string teamClassAt, qtyAt;
			CCTable fpTable = MainForm.FPools;

			// Delete all values in destination fp
			for ( i = 1; i <= MaxTeamClass; i++ )
			{
				teamClassAt = "Team Class " + i;
				qtyAt = "Quantity " + i;
				// Cleared first because the copy below stops at the source's first -1, and
				// destination slots past that point would otherwise keep old teams.
				fpTable.Rows[destFPIndex][teamClassAt] = (short)-1;
				fpTable.Rows[destFPIndex][qtyAt] = 0;
			}

			for ( i = 1; i <= MaxTeamClass; i++ )
			{
				teamClassAt = "Team Class " + i;
				qtyAt = "Quantity " + i;
				teamClass = (short)fpTable.Rows[sourceFPIndex][teamClassAt];
				quantity = (int)fpTable.Rows[sourceFPIndex][qtyAt];
				fpTable.Rows[destFPIndex][teamClassAt] = teamClass;
				fpTable.Rows[destFPIndex][qtyAt] = quantity;

				// The -1 terminator is copied before the loop stops, so the destination list ends
				// the same way as the source's.
				if ( teamClass == -1 )
				{
					break;
				}
			}
		}

		private void HandleCloseButtonClick ( object sender, EventArgs e )
		{
			this.Close();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if ( disposing )
			{
				if ( components != null ) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.allRadioButton = new System.Windows.Forms.RadioButton();
			this.sideRadioButton = new System.Windows.Forms.RadioButton();
			this.singleRadioButton = new System.Windows.Forms.RadioButton();
			this.closeButton = new System.Windows.Forms.Button();
			this.descLabel = new System.Windows.Forms.Label();
			this.startButton = new System.Windows.Forms.Button();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.allRadioButton,
																					this.sideRadioButton,
																					this.singleRadioButton});
			this.groupBox1.Location = new System.Drawing.Point(24, 20);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(400, 113);
			this.groupBox1.TabIndex = 2;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Choose one";
			// 
			// allRadioButton
			// 
			this.allRadioButton.Location = new System.Drawing.Point(14, 81);
			this.allRadioButton.Name = "allRadioButton";
			this.allRadioButton.Size = new System.Drawing.Size(358, 24);
			this.allRadioButton.TabIndex = 2;
			this.allRadioButton.Text = "Replicate within all force pools, Allied and German";
			// 
			// sideRadioButton
			// 
			this.sideRadioButton.Location = new System.Drawing.Point(13, 51);
			this.sideRadioButton.Name = "sideRadioButton";
			this.sideRadioButton.Size = new System.Drawing.Size(359, 24);
			this.sideRadioButton.TabIndex = 1;
			this.sideRadioButton.Text = "Replicate within all this side\'s FP\'s";
			// 
			// singleRadioButton
			// 
			this.singleRadioButton.Location = new System.Drawing.Point(13, 15);
			this.singleRadioButton.Name = "singleRadioButton";
			this.singleRadioButton.Size = new System.Drawing.Size(360, 36);
			this.singleRadioButton.TabIndex = 0;
			this.singleRadioButton.Text = "Replicate within this FP only";
			// 
			// closeButton
			// 
			this.closeButton.Location = new System.Drawing.Point(263, 201);
			this.closeButton.Name = "closeButton";
			this.closeButton.TabIndex = 5;
			this.closeButton.Text = "Close";
			// 
			// descLabel
			// 
			this.descLabel.Location = new System.Drawing.Point(27, 156);
			this.descLabel.Name = "descLabel";
			this.descLabel.Size = new System.Drawing.Size(395, 31);
			this.descLabel.TabIndex = 6;
			// 
			// startButton
			// 
			this.startButton.Location = new System.Drawing.Point(87, 200);
			this.startButton.Name = "startButton";
			this.startButton.TabIndex = 4;
			this.startButton.Text = "Start";
			// 
			// ReplicateForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(448, 237);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.groupBox1,
																		  this.closeButton,
																		  this.descLabel,
																		  this.startButton});
			this.Name = "ReplicateForm";
			this.Text = "Replicate Force Pools";
			this.groupBox1.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
