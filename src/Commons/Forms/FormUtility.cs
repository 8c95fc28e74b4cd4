/*
 * Subscribes one callback to the change event of each supported input control in a control tree.
 * Any edit anywhere in a form then raises the same action.
 */
using System;
using System.Linq;
using System.Windows.Forms;

namespace EldeTor.Commons.Forms
{
	public static class FormUtility
	{
		public static void AddDataChangedEvent(Control control, Action action)
		{
			// A Tag string containing "NoSkipDataChangedEvent" excludes this control and, because
			// of the early return, all of its children.
			if (control.Tag != null && control.Tag is string && (control.Tag as string).Contains("NoSkipDataChangedEvent"))
			{
				return;
			}
			if (control is TextBox)
			{
				((TextBox) control).TextChanged += (object sender, EventArgs e) =>
				{
					action.Invoke();
				};
			}
			else if (control is CheckBox)
			{
				((CheckBox) control).CheckedChanged += (object sender, EventArgs e) =>
				{
					action.Invoke();
				};
			}
			else if (control is RadioButton)
			{
				((RadioButton) control).CheckedChanged += (object sender, EventArgs e) =>
				{
					action.Invoke();
				};
			}
			else if (control is DataGridView)
			{
				((DataGridView) control).CellValueChanged += (object sender, DataGridViewCellEventArgs e) =>
				{
					action.Invoke();
				};
				// Returns without visiting the grid's child controls, so only cell value changes
				// fire the action.
				return;
			}
			else if (control is ComboBox)
			{
				((ComboBox) control).TextChanged += (object sender, EventArgs e) =>
				{
					action.Invoke();
				};
			}
			else if (control is DateTimePicker)
			{
				var dateTimePicker = (DateTimePicker) control;
				dateTimePicker.TextChanged += (object sender, EventArgs e) =>
				{
					action.Invoke();
				};
			}
			// Recursion reaches controls nested in containers. Each call adds new handlers, so
			// calling it twice on the same tree fires the action twice per change.
			foreach (Control child in control.Controls)
			{
				AddDataChangedEvent(child, action);
			}
		}
	}

}
