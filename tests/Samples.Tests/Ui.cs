using System.Reflection;
using System.Windows.Forms;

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
	}
}
