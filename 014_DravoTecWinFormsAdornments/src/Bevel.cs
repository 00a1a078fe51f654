/*
 * Public simple border styles plus internal flag sets for drawing border edges; composite members
 * are OR-ed from single bits.
 */
using System;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing;
using DravoTec.WinForms.Internal;

namespace DravoTec.WinForms.Adornments
{
    public enum SimpleBorderType
	{ 
		None = 0,
		Color = 1,
		Dark = 2,
		Light = 3,
		SunkenOuter = 4,
		SunkenInner = 5,
		RaisedOuter = 6,
		RaisedInner = 7,
		Raised = 8,
		Etched = 9,
		Bump = 10,
		Sunken = 11
	}
}

namespace DravoTec.WinForms.Internal
{
	[Flags]
	public enum BorderCoreFlag
	{
		Top = 0x01,
		Left = 0x02,
		Right = 0x04,
		Bottom = 0x08,
		/// <summary>
		/// 0x0F, all four side bits.
		/// </summary>
		Rect = Top | Left | Right | Bottom,
		Mono = 0x10,
		Middle = 0x20,
		Adjust = 0x80,
		Swap = 0x0100
	}

	[Flags]
	public enum BorderCoreType
	{
		Inner = 0x01, 
		Outer = 0x02, 
		Flat = 0x04,
		SunkenInner = 0x11,
		RaisedInner = 0x21,
		SunkenOuter = 0x42,
		RaisedOuter = 0x82,
		/// <summary>
		/// Equals 0x63, so it carries both the Inner and Outer bits.
		/// </summary>
		Etched = SunkenOuter | RaisedInner,
		DarkOuter = 0x106,
		LightOuter = 0x206
	}
}
