/*
 * Public image border styles numbered 0 to 24.
 */
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Drawing.Imaging;
using System.Resources;
using DravoTec.WinForms.Internal;

namespace DravoTec.WinForms.Adornments
{
	public enum ImageBorderType
	{
		/// <summary>
		/// AdornmentHelpers.GetResourceName takes its namespace from this member, so moving the
		/// enum renames every resource it builds.
		/// </summary>
		Embed = 0,
		Emboss = 1,
		Arch = 2,
		ArchThick = 3,
		ArchStroke = 4,
		ArchStrokeThick = 5,
		Solid = 6,
		SolidRivet = 7,
		SolidLines = 8,
		SolidLinesRivet = 9,
		Open = 10,
		OpenRivet = 11,
		OpenLines = 12,
		OpenLinesRivet = 13,
		Colonial = 14,
		Slide = 15,
		Rounded = 16,
		RoundedCaption = 17,
		RoundedShadow = 18,
		RoundedCaptionShadow = 19,
		Aqua = 20,
		Butterfly = 21,
		Gel = 22,
		Museum = 23,
		Pulsar = 24
	}
}
