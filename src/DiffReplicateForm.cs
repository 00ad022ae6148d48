/*
 * Copies force pool contents from rows at the current date and difficulty into rows with the same
 * date but another difficulty in MainForm.FPools. The constructor reads the selected tab's BGForm
 * to label the radio buttons and set the ready flag. Start picks a mode and calls
 * ReplicateForcePool, which walks every table row, finds a source row through FindSourceFP when
 * the team class changes, and overwrites each matching destination through CopyForcePool. A
 * progress window is open during the walk and is closed in a finally block.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace BGEdit
{
	public class DiffReplicateForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Number of numbered "Team Class n" / "Quantity n" column pairs that CopyForcePool visits,
		/// from 1 to 45.
		/// </summary>
		private const int MaxTeamClass = 45;

		private enum ReplicateMode
		{
			All, Side, FP
		};

		private System.Windows.Forms.Label descLabel;
		private System.Windows.Forms.Button closeButton;
		private System.Windows.Forms.Button startButton;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.RadioButton allRadioButton;
		private System.Windows.Forms.RadioButton sideRadioButton;
		private System.Windows.Forms.RadioButton singleRadioButton;
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// True only when the selected BGForm was not Empty at construction, and Start refuses to
		/// run while it is false.
		/// </summary>
		private bool ready;

		public DiffReplicateForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			this.FormBorderStyle = FormBorderStyle.FixedDialog;

			this.startButton.Click += new System.EventHandler(this.HandleStartButtonClick);
			this.closeButton.Click += new System.EventHandler(this.HandleCloseButtonClick);

			singleRadioButton.Checked = true;
			ready = false;

			// The cast assumes the selected tab's first control is a BGForm and throws otherwise.
			BGForm curForm = (BGForm)MainForm.BGTabControl.SelectedTab.Controls[0];
			if(!curForm.Empty)
			{
				ready = true;

				int curFPIndex = curForm.SelectedFP;
				TeamSide curSide = curForm.Side;
				string curFPName = (string)MainForm.FPools.Rows[curFPIndex]["Name"];

				this.singleRadioButton.Text =
					"Replicate to force pools within \"" + curFPName +
						"\" only";
				this.sideRadioButton.Text =
					"Replicate force pools within all " + curSide.ToString() +
						" force pools";
				this.descLabel.Text =
					"Replicate from force pool for Date = " + MainForm.Date.ToString() +
						", Difficulty = " + MainForm.DifficultyLabels[MainForm.Difficulty] +
						", to all force pools other than Difficulty = " + 
						MainForm.DifficultyLabels[MainForm.Difficulty] + " having Date = " +
						MainForm.Date.ToString();
			}
		}

        private void HandleStartButtonClick(object sender, System.EventArgs e)
        {
			ReplicateMode curReplicateMode;
			// Check for no BGroups/FPools load
			if(!ready)
			{
				MessageBox.Show("BGroups/FPools must be loaded");
				return;
			}

			if(singleRadioButton.Checked)
				curReplicateMode = ReplicateMode.FP;
			else if(sideRadioButton.Checked)
				curReplicateMode = ReplicateMode.Side;
			else if(allRadioButton.Checked)
				curReplicateMode = ReplicateMode.All;
			else
				throw new Exception("Unknown replication mode");

			BGForm curForm = (BGForm)MainForm.BGTabControl.SelectedTab.Controls[0];
			ReplicateForcePool(curReplicateMode, curForm.Side, MainForm.Date,
				MainForm.Difficulty, curForm.SelectedFP);

			return;
        }

		private void ReplicateForcePool(ReplicateMode replicateMode, TeamSide curSide,
			int curDate, int curDifficulty, int curFPIndex)
		{
			int i;
			CCTable tbl = MainForm.FPools;
			ProgressBar curProgBar;

			//
			// Initiate a progress box
			//
			ProgressForm curForm = new ProgressForm();
			curForm.Text = "Replicating force pool";
			if(replicateMode != ReplicateMode.FP)
				curForm.Text += "s";

			curProgBar = curForm.ProgressBar;
			curProgBar.Minimum = 0;
			curProgBar.Maximum = (tbl.Rows.Count - 1);
			curProgBar.Value = 0;
			curForm.Show();

			byte		curNationality;
			int			curFPTeamClass;
			int			curTeamClass;
			int			prevTeamClass = -1;
			int			srcFPIndex = curFPIndex;

			curFPTeamClass = (int)tbl.Rows[curFPIndex]["Class"];
			try
			{
				for(i = 0; i < tbl.Rows.Count; i++)
				{
					string curName;
					int curFPDate;
					int curFPDifficulty;

					if(i != curProgBar.Value)
						curProgBar.Value = i;

					// Default force pools are never replicated.
					curName = (string)tbl.Rows[i]["Name"];
					// Rows skipped here get no lookup or copy and leave prevTeamClass unchanged,
					// so the next row is compared with the last row that was not skipped.
					if(curName.IndexOf("Allied") != -1 || curName.IndexOf("American") != -1 || curName.IndexOf("German") != -1)
						continue;

					curNationality = (byte)tbl.Rows[i]["Nationality"];
					curTeamClass = (int)tbl.Rows[i]["Class"];

					if( replicateMode == ReplicateMode.All
						|| (replicateMode == ReplicateMode.Side && (byte)curSide == curNationality) )
					{
						// The source row is looked up once per run of consecutive rows with the
						// same class. For classes 3, 3, 5 it is found at the first 3, reused for
						// the second, and looked up again at 5. In FP mode it stays the selected
						// row.
						if(curTeamClass != prevTeamClass)
							srcFPIndex = FindSourceFP(i, curTeamClass, curDate, curDifficulty);
					}

					if( replicateMode == ReplicateMode.All
						|| ( (replicateMode == ReplicateMode.Side && (byte)curSide == curNationality)
								|| (replicateMode == ReplicateMode.FP && curTeamClass == curFPTeamClass) ) )
					{
		                curFPDate = (int)tbl.Rows[i]["Date"];
		                curFPDifficulty = (int)tbl.Rows[i]["Difficulty"];

						// Only same-date rows with a different difficulty are overwritten, so a
						// source row (same difficulty) is never its own destination.
						if(curFPDate == curDate && curFPDifficulty != curDifficulty)
							CopyForcePool(srcFPIndex, i);
					}

					prevTeamClass = curTeamClass;
				}

				MessageBox.Show("Replication complete");
			}
			finally
			{
				curForm.Close();
			}
			// Reached only when the loop finishes; if FindSourceFP throws, the progress window
			// still closes but this dialog stays open.
			this.Close();
		}

		/// <summary>
		/// Scans forward from fpIndex only, returns the first row matching date, difficulty and
		/// class, and throws when no such row exists at or after fpIndex.
		/// </summary>
		private int FindSourceFP(int fpIndex, int fpClass, int curDate,
			int curDifficulty)
		{
			int j;
			int j_date;
			int j_diff;
			int j_class;

			for(j = fpIndex; j < MainForm.FPools.Rows.Count; j++)
			{
				j_date = (int)MainForm.FPools.Rows[j]["Date"];
				j_diff = (int)MainForm.FPools.Rows[j]["Difficulty"];
				j_class = (int)MainForm.FPools.Rows[j]["Class"];

				if(j_date == curDate && j_diff == curDifficulty && j_class == fpClass)
					return j;
			}

			throw new Exception("Failed to find source force pool");
		}

		private void CopyForcePool(int sourceFPIndex, int destFPIndex)
		{
			int			l;
			string		colName = "";
			string		colName_qty = "";
			short		teamClass;
			int			quantity;
			CCTable		tbl;

			tbl = MainForm.FPools;

			//
			// Reconstruct Force Pool according to input
			//
			for(l = 1; l <= MaxTeamClass; l++)
			{
				colName = "Team Class " + l.ToString();
				colName_qty = "Quantity " + l.ToString();

				tbl.Rows[destFPIndex][colName] = (short)-1;
				tbl.Rows[destFPIndex][colName_qty] = 0;
			}
			// Copies slot by slot and stops after copying the first class of -1, which marks the
			// end of the list. If slot 4 of the source is -1, slots 1 to 4 are copied and slots 5
			// to 45 keep the cleared values.
			for(l = 1; l <= MaxTeamClass; l++)
			{
				colName = "Team Class " + l.ToString();
				colName_qty = "Quantity " + l.ToString();

				teamClass = (short)tbl.Rows[sourceFPIndex][colName];
				quantity = (int)tbl.Rows[sourceFPIndex][colName_qty];

				tbl.Rows[destFPIndex][colName] = teamClass;
				tbl.Rows[destFPIndex][colName_qty] = quantity;

				if(teamClass == -1)
					return;
			}
		}

        private void HandleCloseButtonClick(object sender, System.EventArgs e)
        {
//			Close.Click Event Handler
            this.Close();
        }

		#region Windows Form Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#endregion		

		/// <summary>
		/// The three radio buttons share groupBox1, so checking one clears the others.
		/// </summary>
		private void InitializeComponent()
		{
			this.singleRadioButton = new System.Windows.Forms.RadioButton();
			this.closeButton = new System.Windows.Forms.Button();
			this.sideRadioButton = new System.Windows.Forms.RadioButton();
			this.descLabel = new System.Windows.Forms.Label();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.allRadioButton = new System.Windows.Forms.RadioButton();
			this.startButton = new System.Windows.Forms.Button();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// singleRadioButton
			// 
			this.singleRadioButton.Location = new System.Drawing.Point(12, 18);
			this.singleRadioButton.Name = "singleRadioButton";
			this.singleRadioButton.Size = new System.Drawing.Size(360, 32);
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
			// sideRadioButton
			// 
			this.sideRadioButton.Location = new System.Drawing.Point(12, 52);
			this.sideRadioButton.Name = "sideRadioButton";
			this.sideRadioButton.Size = new System.Drawing.Size(359, 24);
			this.sideRadioButton.TabIndex = 1;
			this.sideRadioButton.Text = "Replicate within all this side\'s FP\'s";
			// 
			// descLabel
			// 
			this.descLabel.Location = new System.Drawing.Point(27, 156);
			this.descLabel.Name = "descLabel";
			this.descLabel.Size = new System.Drawing.Size(395, 31);
			this.descLabel.TabIndex = 6;
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.allRadioButton,
																					this.sideRadioButton,
																					this.singleRadioButton});
			this.groupBox1.Location = new System.Drawing.Point(24, 20);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(400, 116);
			this.groupBox1.TabIndex = 2;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Choose one";
			// 
			// allRadioButton
			// 
			this.allRadioButton.Location = new System.Drawing.Point(12, 82);
			this.allRadioButton.Name = "allRadioButton";
			this.allRadioButton.Size = new System.Drawing.Size(358, 24);
			this.allRadioButton.TabIndex = 2;
			this.allRadioButton.Text = "Replicate within all force pools, Allied and German";
			// 
			// startButton
			// 
			this.startButton.Location = new System.Drawing.Point(87, 200);
			this.startButton.Name = "startButton";
			this.startButton.TabIndex = 4;
			this.startButton.Text = "Start";
			// 
			// DiffReplicateForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(448, 237);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.descLabel,
																		  this.closeButton,
																		  this.startButton,
																		  this.groupBox1});
			this.Name = "DiffReplicateForm";
			this.Text = "Replicate Force Pools across Difficulty";
			this.groupBox1.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
