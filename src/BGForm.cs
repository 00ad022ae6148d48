/*
 * Edits the battlegroups and force pools of one side, held in MainForm's shared tables. When
 * MainForm raises BGroupsFPoolsLoaded, the handler lists this side's battlegroups and keeps their
 * BGroups row indices in bgs. It then fills the fifteen team-type combo boxes, a tree of the
 * side's teams grouped by category, and a grid of the force pool row that matches MainForm.Date
 * and MainForm.Difficulty. Edits are written straight back into MainForm's rows: a combo choice
 * sets "Team N Type", a grid quantity edit sets "Quantity N", and the Add and Remove buttons
 * rewrite the "Team Class N" slot list, which ends at the first -1.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.Data;
using System.ComponentModel;


namespace BGEdit {
	public class BGForm : UserControl {

		/// <summary>
		/// Each combo box's Tag holds its zero-based slot, so slot i edits column "Team (i+1)
		/// Type". DropDownList stops free text, so SelectedIndex is always an index into the items.
		/// Nothing is filled until MainForm raises BGroupsFPoolsLoaded.
		/// </summary>
		public BGForm(TeamSide side) {
			
			InitializeComponent();
			mainInstance = this;			
			this.side = side;

			MainForm.BGroupsFPoolsLoaded += new EventHandler(HandleBGroupsFPoolsLoaded);
			bgListBox.SelectedIndexChanged += new EventHandler(HandleSelectedIndexChanged);

			dataGrid.RowHeadersVisible = false;
			dataGrid.CaptionVisible = false;
			addButton.Click += new EventHandler(HandleAddButtonClick);
			removeButton.Click += new EventHandler(HandleRemoveButtonClick);
			this.dataGrid.CurrentCellChanged += new EventHandler(HandleCurrentCellChanged);
			this.dataGrid.Leave += new EventHandler(HandleDataGridLeave);
			dataGrid.PreferredColumnWidth = 85;

			treeView.Sorted = true;
			treeView.HideSelection = false;
			treeView.LabelEdit = false;

			teamComboBoxes = new ComboBox[15];
			teamComboBoxes[0] = this.comboBox1;
			teamComboBoxes[1] = this.comboBox2;
			teamComboBoxes[2] = this.comboBox3;
			teamComboBoxes[3] = this.comboBox4;
			teamComboBoxes[4] = this.comboBox5;
			teamComboBoxes[5] = this.comboBox6;
			teamComboBoxes[6] = this.comboBox7;
			teamComboBoxes[7] = this.comboBox8;
			teamComboBoxes[8] = this.comboBox9;
			teamComboBoxes[9] = this.comboBox10;
			teamComboBoxes[10] = this.comboBox11;
			teamComboBoxes[11] = this.comboBox12;
			teamComboBoxes[12] = this.comboBox13;
			teamComboBoxes[13] = this.comboBox14;
			teamComboBoxes[14] = this.comboBox15;
			for (int i = 0; i < teamComboBoxes.Length; i++) {
				teamComboBoxes[i].DropDownStyle = ComboBoxStyle.DropDownList;
				teamComboBoxes[i].SelectionChangeCommitted += new EventHandler(HandleSelectionChangeCommitted);
				teamComboBoxes[i].Tag = i;
			}			

		}

		public TeamSide Side {
			get { return this.side; }
		}

		/// <summary>
		/// True before any load, after a list switch drops dgTable, or when this side has no
		/// battlegroup.
		/// </summary>
		public bool Empty {
			get { return (dgTable == null || this.bgListBox.Items.Count == 0); }
		}
		
		/// <summary>
		/// Maps the selected list position to its BGroups row through bgs. It throws before a load
		/// or when the list is empty.
		/// </summary>
		public int SelectedBG {
			get {
				if (dgTable == null || this.bgListBox.Items.Count == 0 || this.bgs == null)
					throw new Exception("Selected BG requested when no BG exists");
				return this.bgs[this.bgListBox.SelectedIndex];
			}
		}

		/// <summary>
		/// Returns the FPools row found by the last UpdateFPControls, which is the row for the
		/// current date and difficulty.
		/// </summary>
		public int SelectedFP {
			get {
				if (dgTable == null || this.bgListBox.Items.Count == 0 || this.bgs == null)
					throw new Exception("Selected FP requested when no FP exists");
				return this.currentFPIndex;
			}
		}

		/// <summary>
		/// Setting dgTable to null makes UpdateFPTable build a new table and view. Names containing
		/// those three words are skipped. Rows whose Nationality byte equals the side's enum value
		/// are kept, and bgs[k] holds the BGroups row for list item k. For example, if rows 3 and 7
		/// match, bgs = {3, 7}, and list item 1 edits row 7.
		/// </summary>
		public void HandleBGroupsFPoolsLoaded(object sender, EventArgs e) {
			this.dgTable = null;
			this.bgListBox.Items.Clear();
			ArrayList bgIndicies = new ArrayList();
			for (int i = 0; i < MainForm.BGroups.Rows.Count; i++) {
				string name = (string)MainForm.BGroups.Rows[i]["Name"];
				if (name.IndexOf("Allied") != -1 || name.IndexOf("American") != -1 || name.IndexOf("German") != -1)
					continue;
				byte nat = (byte)MainForm.BGroups.Rows[i]["Nationality"];
				if (nat == (byte)side) {
					this.bgListBox.Items.Add(name);
					bgIndicies.Add(i);
				}
			}
			this.bgs= (int[])bgIndicies.ToArray(typeof(int));
			if (this.bgs.Length == 0)
				return;
			// Setting SelectedIndex after Clear raises SelectedIndexChanged, so that handler runs
			// first. UpdateBGForm then refills the combo items and the tree and sets the values
			// again.
			this.bgListBox.SelectedIndex = 0;
			UpdateBGForm(bgs[0]);
		}

		/// <summary>
		/// Refreshes the whole control for the selected battlegroup. It does nothing before a load
		/// or when the list is empty.
		/// </summary>
		public void UpdateBGForm() {
			if (this.bgs == null || this.bgs.Length == 0)
				return;
			UpdateBGForm(this.bgs[bgListBox.SelectedIndex]);
		}

		/// <summary>
		/// Repeats only the Date/Difficulty lookup and the grid refill for the selected
		/// battlegroup.
		/// </summary>
		public void UpdateFPools() {
			if (this.bgs == null || this.bgs.Length == 0)
				return;			
			UpdateFPControls(this.bgs[bgListBox.SelectedIndex]);
		}

		/// <summary>
		/// The items are added in TeamTypes order, so an item's index equals its team type code.
		/// UpdateBGControls and HandleSelectionChangeCommitted both depend on this.
		/// </summary>
		private void UpdateBGForm(int bgIndex) {
			
			for (int i = 0; i < teamComboBoxes.Length; i++) {
				teamComboBoxes[i].Items.Clear();
				for (int j = 0; j < MainForm.TeamTypes.Length; j++)
					teamComboBoxes[i].Items.Add(MainForm.TeamTypes[j]);
			}

			UpdateBGControls(bgIndex);
			UpdateTreeView();
			UpdateFPControls(bgIndex);
		}

		/// <summary>
		/// Slots are 1-based in the column keys: comboBox3 (array index 2) shows "Team 3 Type". A
		/// code above 38 throws with the side and battlegroup name, which stops the refresh
		/// partway.
		/// </summary>
		private void UpdateBGControls(int bgIndex) {			
			for (int i = 1; i <= teamComboBoxes.Length; i++) {
				string key = "Team " + i + " Type";
				int teamTypeCode = (int)MainForm.BGroups.Rows[bgIndex][key];
				if (teamTypeCode > 38) { // position of last team type id
					string sideDesc = (side == TeamSide.Allied) ? "Allied" : "German";
					string bgName = (string)MainForm.BGroups.Rows[bgIndex]["Name"];
					throw new Exception("Invalid team type " + teamTypeCode + " in " + sideDesc + "  battlegroup \"" + bgName + "\".  Team type codes cannot be greater than 38.");
				}							
				this.teamComboBoxes[i - 1].Text = MainForm.TeamTypes[teamTypeCode];								
			}
		}

		/// <summary>
		/// Each number is a team type code. Vehicle also takes 37 and 38, and code 3 is in no
		/// group, so teams of that type get no node.
		/// </summary>
		private void UpdateTreeView() {
			treeView.Nodes.Clear();
			AddTeams("Command", 0, 1, 2);
			AddTeams("Infantry", 4, 5, 6, 7, 8, 9, 10, 11, 12);
			AddTeams("Gun", 13, 14, 15, 16, 17, 18, 19, 20, 21);
			AddTeams("Vehicle", 22, 23, 24, 25, 37, 38);
			AddTeams("Assault Gun", 26, 27, 28, 29);
			AddTeams("Tank Destroyer", 30, 31, 32);
			AddTeams("Tank", 33, 34, 35, 36);
		}

		/// <summary>
		/// Adds a category node, then one child for each team in this side's table whose Type is
		/// among the given codes. The child's text is "Name (TypeName)", and its Tag holds the team
		/// class as an int, which the Add button reads. A category with no matching teams stays as
		/// an empty node.
		/// </summary>
		private void AddTeams(string name, params int[] teamTypes) {
			TreeNode node = new TreeNode();
			node.Text = name;
			treeView.Nodes.Add(node);

			TreeNode childNode;
			CCTable teams = MainForm.TeamPair[(int)this.side];
			for (int i = 0; i < teamTypes.Length; i++) {
				for (int j = 0; j < teams.Rows.Count; j++) {
					short teamType = (short)teams.Rows[j]["Type"];
					if (teamType == teamTypes[i]) {
						childNode = new TreeNode();
						childNode.Text = (string)teams.Rows[j][Constants.TeamName] + " (" + MainForm.TeamTypes[teamType] + ")";
						childNode.Tag = (int)(short)teams.Rows[j]["Class"];
						node.Nodes.Add(childNode);
					}
				}
			}
		}

		/// <summary>
		/// Assumes all FPools rows for one force pool class are contiguous. It finds the first row
		/// of the class, then searches only that run for the current Date and Difficulty. For
		/// example, if class 12 fills rows 40..45 and row 43 matches, then firstFPIndex = 40 and
		/// currentFPIndex = 43. updatingFPControls is set during the refill so that
		/// HandleListChanged writes nothing back.
		/// </summary>
		private void UpdateFPControls(int bgIndex) {
			this.updatingFPControls = true;
			int fpClass = (int)MainForm.BGroups.Rows[bgIndex]["Force Pool"];
			CCTable fpools = MainForm.FPools;
			int i = 0;
			//find first representation of force pool
			for (; i < fpools.Rows.Count; i++) {
				if (fpClass == (int)fpools.Rows[i]["Class"])
					break;
			}
			if (i == fpools.Rows.Count)
				throw new Exception("Failed to locate Force Pool");
			
			this.firstFPIndex = i; // save for when requested
			// now locate representation for current date and difficulty
			bool locatedFP = false;
			for (; i < fpools.Rows.Count && (fpClass == (int)fpools.Rows[i]["Class"]); i++) {
				if (MainForm.Date == (int)fpools.Rows[i]["Date"] && MainForm.Difficulty == (int)fpools.Rows[i]["Difficulty"]) {					
					this.UpdateFPTable(i);
					locatedFP = true;
					currentFPIndex = i;
					break;
				}
			}
			if (!locatedFP)
				throw new Exception("Failed to update Force Pool");

			this.updatingFPControls = false;
		}

		/// <summary>
		/// The table and view are built only when dgTable is null. The view allows no new or
		/// deleted rows, so rows change only through the buttons. Slots are read from 1 until a -1
		/// class or MaxTeamClass, so grid row k always mirrors slot k+1, which HandleListChanged
		/// relies on. A class that is missing from the side's team table throws, naming the pool,
		/// date, difficulty and file.
		/// </summary>
		private void UpdateFPTable(int fpIndex) {
			CCTable teamPair = MainForm.TeamPair[(int)this.side];
			CCTable fpools = MainForm.FPools;
			if (this.dgTable == null) {
				this.dgTable = new DataTable();
				dgTable.Columns.Add("Class", typeof(int));
				dgTable.Columns.Add("Name", typeof(string));
				dgTable.Columns.Add("Quantity", typeof(int));
				this.dgTable.TableName = "FPools";
				this.dgTable.Columns["Class"].ColumnMapping = MappingType.Hidden;
				this.dgView = new DataView(this.dgTable);
				this.dgView.AllowNew = false;
				this.dgView.AllowDelete = false;
				this.dgView.ListChanged += new ListChangedEventHandler(HandleListChanged);				
			}
			this.dataGrid.DataSource = null; // unbound while refilled: Mono's DataGrid loses its current cell otherwise
			this.dgTable.Clear();
			for (int i = 1; i <= MaxTeamClass; i++) {
				string classKey = "Team Class " + i;
				string qtyKey = "Quantity " + i;
				short teamClass = (short)fpools.Rows[fpIndex][classKey];				
				int qty = (int)fpools.Rows[fpIndex][qtyKey];
				if (teamClass == -1)
					break;
				int j = 0;
				for (; j < teamPair.Rows.Count; j++) {
						if (teamClass == (short)teamPair.Rows[j]["Class"])
							break;
				}
				if (j == teamPair.Rows.Count) {
					string sideName = (this.side == TeamSide.Allied) ? "AlsTeams" : "GETeams" ;
					string fpName = (string)fpools.Rows[fpIndex]["Name"];
					throw new Exception("Failed to locate team class " + teamClass + " contained in force pool \"" + fpName + "\" (Date = " + MainForm.Date + ", Difficulty = " + MainForm.Difficulty + ") from " + sideName + " file.");
				}
				DataRow row = this.dgTable.NewRow();				
				row["Class"] = (int)teamClass;
				row["Name"] = (string)teamPair.Rows[j][Constants.TeamName];
				row["Quantity"] = qty;
				this.dgTable.Rows.Add(row);
			}
			this.dataGrid.DataSource = dgView;
		}

		/// <summary>
		/// Class is hidden, so visible column 1 is Quantity. The hint shows only for the last row's
		/// quantity cell.
		/// </summary>
		private void HandleCurrentCellChanged(object sender, EventArgs e) {
			if (this.dgTable != null && this.dgTable.Rows.Count > 0) {
				if (dataGrid.CurrentCell.RowNumber == this.dgTable.Rows.Count - 1) {
					if (dataGrid.CurrentCell.ColumnNumber == 1) {
						MainForm.StatusBar.Text = "Quantity entered in last row will not be accepted until cell is exited using arrow or tab key";
					}
				}
			}			
		}

		private void HandleDataGridLeave(object sender, EventArgs e) {
			if (MainForm.StatusBar.Text != "")
				MainForm.StatusBar.Text = ""; // Enter doesn't work, so we just clear when we leave the control
		}

		/// <summary>
		/// Only the battlegroup values and the force pool are reloaded. The combo items and the
		/// tree depend only on the side and stay as they are.
		/// </summary>
		private void HandleSelectedIndexChanged(object sender, EventArgs e) {
			this.dgTable = null;
			UpdateBGControls(this.bgs[bgListBox.SelectedIndex]);
			UpdateFPControls(this.bgs[bgListBox.SelectedIndex]);
		}		

		/// <summary>
		/// The committed index is stored as the team type code. For example, Tag 4 writes "Team 5
		/// Type".
		/// </summary>
		private void HandleSelectionChangeCommitted(object sender, EventArgs e) {			
			ComboBox senderBox = (ComboBox)sender;
			int id = (int)senderBox.Tag;
			id++;
			string key = "Team " + id + " Type";
			int bgIndex = this.bgs[this.bgListBox.SelectedIndex];
			MainForm.BGroups.Rows[bgIndex][key] = senderBox.SelectedIndex;
		}

		private void HandleListChanged(object sender, ListChangedEventArgs e) {
			// get rid of quantity update noise that occurs when the focus is set from the dataview to the treeview,
			// and of the notices of a refill or a sort, which edit no quantity (an edit in a sorted view may move its row)
			if (this.updatingFPControls || (e.ListChangedType != ListChangedType.ItemChanged && e.ListChangedType != ListChangedType.ItemMoved))
				return;
			// The view may be sorted, so its index is mapped back to the table row. A row's table
			// position gives its slot: row 2 becomes "Team Class 3" / "Quantity 3".
			int newRowIndex = this.dgTable.Rows.IndexOf(this.dgView[e.NewIndex].Row);
			int teamClass = (int)this.dgTable.Rows[newRowIndex]["Class"];
			int modifiedColumn = newRowIndex + 1;
			string teamClassKey = "Team Class " + modifiedColumn;
			// The quantity is written only while that slot still holds the same class; otherwise a
			// message shows and nothing changes.
			if (teamClass != (short)MainForm.FPools.Rows[this.currentFPIndex][teamClassKey]) {
				MessageBox.Show("Failed to update qty");
				return;
			}
			string qtyKey = "Quantity " + modifiedColumn;
			MainForm.FPools.Rows[this.currentFPIndex][qtyKey] = dgTable.Rows[newRowIndex]["Quantity"];
		}

		/// <summary>
		/// Category nodes with children are ignored, and so are empty categories, whose Tag is
		/// null. A class already in the pool is refused. A new team starts with quantity 0, and the
		/// grid is rebuilt from the updated row.
		/// </summary>
		private void HandleAddButtonClick(object sender, EventArgs e) {
			if (this.treeView.Nodes == null || this.treeView.Nodes.Count == 0)
				return;			
			if (this.treeView.SelectedNode == null)
				return;
			if (this.treeView.SelectedNode.Nodes.Count > 0)	// category has been selected
				return;
			if (this.treeView.SelectedNode.Tag == null)
				return;
			
			int teamClass = (int)treeView.SelectedNode.Tag;
			for (int i = 0; i < this.dgTable.Rows.Count; i++) {
				if ((int)dgTable.Rows[i]["Class"] == teamClass) {
					MessageBox.Show("Team already exists in Force Pool");
					return;
				}
			}

			AddTeam(this.currentFPIndex, teamClass, 0);
			this.dgTable = null;
			this.UpdateFPTable(this.currentFPIndex);
		}

		private void HandleRemoveButtonClick(object sender, EventArgs e) {
			if (this.dgTable.Rows.Count == 0)
				return;
			int rowIndex = this.dataGrid.CurrentCell.RowNumber;
			if (rowIndex >= this.dgTable.Rows.Count)
				return;
			// The current row number indexes the possibly sorted view, not the table, so the class
			// is read through dgView.
			int teamClass = (int)this.dgView[rowIndex]["Class"];
			DeleteTeam(this.currentFPIndex, teamClass);		
			this.dgTable = null;
			this.UpdateFPTable(this.currentFPIndex);
		}

		/// <summary>
		/// Writes into the first slot from 1..44 that holds -1, then sets -1 in the next slot to
		/// keep the terminator. For example, if slots 1..3 are used, the team goes into slot 4 and
		/// slot 5 becomes -1. If slots 1..44 are all used, nothing changes.
		/// </summary>
		private void AddTeam(int fpIndex, int teamClass, int qty) {
			string teamClassKey = "";
			string qtyKey = "";
			CCTable fpools = MainForm.FPools;
			int i;
			for (i = 1; i < MaxTeamClass; i++) {
				teamClassKey = "Team Class " + i;
				qtyKey = "Quantity " + i;
				int fpTeamClass = (short)fpools.Rows[fpIndex][teamClassKey];
				if (fpTeamClass == -1)
					break;
			}
			if (i == MaxTeamClass) {
				MessageBox.Show("Out of team space");
				return;
			}
			fpools.Rows[fpIndex][teamClassKey] = (short)teamClass;
			fpools.Rows[fpIndex][qtyKey] = qty;
			teamClassKey = "Team Class " + (i + 1);
			fpools.Rows[fpIndex][teamClassKey] = (short)-1;
		}

		/// <summary>
		/// Finds the slot holding teamClass, then shifts each later slot down by one until the -1
		/// has been copied. For example, with A,B,C,-1 and B deleted (i = 2): slot 2 gets C, slot 3
		/// gets -1, and the loop stops at i = 4. A class not found before -1 or slot 45 shows a
		/// message and changes nothing.
		/// </summary>
		private void DeleteTeam(int fpIndex, int teamClass) {
			string teamClassKey = "";
			string qtyKey = "";
			string nextTeamClassKey = "";
			string nextQtyKey = "";
			int fpTeamClass = -1;			
			CCTable fpools = MainForm.FPools;
			int i;
			for (i = 1; i < MaxTeamClass; i++) {
				teamClassKey = "Team Class " + i;
				qtyKey = "Quantity " + i;
				fpTeamClass = (short)fpools.Rows[fpIndex][teamClassKey];
				if (fpTeamClass == teamClass || fpTeamClass == -1)
					break;
			}
			if (fpTeamClass == -1 || i == MaxTeamClass) {
				MessageBox.Show("Failed to delete team due to internal error");
				return;
			}
			// Each copy moves the class and the quantity together, so every class keeps its own
			// count.
			while (fpTeamClass != -1 && i < MaxTeamClass) {
				nextTeamClassKey = "Team Class " + (i + 1);
				nextQtyKey = "Quantity " + (i + 1);
				fpools.Rows[fpIndex][teamClassKey] = (short)fpools.Rows[fpIndex][nextTeamClassKey];
				fpools.Rows[fpIndex][qtyKey] = fpools.Rows[fpIndex][nextQtyKey];
				fpTeamClass = (short)fpools.Rows[fpIndex][teamClassKey];
				teamClassKey = nextTeamClassKey;
				qtyKey = nextQtyKey;
				i++;				// we've already set i at this point, so we need to increment it
			}			
			if (i == MaxTeamClass) {	// i.e., we just finished moving up teams from the end of the pool, so we need to cleanup the last guy from before				
				teamClassKey = "Team Class " + i;
				qtyKey = "Quantity " + i;
				fpools.Rows[fpIndex][teamClassKey] = (short)-1;
				fpools.Rows[fpIndex][qtyKey] = 0;
			}
		}

		#region BoilerPlate Control Initialization

		/// <summary>
		/// Dispose below releases it only when it is not null; nothing in this class assigns it.
		/// </summary>
		private Container components = null;

		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				if ( components != null ) 
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// The three group boxes hold five combos each, as platoons. The constructor orders
		/// teamComboBoxes by the number in the name, not by the order the combos are added here.
		/// </summary>
		private void InitializeComponent() {
			this.label3 = new System.Windows.Forms.Label();
			this.comboBox1 = new System.Windows.Forms.ComboBox();
			this.comboBox14 = new System.Windows.Forms.ComboBox();
			this.comboBox15 = new System.Windows.Forms.ComboBox();
			this.comboBox6 = new System.Windows.Forms.ComboBox();
			this.comboBox5 = new System.Windows.Forms.ComboBox();
			this.comboBox4 = new System.Windows.Forms.ComboBox();
			this.comboBox9 = new System.Windows.Forms.ComboBox();
			this.comboBox8 = new System.Windows.Forms.ComboBox();
			this.addButton = new System.Windows.Forms.Button();
			this.removeButton = new System.Windows.Forms.Button();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.comboBox3 = new System.Windows.Forms.ComboBox();
			this.comboBox2 = new System.Windows.Forms.ComboBox();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.comboBox10 = new System.Windows.Forms.ComboBox();
			this.comboBox7 = new System.Windows.Forms.ComboBox();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.comboBox13 = new System.Windows.Forms.ComboBox();
			this.comboBox12 = new System.Windows.Forms.ComboBox();
			this.comboBox11 = new System.Windows.Forms.ComboBox();
			this.bgListBox = new System.Windows.Forms.ListBox();
			this.dataGrid = new DataGrid();
			this.label2 = new System.Windows.Forms.Label();
			this.treeView = new System.Windows.Forms.TreeView();
			this.label4 = new System.Windows.Forms.Label();
			this.groupBox1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.groupBox3.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dataGrid)).BeginInit();
			this.SuspendLayout();
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(480, 16);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(48, 16);
			this.label3.TabIndex = 12;
			this.label3.Text = "Teams";
			// 
			// comboBox1
			// 
			this.comboBox1.DropDownWidth = 121;
			this.comboBox1.Location = new System.Drawing.Point(24, 24);
			this.comboBox1.Name = "comboBox1";
			this.comboBox1.Size = new System.Drawing.Size(121, 21);
			this.comboBox1.TabIndex = 4;
			// 
			// comboBox14
			// 
			this.comboBox14.DropDownWidth = 121;
			this.comboBox14.Location = new System.Drawing.Point(24, 120);
			this.comboBox14.Name = "comboBox14";
			this.comboBox14.Size = new System.Drawing.Size(121, 21);
			this.comboBox14.TabIndex = 3;
			// 
			// comboBox15
			// 
			this.comboBox15.DropDownWidth = 121;
			this.comboBox15.Location = new System.Drawing.Point(24, 152);
			this.comboBox15.Name = "comboBox15";
			this.comboBox15.Size = new System.Drawing.Size(121, 21);
			this.comboBox15.TabIndex = 4;
			// 
			// comboBox6
			// 
			this.comboBox6.DropDownWidth = 121;
			this.comboBox6.Location = new System.Drawing.Point(24, 24);
			this.comboBox6.Name = "comboBox6";
			this.comboBox6.Size = new System.Drawing.Size(121, 21);
			this.comboBox6.TabIndex = 0;
			// 
			// comboBox5
			// 
			this.comboBox5.DropDownWidth = 121;
			this.comboBox5.Location = new System.Drawing.Point(24, 152);
			this.comboBox5.Name = "comboBox5";
			this.comboBox5.Size = new System.Drawing.Size(121, 21);
			this.comboBox5.TabIndex = 8;
			// 
			// comboBox4
			// 
			this.comboBox4.DropDownWidth = 121;
			this.comboBox4.Location = new System.Drawing.Point(24, 120);
			this.comboBox4.Name = "comboBox4";
			this.comboBox4.Size = new System.Drawing.Size(121, 21);
			this.comboBox4.TabIndex = 7;
			// 
			// comboBox9
			// 
			this.comboBox9.DropDownWidth = 121;
			this.comboBox9.Location = new System.Drawing.Point(24, 120);
			this.comboBox9.Name = "comboBox9";
			this.comboBox9.Size = new System.Drawing.Size(121, 21);
			this.comboBox9.TabIndex = 3;
			// 
			// comboBox8
			// 
			this.comboBox8.DropDownWidth = 121;
			this.comboBox8.Location = new System.Drawing.Point(24, 88);
			this.comboBox8.Name = "comboBox8";
			this.comboBox8.Size = new System.Drawing.Size(121, 21);
			this.comboBox8.TabIndex = 2;
			// 
			// addButton
			// 
			this.addButton.Location = new System.Drawing.Point(648, 280);
			this.addButton.Name = "addButton";
			this.addButton.TabIndex = 2;
			this.addButton.Text = "Add -->";
			// 
			// removeButton
			// 
			this.removeButton.Location = new System.Drawing.Point(648, 336);
			this.removeButton.Name = "removeButton";
			this.removeButton.TabIndex = 3;
			this.removeButton.Text = "<-- Remove";
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.comboBox5,
																					this.comboBox4,
																					this.comboBox3,
																					this.comboBox2,
																					this.comboBox1});
			this.groupBox1.Location = new System.Drawing.Point(192, 16);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(176, 184);
			this.groupBox1.TabIndex = 5;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "First Platoon";
			// 
			// comboBox3
			// 
			this.comboBox3.DropDownWidth = 121;
			this.comboBox3.Location = new System.Drawing.Point(24, 88);
			this.comboBox3.Name = "comboBox3";
			this.comboBox3.Size = new System.Drawing.Size(121, 21);
			this.comboBox3.TabIndex = 6;
			// 
			// comboBox2
			// 
			this.comboBox2.DropDownWidth = 121;
			this.comboBox2.Location = new System.Drawing.Point(24, 56);
			this.comboBox2.Name = "comboBox2";
			this.comboBox2.Size = new System.Drawing.Size(121, 21);
			this.comboBox2.TabIndex = 5;
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.comboBox10,
																					this.comboBox9,
																					this.comboBox8,
																					this.comboBox7,
																					this.comboBox6});
			this.groupBox2.Location = new System.Drawing.Point(192, 216);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(176, 184);
			this.groupBox2.TabIndex = 6;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Second Platoon";
			// 
			// comboBox10
			// 
			this.comboBox10.DropDownWidth = 121;
			this.comboBox10.Location = new System.Drawing.Point(24, 152);
			this.comboBox10.Name = "comboBox10";
			this.comboBox10.Size = new System.Drawing.Size(121, 21);
			this.comboBox10.TabIndex = 4;
			// 
			// comboBox7
			// 
			this.comboBox7.DropDownWidth = 121;
			this.comboBox7.Location = new System.Drawing.Point(24, 56);
			this.comboBox7.Name = "comboBox7";
			this.comboBox7.Size = new System.Drawing.Size(121, 21);
			this.comboBox7.TabIndex = 1;
			// 
			// groupBox3
			// 
			this.groupBox3.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.comboBox15,
																					this.comboBox14,
																					this.comboBox13,
																					this.comboBox12,
																					this.comboBox11});
			this.groupBox3.Location = new System.Drawing.Point(192, 416);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(176, 184);
			this.groupBox3.TabIndex = 7;
			this.groupBox3.TabStop = false;
			this.groupBox3.Text = "Third Platoon";
			// 
			// comboBox13
			// 
			this.comboBox13.DropDownWidth = 121;
			this.comboBox13.Location = new System.Drawing.Point(24, 88);
			this.comboBox13.Name = "comboBox13";
			this.comboBox13.Size = new System.Drawing.Size(121, 21);
			this.comboBox13.TabIndex = 2;
			// 
			// comboBox12
			// 
			this.comboBox12.DropDownWidth = 121;
			this.comboBox12.Location = new System.Drawing.Point(24, 56);
			this.comboBox12.Name = "comboBox12";
			this.comboBox12.Size = new System.Drawing.Size(121, 21);
			this.comboBox12.TabIndex = 1;
			// 
			// comboBox11
			// 
			this.comboBox11.DropDownWidth = 121;
			this.comboBox11.Location = new System.Drawing.Point(24, 24);
			this.comboBox11.Name = "comboBox11";
			this.comboBox11.Size = new System.Drawing.Size(121, 21);
			this.comboBox11.TabIndex = 0;
			// 
			// bgListBox
			// 
			this.bgListBox.Location = new System.Drawing.Point(24, 40);
			this.bgListBox.Name = "bgListBox";
			this.bgListBox.Size = new System.Drawing.Size(144, 550);
			this.bgListBox.TabIndex = 13;
			// 
			// dataGrid
			// 
			this.dataGrid.DataMember = "";
			this.dataGrid.Location = new System.Drawing.Point(744, 40);
			this.dataGrid.Name = "dataGrid";
			this.dataGrid.Size = new System.Drawing.Size(176, 552);
			this.dataGrid.TabIndex = 8;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(800, 16);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(72, 16);
			this.label2.TabIndex = 11;
			this.label2.Text = "Force Pool";
			// 
			// treeView
			// 
			this.treeView.ImageIndex = -1;
			this.treeView.Location = new System.Drawing.Point(392, 40);
			this.treeView.Name = "treeView";
			this.treeView.SelectedImageIndex = -1;
			this.treeView.Size = new System.Drawing.Size(232, 552);
			this.treeView.TabIndex = 0;
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(64, 16);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(72, 16);
			this.label4.TabIndex = 14;
			this.label4.Text = "Battlegroups";
			// 
			// BGForm
			// 
			this.ClientSize = new System.Drawing.Size(944, 621);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.label4,
																		  this.bgListBox,
																		  this.label3,
																		  this.label2,
																		  this.groupBox1,
																		  this.groupBox2,
																		  this.groupBox3,
																		  this.removeButton,
																		  this.treeView,
																		  this.addButton,
																		  this.dataGrid});
			this.Name = "BGForm";
			this.Text = "Battlegroup Edit";
			this.groupBox1.ResumeLayout(false);
			this.groupBox2.ResumeLayout(false);
			this.groupBox3.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.dataGrid)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Holds the most recently constructed instance and is read only through MainInstance.
		/// </summary>
		private static BGForm mainInstance = null;
		/// <summary>
		/// Slots run from 1 to 45. AddTeam and DeleteTeam search with i &lt; MaxTeamClass, so slot
		/// 45 only ever receives a terminator or data shifted down.
		/// </summary>
		private const int MaxTeamClass = 45; // arbitrary internal maximum
		private ComboBox[] teamComboBoxes;		
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.ComboBox comboBox5;
		private System.Windows.Forms.ComboBox comboBox4;
		private System.Windows.Forms.ComboBox comboBox3;
		private System.Windows.Forms.ComboBox comboBox2;
		private System.Windows.Forms.ComboBox comboBox1;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.ComboBox comboBox10;
		private System.Windows.Forms.ComboBox comboBox9;
		private System.Windows.Forms.ComboBox comboBox8;
		private System.Windows.Forms.ComboBox comboBox7;
		private System.Windows.Forms.ComboBox comboBox6;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.ComboBox comboBox15;
		private System.Windows.Forms.ComboBox comboBox14;
		private System.Windows.Forms.ComboBox comboBox13;
		private System.Windows.Forms.ComboBox comboBox12;
		private System.Windows.Forms.ComboBox comboBox11;
		private System.Windows.Forms.TreeView treeView;
		private DataGrid dataGrid = null;
		/// <summary>
		/// Null means UpdateFPTable must build a new table and view on its next call; it also makes
		/// Empty true.
		/// </summary>
		private DataTable dgTable = null;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;

		private DataView dgView = null;
		private System.Windows.Forms.ListBox bgListBox;
		private System.Windows.Forms.Label label4;
		private TeamSide side;
		/// <summary>
		/// Index k gives the BGroups row for list item k.
		/// </summary>
		private int[] bgs;
		/// <summary>
		/// True while UpdateFPControls refills the grid, so that quantity change notices are
		/// ignored.
		/// </summary>
		private bool updatingFPControls = false;
		private int firstFPIndex;
		/// <summary>
		/// The FPools row that the grid edits and that AddTeam and DeleteTeam rewrite.
		/// </summary>
		private int currentFPIndex;
		private System.Windows.Forms.Button addButton;
		private System.Windows.Forms.Button removeButton;
		private static BGForm MainInstance { get { return mainInstance; } }
	}
}
