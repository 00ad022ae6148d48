using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Utility;

namespace BGEdit
{
	public class MessageForm : Form
	{
		private System.Windows.Forms.Label label;
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Text shown centred in the fixed 376x80 label; setting it replaces the whole message.
		/// </summary>
		public string Label
		{
			get { return label.Text; }
			set { label.Text = value; }
		}

		public MessageForm()
		{
			// init the controls
			InitializeComponent();

			// set the border style of the form
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Owned components are released only on an explicit Dispose, not from the finalizer.
			if( disposing )
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.label = new System.Windows.Forms.Label();
			this.SuspendLayout();
			this.label.Location = new System.Drawing.Point(16, 32);
			this.label.Name = "label";
			this.label.Size = new System.Drawing.Size(376, 80);
			this.label.TabIndex = 0;
			this.label.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(408, 125);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {this.label});
			this.Name = "MessageForm";
			this.Text = "Message";
			this.ResumeLayout(false);

		}
	}
}
