// The base-library declarations of namespace DravoTec.WinForms.Internal.Highlight that 005/014 are written against and
// that no file of the tree holds: interfaces, enums, delegates, EventArgs, structs and the
// classes the pieces call. Classes whose logic belongs to the base library are declared with
// the members their callers use.
using System;
using System.Text;
using System.Data;
using System.Reflection;
using Microsoft.Win32;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Resources;
using System.Windows.Forms;
using DravoTec.WinForms;
using DravoTec.WinForms.Internal;
using DravoTec.WinForms.Internal.Highlight;
using DravoTec.WinForms.Internal.UI;
using DravoTec.WinForms.Adornments;

namespace DravoTec.WinForms.Internal.Highlight
{
	public enum HighlightType
	{
		Attributes = 0,
		Axis = 1,
		AxisSection = 2,
		AxisSectionText = 3,
		AxisValue = 4,
		CustomGridLine = 5,
		Pane = 6,
		Point = 7,
		Series = 8,
		SeriesPoint = 9,
	}

	/// <summary>
	/// Each named mode except None is its own bit, so modes combine with | and are tested with
	/// &amp;. None (0) matches no bit test.
	/// </summary>
	[Flags]
	public enum HighlightModes
	{
		Dimmed = 0x1,
		GlobalChange = 0x2,
		Immediate = 0x4,
		None = 0,
		On = 0x8,
		Transition = 0x10,
		Off = 0x20,
	}

	/// <summary>
	/// The three answers are separate bits, with no zero member. A combined value such as No | Yes
	/// (0x5) can therefore be formed, and callers test it bit by bit rather than with ==.
	/// </summary>
	[Flags]
	public enum Highlightable
	{
		No = 0x1,
		Unknown = 0x2,
		Yes = 0x4,
	}

	/// <summary>
	/// GetState and CanHighlight take an element kind plus the element as an untyped object. The
	/// mouse callbacks instead receive an IHighlightSource. Resolver exposes the object that
	/// answers the same two queries.
	/// </summary>
	public interface IHighlightManager
	{
		HighlightModes Mode {get;}
		HighlightState GetState(HighlightType type, object objRef);
		Highlightable CanHighlight(HighlightType type, object objRef);
		IHighlightResolver Resolver {get;}
		IUIObject GetUIObject(HighlightEventArgs e);
		event HighlightEventHandler Highlighted;
		int Lock(int value);
		void ApplyHighlight(AttributesBase attrs);
		void ClearHighlight(object sender);
		void GenerateEvent(HighlightEvent evt, IUIObject uiObj);
		void HighlightItem(object sender, HighlightEventArgs e);
		void Ignore(IHighlightSource source);
		void OnMouseEnter(IHighlightSource source);
		void OnMouseHover(object sender, IHighlightSource source);
		void OnMouseLeave(IHighlightSource source);
		void OnMouseMove(int x, int y, IHighlightSource source);
		void ShowHighlightedObject(IHitTestElement test, MouseButtons button);
		bool Enabled { get; }
	}

	/// <summary>
	/// Lets an element decide for itself, given the chart, its data and the event arguments,
	/// whether a highlight covers it.
	/// </summary>
	public interface IHighlightObject
	{
		bool IsHighlight(Chart chart, object data, HighlightEventArgs e);
	}

	public interface IHighlightResolver
	{
		HighlightState GetState(HighlightType itemType, object item);
		Highlightable CanHighlight(HighlightType itemType, object item);
		HighlightingEventArgs GetHighlightingEventArgs();
		bool OnKey(bool direction, KeyEventArgs e);
		/// <summary>
		/// Every class already inherits public Equals and GetHashCode from object, so implementers
		/// meet these two members without writing them.
		/// </summary>
		bool Equals(object obj);
		int GetHashCode();
	}
}
