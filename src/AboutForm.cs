namespace BGEdit
{
	public class AboutForm : MessageForm
	{
		public AboutForm()
		{
			this.Text = "About";
			// Title and version go on separate lines of the message label.
			this.Label = Constants.Title + "\n" + Constants.Version;
		}
	}
}
