/*
 * Base form that tracks dependent forms: each MyForm may have a source form and a list of forms
 * opened from it, and adding or removing a dependent also updates every ancestor along the
 * SourceForm chain. When a form closes, it detaches from its source and closes all of its
 * dependents, and each of those repeats this in its own Closing handler.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace Utility
{
	public class MyForm : System.Windows.Forms.Form
	{
		private ArrayList dependentForms;
		private MyForm sourceForm;
		private bool transactionForm;

		public ArrayList DependentForms
		{
			// Returns a copy, so callers can close forms while iterating without the live list
			// changing under them.
			get { return (ArrayList)dependentForms.Clone(); }
		}

		public MyForm() : base()
		{
			transactionForm = false;
			sourceForm = null;
			dependentForms = new ArrayList();
			this.Closing += new CancelEventHandler(this.HandleClosingEvent);
			this.FormBorderStyle = FormBorderStyle.FixedSingle;
		}

		public MyForm SourceForm
		{
			get { return sourceForm; }
			set { sourceForm = value; }
		}

		public bool TransactionForm
		{
			get { return transactionForm; }
			set { transactionForm = value; }
		}

		public void AddDependentForm(MyForm form, bool transactionForm)
		{
			form.TransactionForm = transactionForm;
			dependentForms.Add(form);
			if (sourceForm != null)
			{
				sourceForm.AddDependentForm(form, transactionForm);
			}
		}

		public bool HasDependentForm(Form form)
		{
			return dependentForms.Contains(form);
		}

		public bool HasAnyDependentForm()
		{
			return dependentForms.Count > 0;
		}

		public bool HasAnyDependentTransactionForm()
		{
			foreach (MyForm form in dependentForms)
			{
				if (form.TransactionForm)
				{
					return true;
				}
			}

			return false;
		}

		public void RemoveDependentForm(Form form)
		{
			int index;

			if ((index = dependentForms.IndexOf(form)) != -1)
			{
				dependentForms.RemoveAt(index);
			}

			if (sourceForm != null)
			{
				sourceForm.RemoveDependentForm(form);
			}
		}

		protected virtual bool ValidateUserInput()
		{
			return true;
		}

		private void HandleClosingEvent(object sender, CancelEventArgs e)
		{
			if (sourceForm != null)
			{
				sourceForm.RemoveDependentForm(this);
			}

			// Iterates the copy because a dependent whose SourceForm is this form removes itself
			// from this list while it closes.
			foreach (MyForm form in this.DependentForms)
			{
				form.Close();
			}
		}
	}
}
