using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Samples.Tests
{
	/// <summary>Sends mouse gestures to a control as the user's mouse would.</summary>
	static class Ui
	{
		static void Raise(Control control, string method, MouseEventArgs e)
		{
			typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { e });
		}

		public static void Drag(Control control, int x1, int y1, int x2, int y2)
		{
			Raise(control, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, x1, y1, 0));
			Raise(control, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, (x1 + x2) / 2, (y1 + y2) / 2, 0));
			Raise(control, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, x2, y2, 0));
			Raise(control, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, x2, y2, 0));
		}

		public static void Click(Control control, int x, int y)
		{
			Drag(control, x, y, x, y);
		}

		public static void Wheel(Control control, int delta)
		{
			Raise(control, "OnMouseWheel", new MouseEventArgs(MouseButtons.None, 0, 10, 10, delta));
		}

		public static void RightClick(Control control, int x, int y)
		{
			Raise(control, "OnMouseDown", new MouseEventArgs(MouseButtons.Right, 1, x, y, 0));
			Raise(control, "OnMouseUp", new MouseEventArgs(MouseButtons.Right, 1, x, y, 0));
		}

		public static void DoubleClick(Control control, int x, int y)
		{
			Cursor.Position = control.PointToScreen(new System.Drawing.Point(x, y));
			typeof(Control).GetMethod("OnDoubleClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { EventArgs.Empty });
		}

		/// <summary>Runs a private event handler of the form, as its menu item or button would.</summary>
		public static void Handler(object form, string name)
		{
			form.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { null, EventArgs.Empty });
		}

		public static T Field<T>(object owner, string name)
		{
			return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
		}

		static Timer answering;

		/// <summary>Stops answering the dialogs that were not opened.</summary>
		public static void StopAnswering()
		{
			answering?.Dispose();
			answering = null;
		}

		/// <summary>Answers the modal windows that open next, one answer each, as the user would, however late they open.</summary>
		public static void Answer(params Action<Form>[] answers)
		{
			StopAnswering();
			var queue = new Queue<Action<Form>>(answers);
			var handled = new HashSet<Form>();
			var timer = answering = new Timer { Interval = 50 };
			timer.Tick += (s, e) =>
			{
				Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal && f.Visible && !handled.Contains(f));
				if (dialog == null)
					return;
				handled.Add(dialog);
				queue.Dequeue()(dialog);
				if (queue.Count == 0)
					timer.Dispose();
			};
			timer.Start();
		}

		static IEnumerable<Control> All(Control parent)
		{
			foreach (Control c in parent.Controls)
			{
				yield return c;
				foreach (Control d in All(c))
					yield return d;
			}
		}

		/// <summary>Closes the context menu soon after it pops up, as Escape would.</summary>
		public static void CloseWhenShown(ContextMenu menu, Control owner)
		{
			// Mono's menu loop runs no timers, but it does run what another thread posts.
			menu.Popup += (s, e) => new System.Threading.Thread(() =>
			{
				System.Threading.Thread.Sleep(100);
				owner.BeginInvoke((Action)(() =>
					typeof(ContextMenu).GetMethod("Hide", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(menu, null)));
			}) { IsBackground = true }.Start();
		}

		/// <summary>Keeps a message box's text, then closes it with OK.</summary>
		public static Action<Form> Read(Action<string> message)
		{
			return f =>
			{
				message(Field<string>(f, "msgbox_text"));
				Press("OK")(f);
			};
		}

		/// <summary>Clicks the dialog's button with that text.</summary>
		public static Action<Form> Press(string text)
		{
			return f => All(f).OfType<Button>().First(b => b.Text.Replace("&", "") == text).PerformClick();
		}

		/// <summary>Types into the dialog's first text box, then clicks the button.</summary>
		public static Action<Form> Type(string text, string button)
		{
			return f =>
			{
				All(f).First(c => c is TextBox || (c as ComboBox)?.DropDownStyle == ComboBoxStyle.DropDown).Text = text;
				Press(button)(f);
			};
		}
	}
}
