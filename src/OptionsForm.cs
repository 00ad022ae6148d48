/*
 * Shows a fixed-size options dialog that loads the default file type, date and difficulty from
 * static settings on MainForm, lets the user change them, and writes them back when Ok is clicked.
 * The constructor fills both lists and records the starting date and difficulty. The Ok handler
 * compares the new values against those saved ones and asks each loaded battlegroup form to
 * rebuild its force pools only if one of them changed. Cancel writes nothing back.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace BGEdit
{
	/// <summary>
	/// Summary description for OptionsForm.
	/// </summary>
	public class OptionsForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.RadioButton adbRadioButton;
		private System.Windows.Forms.RadioButton txtRadioButton;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.ComboBox difficultyComboBox;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ComboBox dateComboBox;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.Button cancelButton;

		/// <summary>
		/// Date and difficulty as they were when the dialog opened, compared in HandleOkClick to
		/// decide whether force pools need refreshing.
		/// </summary>
		private int orgDate;
		private int orgDifficulty;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public OptionsForm()
		{
			InitializeComponent();

			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.CancelButton = cancelButton;
			this.AcceptButton = okButton;

			okButton.Click += new EventHandler(HandleOkClick );
			// DropDownList blocks free-text entry, so SelectedIndex maps straight to the stored
			// date and difficulty values.
			dateComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
			difficultyComboBox.DropDownStyle = ComboBoxStyle.DropDownList;

			if ( MainForm.DefaultFileType == FileType.Adb )
			{
				adbRadioButton.Checked = true;
			}
			else
			{
				txtRadioButton.Checked = true;
			}
			
			int i;
			// The bound is inclusive, so item i is the date i; for example, a MaxDate of 5 gives
			// six items, 0 through 5.
			for ( i = 0; i <= Constants.MaxDate; i++ )
			{
				dateComboBox.Items.Add ( i.ToString() );
			}

			for ( i = 0; i < MainForm.DifficultyLabels.Length; i++ )
			{
				difficultyComboBox.Items.Add ( MainForm.DifficultyLabels[i] );
			}
			
			// Items must be added before this; a stored value outside the list range makes the
			// setter throw ArgumentOutOfRangeException.
			dateComboBox.SelectedIndex = MainForm.Date;
			difficultyComboBox.SelectedIndex = MainForm.Difficulty;

			orgDate = MainForm.Date;
			orgDifficulty = MainForm.Difficulty;
		}

		private void HandleOkClick( object sender, EventArgs e )
		{
			if ( adbRadioButton.Checked )
			{
				MainForm.DefaultFileType = FileType.Adb;
			}
			else
			{
				MainForm.DefaultFileType = FileType.Txt;
			}

			MainForm.Date 		= dateComboBox.SelectedIndex;
			MainForm.Difficulty = difficultyComboBox.SelectedIndex;
			this.DialogResult 	= DialogResult.OK;

			// Example: opening at date 3 and difficulty 1 and pressing Ok without changes skips
			// the refresh, while changing either value triggers it.
			if ( orgDate != MainForm.Date || orgDifficulty != MainForm.Difficulty )
			{
				// Forms with nothing loaded are skipped.
				if ( !MainForm.AlliedBGForm.Empty )
				{
					MainForm.AlliedBGForm.UpdateFPools();
				}
				
				if ( !MainForm.GermanBGForm.Empty )
				{
					MainForm.GermanBGForm.UpdateFPools();
				}
			}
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
			this.okButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.difficultyComboBox = new System.Windows.Forms.ComboBox();
			this.dateComboBox = new System.Windows.Forms.ComboBox();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.adbRadioButton = new System.Windows.Forms.RadioButton();
			this.txtRadioButton = new System.Windows.Forms.RadioButton();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.label2 = new System.Windows.Forms.Label();
			this.groupBox1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.SuspendLayout();
			// 
			// okButton
			// 
			this.okButton.Location = new System.Drawing.Point(79, 244);
			this.okButton.Name = "okButton";
			this.okButton.TabIndex = 4;
			this.okButton.Text = "Ok";
			// 
			// cancelButton
			// 
			this.cancelButton.Location = new System.Drawing.Point(246, 244);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.TabIndex = 5;
			this.cancelButton.Text = "Cancel";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(14, 26);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(40, 23);
			this.label1.TabIndex = 1;
			this.label1.Text = "Date:";
			// 
			// difficultyComboBox
			// 
			this.difficultyComboBox.DropDownWidth = 121;
			this.difficultyComboBox.Location = new System.Drawing.Point(64, 57);
			this.difficultyComboBox.Name = "difficultyComboBox";
			this.difficultyComboBox.Size = new System.Drawing.Size(102, 21);
			this.difficultyComboBox.TabIndex = 3;
			// 
			// dateComboBox
			// 
			this.dateComboBox.DropDownWidth = 121;
			this.dateComboBox.Location = new System.Drawing.Point(63, 23);
			this.dateComboBox.Name = "dateComboBox";
			this.dateComboBox.Size = new System.Drawing.Size(50, 21);
			this.dateComboBox.TabIndex = 0;
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.adbRadioButton,
																					this.txtRadioButton});
			this.groupBox1.Location = new System.Drawing.Point(24, 24);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(352, 82);
			this.groupBox1.TabIndex = 2;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Default file type";
			// 
			// adbRadioButton
			// 
			this.adbRadioButton.Location = new System.Drawing.Point(9, 21);
			this.adbRadioButton.Name = "adbRadioButton";
			this.adbRadioButton.Size = new System.Drawing.Size(194, 24);
			this.adbRadioButton.TabIndex = 0;
			this.adbRadioButton.Text = "Compressed ADB type";
			// 
			// txtRadioButton
			// 
			this.txtRadioButton.Location = new System.Drawing.Point(10, 48);
			this.txtRadioButton.Name = "txtRadioButton";
			this.txtRadioButton.Size = new System.Drawing.Size(194, 24);
			this.txtRadioButton.TabIndex = 1;
			this.txtRadioButton.Text = "Uncompressed TXT type";
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.difficultyComboBox,
																					this.label2,
																					this.label1,
																					this.dateComboBox});
			this.groupBox2.Location = new System.Drawing.Point(23, 130);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(354, 91);
			this.groupBox2.TabIndex = 3;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Force Pools";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(13, 60);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(56, 23);
			this.label2.TabIndex = 2;
			this.label2.Text = "Difficulty:";
			// 
			// OptionsForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(399, 281);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.cancelButton,
																		  this.okButton,
																		  this.groupBox2,
																		  this.groupBox1});
			this.Name = "OptionsForm";
			this.Text = "Options";
			this.groupBox1.ResumeLayout(false);
			this.groupBox2.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
