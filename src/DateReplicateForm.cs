/*
 * A dialog that copies the team-class slots of a force pool at the current date and difficulty
 * into pools of the same class at other dates with that difficulty. It reads shared state from
 * MainForm: the selected tab's BGForm, the FPools table, Date, Difficulty and DifficultyLabels.
 * The constructor only enables Start when that BGForm is not empty. Start picks a mode from the
 * radio buttons, and ReplicateForcePool walks every FPools row, using FindSourceFP to locate the
 * source row and CopyForcePool to overwrite the target's slots.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace BGEdit
{
	public class DateReplicateForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// FP limits copies to pools sharing the selected pool's class, Side to pools whose
		/// Nationality equals the side's numeric value, and All to every pool not skipped by name.
		/// </summary>
		private enum ReplicateMode 
		{
			All,
			Side,
			FP
		};

		/// <summary>
		/// The number of numbered Team Class and Quantity column pairs that CopyForcePool walks.
		/// </summary>
		const int MaxTeamClass = 45;

		private System.Windows.Forms.GroupBox	groupBox1;
		private System.Windows.Forms.RadioButton singleRadioButton;
		private System.Windows.Forms.Button		startButton;
		private System.ComponentModel.Container components = null;
		private bool ready;
		private System.Windows.Forms.Label descLabel;
		private System.Windows.Forms.RadioButton sideRadioButton;
		private System.Windows.Forms.RadioButton allRadioButton;
		private System.Windows.Forms.Button closeButton;

		public DateReplicateForm()
		{
			// Required designer variable.
			components = null;

			InitializeComponent();

			// Get rid of the three-dee, shadowing border
			this.FormBorderStyle = FormBorderStyle.FixedSingle;


			this.startButton.Click += new System.EventHandler(HandleStartButtonClick);
			this.closeButton.Click += new System.EventHandler(HandleCloseButtonClick);

			this.singleRadioButton.Checked = true;

			// have to have a current FP index to do anything
			this.ready = false;

			// Assumes the selected tab's first control is a BGForm; the cast throws otherwise.
			BGForm form = (BGForm)MainForm.BGTabControl.SelectedTab.Controls[0];

			if (!form.Empty)
			{
				ready = true;
				int curFPIndex = form.SelectedFP;
				TeamSide curSide = form.Side;

				string curFP = (string)MainForm.FPools.Rows[curFPIndex]["Name"];
				this.singleRadioButton.Text = "Replicate to force pools within \"" 
					+ curFP + "\" only";
				
				this.sideRadioButton.Text = "Replicate force pools within all " 
					+ curSide.ToString() + " force pools";

				this.descLabel.Text = 
					"Replicate from force pool for Date = "
					+ MainForm.Date
					+ ", Difficulty = "
					+ MainForm.DifficultyLabels[MainForm.Difficulty]
					+ ", to all force pools other than Date = "
					+ MainForm.Date
					+ " having Difficulty = "
					+ MainForm.DifficultyLabels[MainForm.Difficulty];
			}
		}
	
		private void HandleStartButtonClick(object sender, System.EventArgs e)
		{
			if (!this.ready)
			{
				MessageBox.Show("BGroups/FPools must be loaded");
				return;
			}

			ReplicateMode mode;

			if (this.singleRadioButton.Checked)
				mode = ReplicateMode.FP;
			else if (this.sideRadioButton.Checked)
				mode = ReplicateMode.Side;
			else if (this.allRadioButton.Checked)
				mode = ReplicateMode.All;
			else
				throw new Exception("Unknown replication mode");

			// Reads the selection again at click time, so replication uses whatever pool is
			// selected now.
			BGForm form = (BGForm)MainForm.BGTabControl.SelectedTab.Controls[0];

			ReplicateForcePool(mode,
				form.Side,
				MainForm.Date,
				MainForm.Difficulty,
				form.SelectedFP);
		}

		private void ReplicateForcePool(
			ReplicateMode replicateMode,
			TeamSide curSide,
			int curDate,
			int curDifficulty,
			int curFPIndex)
		{
			int i;

			CCTable fpTable = MainForm.FPools;

			ProgressForm progressForm = new ProgressForm();
			progressForm.Text = "Replicating force pool";
			if (replicateMode != ReplicateMode.FP)
				progressForm.Text += "s";
				
			// Maximum is Count-1 because the bar tracks the row index i.
			ProgressBar progressBar = progressForm.ProgressBar;
			progressBar.Minimum = 0;
			progressBar.Maximum = fpTable.Rows.Count - 1;
			progressBar.Value = 0;
			progressForm.Show();

		    // used when building new date FP
			byte curNationality;
			int curClass, curClassLastTime;

			int newFPIndex = curFPIndex;

			curClassLastTime = -1;

			// Class of our FP that we're going to replicate
			int fpClass = curClass= (int)fpTable.Rows[curFPIndex]["Class"];

			try
			{
				for(i=0; i<fpTable.Rows.Count; ++i)
				{
					if (i != progressBar.Value)
						progressBar.Value = i;

					string fpName = (string)fpTable.Rows[i]["Name"];

					// animation FP's start with "American", "Allied" or "German" -- pass  
					// by the animation FP's
				
					if (fpName.IndexOf("Allied")!=-1 ||
						fpName.IndexOf("American")!=-1 ||
						fpName.IndexOf("German")!=-1)
						continue;

					curNationality = (byte)fpTable.Rows[i]["Nationality"];

					curClass = (int)fpTable.Rows[i]["Class"];

					// && binds before ||, so this is the same all-or-matching-side test as the
					// first two cases below; in FP mode newFPIndex stays the selected pool. The
					// source row is looked up only when the class differs from that of the
					// previous processed row, so a run of one class reuses it.
					if ((replicateMode == ReplicateMode.All) || 
						(replicateMode == ReplicateMode.Side) && (curNationality == (int)curSide))
					{
						// find the FP at our date and classCurClass corresponding to 
						// current nationality and difficulty -- any given FP should appear
						// only one time in the set of force pools -- animator FP's are different
						// though since they appear once for each scenario
						// 
					    // optimization, doee only once for each
						if (curClass != curClassLastTime)  // abort if we already did this class
							newFPIndex = FindSourceFP(i, curClass, curDate, curDifficulty);
					}

					if ((replicateMode == ReplicateMode.All) || 
						((replicateMode == ReplicateMode.Side) && (curNationality == (int)curSide)) ||
						((replicateMode == ReplicateMode.FP) && (curClass == fpClass)))
					{
						int fpDate = (int)fpTable.Rows[i]["Date"];
						int fpDifficulty = (int)fpTable.Rows[i]["Difficulty"]; 

						// Only pools at a different date with the same difficulty are overwritten,
						// so the source pool at curDate is never a target.
						if ((fpDate!=curDate) && (fpDifficulty==curDifficulty))
							CopyForcePool(newFPIndex, i);
					}

					curClassLastTime = curClass;

				}
				MessageBox.Show("Replication complete");
			}
			finally
			{
				progressForm.Close();
			}
			this.Close();
		}

		/// <summary>
		/// Returns the first row at or after fpIndex with the given date, difficulty and class. The
		/// search never looks backward, so a source row before fpIndex is not found. The throw then
		/// ends replication: the finally closes the progress window, but no completion message
		/// appears and the dialog stays open.
		/// </summary>
		int FindSourceFP(int fpIndex, int fpClass, 
				int curDate, int curDifficulty)
		{
			int i;
			int curClass;

			for(i=fpIndex; i<MainForm.FPools.Rows.Count; ++i)
			{
				int thisDate = (int)MainForm.FPools.Rows[i]["Date"];
				int thisDifficulty = (int)MainForm.FPools.Rows[i]["Difficulty"];

				curClass = (int)MainForm.FPools.Rows[i]["Class"];

				if ((thisDate==curDate) &&
					(thisDifficulty==curDifficulty) &&
					(curClass==fpClass))
						return i;

			}

			throw new Exception("Failed to find source force pool");
		}

		/// <summary>
		/// Clears all MaxTeamClass slots of the target to class -1 and quantity 0, then copies
		/// source slots in order up to and including the first with class -1. If source slots 1-3
		/// are filled and slot 4 is -1, slots 1-4 are copied and slots 5-45 stay cleared. The casts
		/// require Team Class columns to be W and Quantity columns to be I.
		/// </summary>
		void CopyForcePool(int sourceFPIndex,
				int destFPIndex)
		{
			int i, quantity;
			short teamClass;
			string slotName = "";
			string qtyName = "";

			CCTable tbl = MainForm.FPools;

			// restrict our walk to the actual number of troops available in this
			// force pool.
			for(i=1; i<=MaxTeamClass; ++i)
			{
				slotName = "Team Class " + i.ToString();
				qtyName = "Quantity " + i.ToString();
			
				tbl.Rows[destFPIndex][slotName] = (short)-1;
				tbl.Rows[destFPIndex][qtyName] = 0;
			}
				
			for(i=1; i<=MaxTeamClass; ++i)
			{
				slotName = "Team Class " + i.ToString();
				qtyName = "Quantity " + i.ToString();
			
				teamClass = (short)tbl.Rows[sourceFPIndex][slotName];
				quantity = (int)tbl.Rows[sourceFPIndex][qtyName];

				tbl.Rows[destFPIndex][slotName] = teamClass;
				tbl.Rows[destFPIndex][qtyName] = quantity;
				if (teamClass == -1)
					return;
			}
		}



		private void HandleCloseButtonClick(object sender, System.EventArgs e)
		{
			this.Close();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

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
			// sideRadioButton
			// 
			this.sideRadioButton.Location = new System.Drawing.Point(13, 51);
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
			// startButton
			// 
			this.startButton.Location = new System.Drawing.Point(87, 200);
			this.startButton.Name = "startButton";
			this.startButton.TabIndex = 4;
			this.startButton.Text = "Start";
			// 
			// DateReplicateForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(448, 242);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.descLabel,
																		  this.closeButton,
																		  this.startButton,
																		  this.groupBox1});
			this.Name = "DateReplicateForm";
			this.Text = "Replicate Force Pools Across Date";
			this.groupBox1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
	}
}
