using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BGEdit.Tests
{
	// Runs BGEdit as a user does: MainForm.Main, its menus, and dialogs answered from timers
	public static class App
	{
		public static readonly string OptionsFile = Path.Combine(Application.StartupPath, "BGEdit.xml");
		public static List<string> Messages = new List<string>();
		static Exception error;

		static App()
		{
			// Exceptions on the UI thread end the run through Fail instead of showing the WinForms
			// error dialog.
			Application.ThreadException += (sender, e) => Fail(e.Exception);
		}

		static void Fail(Exception exception)
		{
			// Only the first error is kept, so failures raised while forms close don't hide the
			// cause.
			if (error == null)
				error = exception;
			CloseAll();
		}

		static void CloseAll()
		{
			// Counts down because closing a form removes it from OpenForms.
			for (int i = Application.OpenForms.Count - 1; i >= 0; i--)
				Application.OpenForms[i].Close();
		}

		// Starts the program with the given BGEdit.xml, or none, runs the job once its window shows,
		// then closes it with File -> Exit
		public static void Run(Action<MainForm> job, string options = null)
		{
			error = null;
			Messages.Clear();
			// MainForm keeps its state in statics, which outlive a run in the same process. They
			// are reset here, and tests don't run in parallel.
			MainForm.Date = 0;
			MainForm.Difficulty = 2;
			MainForm.DefaultFileType = FileType.Adb;
			MainForm.SourceDir = null;
			// Deleted so that a BGEdit.xml saved by an earlier run is not read.
			File.Delete(OptionsFile);
			if (options != null)
				File.WriteAllText(OptionsFile, options);
			Timer watchdog = new Timer();
			watchdog.Interval = 30000;
			watchdog.Tick += delegate
			{
				// closes the topmost form only: a main form closed inside a dialog's loop would never end the run
				if (error == null)
					error = new TimeoutException("a dialog was left open");
				Application.OpenForms[Application.OpenForms.Count - 1].Close();
			};
			watchdog.Start();
			When(form => form is MainForm, form =>
			{
				try
				{
					job((MainForm)form);
					Click(form, 0, 3);
				}
				catch (Exception exception)
				{
					Fail(exception);
				}
			});
			// Blocks until the message loop ends. The timers tick on this thread.
			MainForm.Main();
			watchdog.Stop();
			CloseAll();
			if (error != null)
				throw new Exception("The job failed", error);
		}

		// A BGEdit.xml as the program saves it
		public static string Options(string fileType, int date, int difficulty)
		{
			return "<appSettings><add key=\"filetype\" value=\"" + fileType + "\" /><add key=\"date\" value=\"" + date +
				"\" /><add key=\"difficulty\" value=\"" + difficulty + "\" /></appSettings>";
		}

		// Acts on the first shown form that matches, as a user answering a dialog
		public static void When(Func<Form, bool> match, Action<Form> act)
		{
			Timer timer = new Timer();
			timer.Interval = 50;
			timer.Tick += delegate
			{
				foreach (Form form in Application.OpenForms)
				{
					if (form.Visible && match(form))
					{
						// Stopped before act because act may open a modal dialog whose loop would
						// fire this timer again.
						timer.Stop();
						act(form);
						return;
					}
				}
			};
			timer.Start();
		}

		// Closes the next message box, keeping its text in Messages
		public static void CloseMessage()
		{
			// Depends on the private type and field names of the WinForms message box in use.
			When(form => form.GetType().Name == "MessageBoxForm", form =>
			{
				Messages.Add((string)Field(form, "msgbox_text"));
				form.Close();
			});
		}

		// Presses a menu item of the main menu: menu, then item, by position
		public static void Click(Form form, int menu, int item)
		{
			form.Menu.MenuItems[menu].MenuItems[item].PerformClick();
		}

		// Answers the dialog of the given designer Name once it shows
		public static void Answer(string name, Action<Form> act)
		{
			When(form => form.Name == name, act);
		}

		// Answers the File -> Open dialog with the given file
		public static void Open(MainForm form, string fileName)
		{
			When(dialog => dialog.GetType().Name == "DialogForm", dialog =>
			{
				// The exact type test skips ComboBox subclasses. The file name goes into the
				// editable box.
				Find<ComboBox>(dialog).First(box => box.GetType() == typeof(ComboBox) && box.DropDownStyle == ComboBoxStyle.DropDown).Text = fileName;
				Press(dialog, "Open");
			});
			Click(form, 0, 0);
		}

		// Presses the button of the given designer Name or text
		public static void Press(Control parent, string name)
		{
			// Ampersands are removed so mnemonic text such as "&Open" matches "Open".
			Find<Button>(parent).First(button => button.Name == name || button.Text.Replace("&", "") == name).PerformClick();
		}

		// Picks an item of a combo box, as a user does
		public static void Choose(ComboBox comboBox, int index)
		{
			comboBox.SelectedIndex = index;
			// Setting SelectedIndex does not raise SelectionChangeCommitted, which a user's pick
			// does, so the handler is invoked here.
			typeof(ComboBox).GetMethod("OnSelectionChangeCommitted", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(comboBox, new object[] { EventArgs.Empty });
		}

		// The force pool that a tab shows: "Name Quantity" a row
		public static List<string> Pool(BGForm tab)
		{
			List<string> pool = new List<string>();
			foreach (DataRowView row in (DataView)Find<DataGrid>(tab, "dataGrid").DataSource)
				pool.Add(row["Name"] + " " + row["Quantity"]);
			return pool;
		}

		public static List<T> Find<T>(Control parent) where T : Control
		{
			List<T> found = new List<T>();
			foreach (Control control in parent.Controls)
			{
				if (control is T)
					found.Add((T)control);
				found.AddRange(Find<T>(control));
			}
			return found;
		}

		public static T Find<T>(Control parent, string name) where T : Control
		{
			// Throws IndexOutOfRangeException when no control of that name exists.
			return (T)parent.Controls.Find(name, true)[0];
		}

		public static object Field(object target, string name)
		{
			return target.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(target);
		}
	}
}
