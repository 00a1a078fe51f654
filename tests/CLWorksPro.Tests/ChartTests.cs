/*
 * Tests a chart library in two ways: its licence check, and the parts of it that run without a
 * licensed chart. The licence tests build keys in the layout the licence class reads, create that
 * internal class by reflection and read its flags through non-public methods. No key here
 * verifies, so each outcome is a refusal or a pending state. The parts tests use the library's
 * provider, collections, attributes, background, persistence and painting directly. They create
 * internal painter and persistence types by reflection and check drawn results pixel by pixel on
 * small bitmaps.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Reflection;
using DravoTec.WinForms;
using DravoTec.WinForms.Adornments;
using DravoTec.WinForms.Galleries;
using DravoTec.WinForms.Internal;
using Xunit;

namespace CLWorksPro.Tests
{
	/// <summary>
	/// The chart library's licence check (005 Chart, ChartLicense, LicenseHelper, the keyed
	/// provider). No valid key exists here, so every path ends in a refusal.
	/// </summary>
	public class ChartTests
	{
		/// <summary>
		/// Passing true makes GetType throw if the type cannot be found, so the class fails at
		/// initialisation instead of carrying a null type.
		/// </summary>
		static readonly Type LicenseType = typeof(Chart).Assembly.GetType("DravoTec.WinForms.Internal.ChartLicense", true);

		// A key the way ChartLicense reads it: the Base64 record, "\r\n", the Base64 signature.
		static string MakeKey(LicenseFeatures recordFlags, int serial, int days, bool withSignature)
		{
			// The record is four 32-bit integers, written little-endian by BinaryWriter: a leading
			// zero, the flags, the serial and the day count. That makes 16 bytes, which Base64
			// turns into 24 characters.
			MemoryStream stream = new MemoryStream();
			BinaryWriter writer = new BinaryWriter(stream);
			writer.Write(0);
			writer.Write((int)recordFlags);
			writer.Write(serial);
			writer.Write(days);
			writer.Flush();
			string key = Convert.ToBase64String(stream.ToArray());
			// The signature part is a 128-byte block, 172 characters of Base64, placed after the
			// CR LF separator.
			if (withSignature)
				key += "\r\n" + Convert.ToBase64String(new byte[128]);
			return key;
		}

		static object Decode(string key)
		{
			// Calls the public constructor that takes the licensed type, the key text, a bool and
			// the starting features, passing false and None for the last two.
			return Activator.CreateInstance(LicenseType, BindingFlags.Public | BindingFlags.Instance, null,
				new object[] { typeof(Chart), key, false, LicenseFeatures.None }, null);
		}

		static LicenseFeatures Call(object license, string method)
		{
			// Invokes a non-public parameterless instance method by name and casts its result to
			// the feature flags.
			return (LicenseFeatures)LicenseType.GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(license, null);
		}

		[Fact]
		public void NewChart_WithoutLicenceKey_ThrowsLicenseException()
		{
			LicenseException ex = Assert.Throws<LicenseException>(() => new Chart());
			Assert.Equal(typeof(Chart), ex.LicensedType);
			Assert.Contains("Run Time license", ex.Message);
		}

		[Fact]
		public void ChartLicense_SignedRecordThatFailsVerification_TakesNoFieldAndStaysPending()
		{
			LicenseFeatures recordFlags = LicenseFeatures.Registered | LicenseFeatures.Serial | LicenseFeatures.Days;
			// A record with three flags, serial 123 and 90 days, followed by a signature block the
			// test expects verification to reject.
			object license = Decode(MakeKey(recordFlags, 123, 90, true));

			// The record's flags, serial and days are not taken; the licence stays undecoded.
			LicenseFeatures got = Call(license, "GetFlags");
			// Only Initialized is set, so none of the record's three flags was taken over.
			Assert.Equal(LicenseFeatures.Initialized, got);
			Assert.Equal(LicenseFeatures.Initialized | LicenseFeatures.Pending, Call(license, "GetRuntimeFlags"));
			Assert.Null(((ILicense)license).Message);
		}

		[Fact]
		public void ChartLicense_RecordWithoutSignature_IsRefusedAsNotVerifiable()
		{
			object license = Decode(MakeKey(LicenseFeatures.Registered, 1, 30, false));

			// This refusal appears only in the runtime flags, which hold just
			// CryptographyDoesNotVerify, while GetFlags still reports plain Initialized.
			Assert.Equal(LicenseFeatures.CryptographyDoesNotVerify, Call(license, "GetRuntimeFlags"));
			Assert.Equal(LicenseFeatures.Initialized, Call(license, "GetFlags"));
		}
	}

	/// <summary>
	/// Parts of the chart library that work without a Chart (which needs a licence key here): the
	/// data provider, the command, extension and attribute collections and the image background.
	/// </summary>
	public class ChartPartsTests
	{
		[Fact]
		public void TextProvider_HeaderLineOnly_GivesNamedColumnsAndNoRows()
		{
			// A reader with only a header line: its comma-separated names become the columns.
			IDataProvider provider = new DravoTec.WinForms.DataProviders.TextProvider(new StringReader("Name,Price\n"));

			PropertyDescriptorCollection columns = provider.GetItemProperties();

			Assert.Equal(2, columns.Count);
			Assert.Equal("Name", columns[0].Name);
			Assert.Equal("Price", columns[1].Name);
			// With no data line, the first MoveNext already returns false.
			Assert.False(provider.MoveNext());
		}

		[Fact]
		public void CommandCollection_CopyTo_ArrayOfCount_CopiesTheCommands()
		{
			CommandCollection commands = new CommandCollection();
			Command command = new Command(1);
			commands.Add(command);

			Command[] items = new Command[commands.Count];
			// Both the typed CopyTo and the ICollection one are checked, each into an array sized
			// by Count. Assert.Same requires the very instance that was added.
			commands.CopyTo(items, 0);

			Assert.Same(command, items[0]);

			object[] objects = new object[commands.Count];
			((System.Collections.ICollection)commands).CopyTo(objects, 0);

			Assert.Same(command, objects[0]);
		}

		// A user gallery that also takes part in gallery activation.
		sealed class ExtendedGallery : IGalleryType, IGalleryTypeEx
		{
			/// <summary>
			/// Reports an axis gallery with one series. Paint stops after the first point (next
			/// series 0, next point 1), and activation is always allowed and does nothing.
			/// </summary>
			public GalleryProp GetProperties(int gallery) { return GalleryProp.Axis; }
			public int GetNumSeries(int gallery) { return 1; }
			public object GetAttr(int gallery, GalleryAttribute attr, object arg, PaintMarkBase painter) { return null; }
			public void Paint(int gallery, PaintMarkBase painter, out int nextSeries, out int nextPoint) { nextSeries = 0; nextPoint = 1; }
			public void Reset() { }
			public bool CanActivate(int gallery, int series) { return true; }
			public void Activate(int gallery, bool activate, int series, Chart chart) { }
		}

		[Fact]
		public void ExtensionCollection_RemoveGalleryWithoutChart_RemovesIt()
		{
			// No chart is attached to this collection. A built-in gallery and one that also
			// implements the activation interface must both be removable, leaving Count at 0.
			ExtensionCollection extensions = new ExtensionCollection();
			Pareto pareto = new Pareto();
			ExtendedGallery extended = new ExtendedGallery();
			extensions.Add(pareto);
			extensions.Add(extended);

			extensions.Remove(pareto);
			extensions.Remove(extended);

			Assert.Equal(0, extensions.Count);
		}

		[Fact]
		public void AttributesBase_SetPatternWithHatchStyle_StoresIt()
		{
			AttributesBase attributes = new AttributesBase();

			attributes.SetAttribute(AttributeCode.Pattern, HatchStyle.Cross);

			Assert.Equal(HatchStyle.Cross, (HatchStyle)attributes.GetAttribute(AttributeCode.Pattern));
		}

		[Fact]
		public void PointAttributesCollection_CopyTo_CopiesTheStoredAttributes()
		{
			PointAttributesCollection points = new PointAttributesCollection();
			// Reading the indexer at series 0, point 1 stores an attribute object, so the
			// collection holds exactly the one item that CopyTo copies.
			PointAttributes stored = points[0, 1];
			PointAttributes[] items = new PointAttributes[1];

			points.CopyTo(items, 0);

			Assert.Same(stored, items[0]);
		}

		[Fact]
		public void ImageBackground_DrawWithoutHost_FillsTheBackColor()
		{
			ImageBackground background = new ImageBackground();
			background.BackColor = Color.Blue;
			using (Bitmap bitmap = new Bitmap(10, 10))
			using (Graphics graphics = Graphics.FromImage(bitmap))
			{
				// Draw is given red while BackColor is blue. The centre pixel shows that, without
				// a host, the background fills with its own BackColor.
				background.Draw(graphics, new Rectangle(0, 0, 10, 10), Color.Red);

				Assert.Equal(Color.Blue.ToArgb(), bitmap.GetPixel(5, 5).ToArgb());
			}
		}

		static readonly Assembly ChartAssembly = typeof(Chart).Assembly;

		// The painter the chart's parts paint with, here over a bitmap and without a chart.
		static PaintMarkBase NewPainter(Graphics graphics)
		{
			// Creates the internal painter type by name over a GraphicsEx wrapper, so paint
			// methods can be called without a chart.
			return (PaintMarkBase)Activator.CreateInstance(ChartAssembly.GetType("DravoTec.WinForms.MarkPainter", true), new GraphicsEx(graphics));
		}

		static bool AnyPixel(Bitmap bitmap, Rectangle area, Func<Color, bool> match)
		{
			// Scans column by column and returns at the first matching pixel; an empty area gives
			// false.
			for (int x = area.Left; x < area.Right; x++)
				for (int y = area.Top; y < area.Bottom; y++)
					if (match(bitmap.GetPixel(x, y)))
						return true;
			return false;
		}

		[Fact]
		public void BinaryPersist_SavedTitleLoads_AndOtherAssemblysTypesAreNotBuilt()
		{
			MemoryStream stream = new MemoryStream();
			Title saved = new Title();
			saved.Text = "Sales";
			IPersistBase writer = (IPersistBase)Activator.CreateInstance(ChartAssembly.GetType("DravoTec.WinForms.BinaryPersistWriter", true), stream);
			// Writer and reader must use the same file contents and root name "CHART" for the
			// title to be read back.
			writer.FileContents = (int)FileContents.TitlesText;
			writer.Start(saved, "CHART", PersFlags.None);
			writer.Serialize("Title", saved, null, ObjFlags.None);
			((IDisposable)writer).Dispose();

			// The writer is disposed first, ending its write, and the stream is rewound so the
			// reader starts at byte 0.
			stream.Position = 0;
			IPersistBase reader = (IPersistBase)Activator.CreateInstance(ChartAssembly.GetType("DravoTec.WinForms.BinaryPersistReader", true), stream);
			reader.FileContents = (int)FileContents.TitlesText;
			reader.Start(new Title(), "CHART", PersFlags.None);
			// Passing null as the object makes the reader build the title from the stream.
			Title loaded = (Title)reader.Serialize("Title", null, null, ObjFlags.None);

			Assert.Equal("Sales", loaded.Text);
			// A file may name a type of another assembly (mscorlib's is mapped); it is not built.
			MethodInfo create = ChartAssembly.GetType("DravoTec.WinForms.SerializationHelpers", true).GetMethod("CreateSerializedObject");
			// Asked for StringBuilder, a type from outside the chart assembly,
			// CreateSerializedObject returns null instead of an instance.
			Assert.Null(create.Invoke(null, new object[] { typeof(System.Text.StringBuilder), null, ChartAssembly }));
		}

		[Fact]
		public void Link_PropertiesOnlyLoad_KeepsReloadAndPostBack()
		{
			// A GUID makes the registry key under the current user unique, so runs do not share
			// stored values. The key is deleted before the assertions.
			string key = "CLWorksProTests-Link-" + Guid.NewGuid().ToString("N");
			Link saved = new Link();
			saved.Reload = true;
			saved.PostBack = true;
			using (RegistryPersist writer = new RegistryPersist(Microsoft.Win32.Registry.CurrentUser, key))
			{
				// IOPropertiesOnly limits the writer to properties, and the reader uses it with
				// ReadOnly added. Reload and PostBack coming back true shows that this mode
				// carries them.
				writer.Start(saved, null, PersFlags.IOPropertiesOnly);
				((IPersistable)saved).Serialize(true, writer);
			}
			Link loaded = new Link();
			using (RegistryPersist reader = new RegistryPersist(Microsoft.Win32.Registry.CurrentUser, key))
			{
				reader.Start(loaded, null, PersFlags.IOPropertiesOnly | PersFlags.ReadOnly);
				((IPersistable)loaded).Serialize(false, reader);
			}
			Microsoft.Win32.Registry.CurrentUser.DeleteSubKeyTree(key);

			Assert.True(loaded.Reload);
			Assert.True(loaded.PostBack);
		}

		[Fact]
		public void Title_PaintRichText_DrawsTheMarkup()
		{
			Title title = new Title();
			title.Text = "<font color=\"#FF0000\">WWWW</font>";
			title.TextColor = Color.Black;
			title.BackColor = Color.White;
			title.RichText = true;
			using (Bitmap bitmap = new Bitmap(200, 40))
			using (Graphics graphics = Graphics.FromImage(bitmap))
			{
				object[] args = { NewPainter(graphics), null, new Rectangle(0, 0, 200, 40), false, HighlightState.Normal };
				typeof(Title).GetMethod("Paint", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(title, args);

				// Black text on white cannot give a strongly red pixel (R above 200, G and B below
				// 80). Finding one shows that the font tag's colour was drawn.
				Assert.True(AnyPixel(bitmap, new Rectangle(0, 0, 200, 40), c => c.R > 200 && c.G < 80 && c.B < 80));
			}
		}

		[Fact]
		public void Radar_PaintWithCircularOff_DrawsThePolygonRim()
		{
			Radar radar = new Radar();
			using (Bitmap bitmap = new Bitmap(100, 100))
			using (Graphics graphics = Graphics.FromImage(bitmap))
			{
				graphics.Clear(Color.White);
				PaintMarkBase painter = NewPainter(graphics);
				painter.m_axisX = new AxisX();
				painter.m_axisY = new AxisY();
				// The inside colour matches the white bitmap, so only lines drawn in another
				// colour make a checked pixel non-white.
				painter.InsideColor = Color.White;
				painter.m_axisX.Visible = false;
				painter.m_axisX.Line.Color = Color.Black;
				// Centre (50, 50), radii 40, the rectangle from (10, 10) to (90, 90) and an angle
				// of 90.
				object[] args = { painter, 50, 50, 40, 40, new Rectangle(10, 10, 80, 80), 90.0 };
				typeof(Radar).GetMethod("PreparePolygons", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(radar, args);

				// The rim of the four-step polygon crosses the middle of each side of its square.
				Assert.True(AnyPixel(bitmap, new Rectangle(68, 28, 5, 5), c => c.ToArgb() != Color.White.ToArgb()));
				// Each checked area is centred about 28 pixels from (50, 50), for example (70,
				// 30). That is well inside a radius-40 circle, so a circular rim would miss both
				// areas, and a straight-sided polygon must be drawn.
				Assert.True(AnyPixel(bitmap, new Rectangle(28, 68, 5, 5), c => c.ToArgb() != Color.White.ToArgb()));
			}
		}
	}
}
