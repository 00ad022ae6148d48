using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace BGEdit
{
	/// <summary>
	/// Summary description for ProgressForm.
	/// </summary>
	public class ProgressForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ProgressBar progressBar;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public ProgressForm()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Callers get the bar itself and set its range and Value directly; this form adds no
		/// checks of its own.
		/// </summary>
		public ProgressBar ProgressBar
		{
			get
			{
				return progressBar;
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Components are released only on explicit disposal, while base.Dispose runs in both
			// cases.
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
			this.progressBar = new System.Windows.Forms.ProgressBar();
			this.SuspendLayout();
			// 
			// progressBar
			// 
			this.progressBar.Location = new System.Drawing.Point(27, 25);
			this.progressBar.Name = "progressBar";
			this.progressBar.Size = new System.Drawing.Size(458, 23);
			this.progressBar.TabIndex = 0;
			// 
			// ProgressForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(514, 67);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.progressBar});
			this.Name = "ProgressForm";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
