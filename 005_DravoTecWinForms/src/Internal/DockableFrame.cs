/*
 * A frame that hosts dockable bars inside a client control. Each bar's control is added to and
 * removed from the client's control collection alongside the base class's bar records, and the
 * layout is recalculated after an add.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
namespace DravoTec.WinForms.Internal
{
public sealed class DockableFrame : DockableFrameCore
{
	private Control containerControl;
	private Control.ControlCollection childControls;
	/// <summary>
	/// The client must be a Control, or this cast throws.
	/// </summary>
	internal DockableFrame(IFrameClient client) : base(client)
	{
		containerControl = (Control)client;
		childControls = containerControl.Controls;
	}
	public override void Add(IDockableBar bar, bool designMode)
	{
		Control control = (Control)bar.Control;
		if(designMode)
			control.Enabled = false;
		childControls.Add(control);
		base.Add(bar, designMode);
		// Passes the container's current visibility to the new bar, so the bar's state matches its
		// host from the start.
		bar.BarEvent(BarEvent.ParentVisible, containerControl.Visible);
	}
	public override void PostAdd(IDockableBar bar)
	{
		((IAmbientDisplay)Ambient).RecalcLayout();
	}
	public override void DeleteAll(bool disposing, object controlMain)
	{
		Control.ControlCollection controls = childControls;
		if(disposing)
		{
			// Disposes back to front, because disposing a child control removes it from its
			// parent's collection and would shift the indexes still to be visited.
			for(int i = controls.Count - 1; i >= 0; i--)
			{
				Control control = controls[i];
				control.Dispose();
			}
		}
		controls.Clear();
		foreach(object obj in Bars)
		{
			IDisposable disposable = obj as IDisposable;
			if(disposable != null)
				disposable.Dispose();
		}
		base.DeleteAll(disposing, controlMain);
	}
	public override void RemoveBar(IDockableBar barImpl)
	{
		childControls.Remove((Control)barImpl.Control);
		base.RemoveBar(barImpl);
	}
	internal Control.ControlCollection Controls
	{
		get{ return childControls; }
		set{ childControls = value; }
	}
	internal Control Container
	{
		get{ return containerControl; }
	}
	public override Rectangle OutsideRectangle
	{
		get{ return containerControl.DisplayRectangle; }
		// The bounds always follow the container's display area, and assignments are ignored.
		set{}
	}
}
}
