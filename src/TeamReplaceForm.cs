/*
 * Replaces one team class number with another across the force pool table, for one side and an
 * optional difficulty. The constructor fills the difficulty list with "All" followed by
 * MainForm.DifficultyLabels, and fills both team lists from MainForm.TeamPair only when the
 * selected tab's BGForm holds data; that decides the ready flag. Toggling the side rebuilds both
 * team lists. Start reads the class number from each selected entry's "(n)" suffix, then edits the
 * matching Team Class cells of MainForm.FPools in place while a progress form tracks the row
 * index.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace BGEdit{
    /// <summary>
    /// Underlying values Allied = 0 and German = 1 serve both as the index into MainForm.TeamPair
    /// and as the value matched against a row's Nationality.
    /// </summary>
    public enum TeamSide {Allied,German}
    public enum FileType {Adb,Txt}

    public class TeamReplaceForm : System.Windows.Forms.Form{
        /// <summary>
        /// The loop bound is exclusive, so the columns scanned run from "Team Class 1" to "Team
        /// Class 44".
        /// </summary>
        const int MaxTeamClass = 45;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox replaceComboBox;
        private System.Windows.Forms.ComboBox withComboBox;
        private System.Windows.Forms.Button startButton;
        private System.Windows.Forms.Button closeButton;
        private System.Windows.Forms.RadioButton alliedRadioButton;
        private System.Windows.Forms.RadioButton germanRadioButton;
        /// <summary>
        /// Set only in the constructor; Start refuses to run unless it is true.
        /// </summary>
        bool ready;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox diffComboBox;
        /// <summary>
        /// Index 0 is "All" and index i+1 holds DifficultyLabels[i], so a combo index minus one
        /// gives the difficulty value.
        /// </summary>
        string[] diffLabels;
        private System.ComponentModel.Container components = null;

        public TeamReplaceForm(){
            InitializeComponent();
            FormBorderStyle = FormBorderStyle.FixedDialog;
            // Checked is set before the CheckedChanged handler is attached, so the team lists are
            // not filled before the constructor's ready check.
            alliedRadioButton.Checked = true;
            //Events
            closeButton.Click += new EventHandler(HandleCloseButtonClick);
            startButton.Click += new EventHandler(HandleStartButtonClick);
            //comboBoxes
            replaceComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            withComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            // Sorted lists no longer follow table row order, so Start reads the class from the
            // entry text rather than from its index.
            replaceComboBox.Sorted = true;
            withComboBox.Sorted = true;
            //trigger event to switch combobox to the selected team
            alliedRadioButton.CheckedChanged += new EventHandler(
                HandleRadioButtonCheckedChanged);
            // difficulty
            diffComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            diffLabels = new string[MainForm.DifficultyLabels.Length + 1]; // one more than MainForm.DifficultyLabels to include 'All'
            diffLabels[0] = "All";
            for(int i = 0; i < MainForm.DifficultyLabels.Length; i++)
                diffLabels[i+1] = MainForm.DifficultyLabels[i];
            for(int i = 0; i < diffLabels.Length; i++)
                diffComboBox.Items.Add(diffLabels[i]);
            diffComboBox.SelectedIndex = 0;
            ready = false;
            // The first control on the selected tab is cast to BGForm; if it is empty, the lists
            // stay blank and ready stays false.
            BGForm form = (BGForm)MainForm.BGTabControl.SelectedTab.Controls[0];
            if(!form.Empty){
                ready = true;
                UpdateTeamComboBoxes();
            }
        }
        /// <summary>
        /// Clears both boxes and refills them with the same entries, formatted "name (class)",
        /// which is the shape ExtractClass expects.
        /// </summary>
        void UpdateTeamComboBoxes(){
            TeamSide side;
            if(alliedRadioButton.Checked) side = TeamSide.Allied;
            else if(germanRadioButton.Checked) side = TeamSide.German;
            else throw new Exception("No radio button checked");
            CCTable teamTable = MainForm.TeamPair[(int)side];
            // Remove existing items
            replaceComboBox.Items.Clear();
            withComboBox.Items.Clear();
            // add items
            for(int i = 0; i < teamTable.Rows.Count; i++){
                string str = (string)teamTable.Rows[i][Constants.TeamName] + 
                    " ("+((short)teamTable.Rows[i]["Class"]).ToString()+")";
                replaceComboBox.Items.Add(str);
                withComboBox.Items.Add(str);
            }
        }
        void HandleStartButtonClick(object sender,EventArgs e){
            if(!ready){
                MessageBox.Show("BGroups/FPools must be loaded");
                return;
            }
            if(replaceComboBox.SelectedItem == null ||
                withComboBox.SelectedItem == null){
                MessageBox.Show("Both teams not selected");
                return;
            }
            CCTable table = MainForm.FPools;
            TeamSide side;
            ProgressForm progForm = new ProgressForm();
            progForm.Text = "Replacing team";
            ProgressBar bar = progForm.ProgressBar;
            bar.Minimum = 0;
            bar.Maximum = table.Rows.Count - 1;
            bar.Value = 0;
            progForm.Show();
            if(alliedRadioButton.Checked) side = TeamSide.Allied;
            else if(germanRadioButton.Checked) side = TeamSide.German;
            else throw new Exception("No radio button checked");
            string repStr = (string)replaceComboBox.SelectedItem;
            string withStr = (string)withComboBox.SelectedItem;
            short repClass = (short)ExtractClass(repStr);
            short withClass = (short)ExtractClass(withStr);
            string diffStr = (string)diffComboBox.SelectedItem;
            int diff = diffComboBox.SelectedIndex;
            int replaceCount = 0;
            for(int r = 0; r < table.Rows.Count; r++){
                // The bar is only written when the row index differs from its current value.
                if(r != bar.Value) 
                    bar.Value = r;
                string name = (string)table.Rows[r]["Name"];
                // Rows whose name contains any of these words are skipped whatever their
                // nationality.
                if(name.IndexOf("Allied") != -1 || name.IndexOf("American") != -1 ||
                    name.IndexOf("German") != -1) continue;
                byte nat = (byte)table.Rows[r]["Nationality"];
                if(nat != (int)side) continue;
                if(diffStr != "All"){
                    int fpoolDiff = (int)table.Rows[r]["Difficulty"];
                    // Subtracting one maps the combo index to the stored difficulty, so index 1
                    // matches difficulty 0.
                    if(fpoolDiff != (diff-1)) continue;
                }
                for(int c = 1; c < MaxTeamClass; c++){
                    string colName = "Team Class "+c.ToString();
                    short val = (short)table.Rows[r][colName];
                    if(val == repClass){
                        replaceCount++;
                        table.Rows[r][colName] = withClass;
                    }
                    // A -1 cell ends the row's class list, and no later columns are scanned.
                    if(val == -1) break;
                }
            }
            MessageBox.Show("Replace complete.  "+replaceCount.ToString()+
                " replacments made.");
            progForm.Close();
             
        }
        /// <summary>
        /// Starts at Length-2 to step over the closing ')' and walks left across digits. For "A
        /// (12)" (length 6), i goes 4, 3, then stops at '(' on 2. It then moves to 3, and
        /// Substring(3, 2) yields "12".
        /// </summary>
        int ExtractClass(string str){
            int i;
            // find the number starting from the right
            for(i = str.Length-2; i >= 0; i--)
                if(!char.IsDigit(str[i])) break;
            // Reached only when every character before the last one is a digit, so there is no
            // prefix in front of the number.
            if(i < 0) throw new Exception("Class code not found");
            // advance 1 to be at the begining of the number
            i++;
            return int.Parse(str.Substring(i,str.Length-i-1));
        }     
        void HandleCloseButtonClick(object sender,EventArgs e){
            Close();
        }
        void HandleRadioButtonCheckedChanged(object sender,EventArgs e){
            UpdateTeamComboBoxes();
        }
        protected override void Dispose( bool disposing ){
            if( disposing ){
                if (components != null) {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }
        /// <summary>
        /// Creates the group box, labels, combo boxes and buttons, and sets their positions, sizes
        /// and tab order.
        /// </summary>
        private void InitializeComponent(){
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.germanRadioButton = new System.Windows.Forms.RadioButton();
            this.alliedRadioButton = new System.Windows.Forms.RadioButton();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.closeButton = new System.Windows.Forms.Button();
            this.withComboBox = new System.Windows.Forms.ComboBox();
            this.diffComboBox = new System.Windows.Forms.ComboBox();
            this.replaceComboBox = new System.Windows.Forms.ComboBox();
            this.startButton = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // groupBox1
            this.groupBox1.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                    this.germanRadioButton,
                                                                                    this.alliedRadioButton});
            this.groupBox1.Location = new System.Drawing.Point(24, 24);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(200, 88);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Choose side";
            // germanRadioButton
            this.germanRadioButton.Location = new System.Drawing.Point(24, 56);
            this.germanRadioButton.Name = "germanRadioButton";
            this.germanRadioButton.TabIndex = 1;
            this.germanRadioButton.Text = "German";
            // alliedRadioButton
            this.alliedRadioButton.Location = new System.Drawing.Point(24, 24);
            this.alliedRadioButton.Name = "alliedRadioButton";
            this.alliedRadioButton.TabIndex = 0;
            this.alliedRadioButton.Text = "Allied";
            // label1
            this.label1.Location = new System.Drawing.Point(21, 142);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(51, 23);
            this.label1.TabIndex = 1;
            this.label1.Text = "Replace:";
            // label2
            this.label2.Location = new System.Drawing.Point(34, 178);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(37, 23);
            this.label2.TabIndex = 2;
            this.label2.Text = "With:";
            // label3
            this.label3.Location = new System.Drawing.Point(21, 214);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(51, 23);
            this.label3.TabIndex = 7;
            this.label3.Text = "Difficulty:";
            // closeButton
            this.closeButton.Location = new System.Drawing.Point(209, 261);
            this.closeButton.Name = "closeButton";
            this.closeButton.TabIndex = 6;
            this.closeButton.Text = "Close";
            // withComboBox
            this.withComboBox.DropDownWidth = 155;
            this.withComboBox.Location = new System.Drawing.Point(80, 175);
            this.withComboBox.Name = "withComboBox";
            this.withComboBox.Size = new System.Drawing.Size(177, 21);
            this.withComboBox.TabIndex = 4;
            // diffComboBox
            this.diffComboBox.DropDownWidth = 95;
            this.diffComboBox.Location = new System.Drawing.Point(80, 212);
            this.diffComboBox.Name = "diffComboBox";
            this.diffComboBox.Size = new System.Drawing.Size(95, 21);
            this.diffComboBox.TabIndex = 8;
            // replaceComboBox
            this.replaceComboBox.DropDownWidth = 154;
            this.replaceComboBox.Location = new System.Drawing.Point(79, 138);
            this.replaceComboBox.Name = "replaceComboBox";
            this.replaceComboBox.Size = new System.Drawing.Size(177, 21);
            this.replaceComboBox.TabIndex = 3;
            // startButton
            this.startButton.Location = new System.Drawing.Point(57, 262);
            this.startButton.Name = "startButton";
            this.startButton.TabIndex = 5;
            this.startButton.Text = "Start";
            // TeamReplaceForm
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(345, 304);
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                          this.diffComboBox,
                                                                          this.label3,
                                                                          this.closeButton,
                                                                          this.startButton,
                                                                          this.withComboBox,
                                                                          this.replaceComboBox,
                                                                          this.label2,
                                                                          this.label1,
                                                                          this.groupBox1});
            this.Name = "TeamReplaceForm";
            this.Text = "Replace Team in Force Pools";
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
