/*
 * Handler type for Diagram.Changed; Project uses it to mark itself modified.
 */
using System;

namespace MindFusion.Diagramming.WinForms.Samples.CS.SWDesigner
{
	public delegate void ChangedEvent(object sender, EventArgs e);
}
