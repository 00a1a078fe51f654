namespace DravoTec.WinForms
{
	using System;
	using System.ComponentModel;
	using System.Globalization;
	using DravoTec.WinForms.Internal;

	/// <summary>Represents link. This is used for web applications, typically associated with a point, series or element label, to create hyperlinks.</summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public sealed class Link : ILink, IPersistable
	{
		#region data members

		private string url;
		private enum LinkFlags
		{
			PostBackFlag			    = 0x1 ,
			ExpandMacrosFlag		    = 0x2 ,
			ReloadFlag				    = 0x4 ,
			PostBackDefaultFlag		    = 0x8 ,
			ForceCallbackFlag		    = 0x10,
		};

		private LinkFlags flags;
		private IUIObject owner;
		private string target;
		private string postBackUrl;
		private ILinkHost host;
		private string onMouseOver;
		private string onMouseDown;
		private string onMouseUp;
		private string onContextMenu;
		private string onMouseOut;
		private string onClick;

		#endregion data members

		#region constructors

		/// <summary>
		/// Create and initialize a new instance of the <see cref="Link"/> class with no text in its
		/// url field. 
		/// </summary>
		public Link()
		{
		}

		internal Link(IUIObject owner, ILinkHost linkHost, bool postBackExplicitlySet)
		{
			Init(owner, linkHost);
			// An explicit postback setting turns PostBack on and also marks it as the default,
			// which affects ShouldSerializePostBack.
			if (postBackExplicitlySet)
				flags |= LinkFlags.PostBackDefaultFlag | LinkFlags.PostBackFlag;
		}
		#endregion constructors
		#region public methods

		/// <summary>
		/// Initialize a new instance of the <see cref="Link"/> class with 
		/// specified owner and host.
		/// </summary>
		/// <param name="owner">The owner point.</param>
		/// <param name="host">The host Link</param>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public void Init(IUIObject owner, ILinkHost host) {
			Init(owner, host, false);

		}

		/// <summary>
		/// Initialize a new instance of the <see cref="Link"/> class with 
		/// specified owner and host.
		/// </summary>
		/// <param name="owner">The owner point.</param>
		/// <param name="host">The host Link</param>
		/// <param name="forceCallback">forces the postback callback to always be call for Link.</param>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public void Init(IUIObject owner, ILinkHost host, bool forceCallback) {
			this.owner = owner;
			this.host = host;

			if (forceCallback)
				flags |= LinkFlags.ForceCallbackFlag;

			// If url or postBackUrl is already set before Init, the new host is told it has urls.
			UpdateHasUrlsHost();
		}

		#endregion public methods
		#region ILink Members

		void IPersistable.Serialize(bool unused_initializing, IPersistBase reader) 
		{
			reader.Serialize("Url", ref url);
			reader.Serialize("Target", ref target);
			reader.Serialize("PostBackUrl", ref postBackUrl);
			reader.Serialize("OnMouseOver", ref onMouseOver);
			reader.Serialize("OnMouseOut", ref onMouseOut);
			reader.Serialize("OnClick", ref onClick);
			reader.Serialize("OnMouseDown", ref onMouseDown);
			reader.Serialize("OnMouseUp", ref onMouseUp);
			reader.Serialize("OnContextMenu", ref onContextMenu);

			// Property-only streams persist Reload and PostBack as separate attributes; the full
			// stream stores the whole flag set, including the internal ExpandMacros,
			// PostBackDefault and ForceCallback bits.
			if ((reader.Flags & PersFlags.IOPropertiesOnly) != 0)
			{
				uint temp = (uint)flags;
				temp = AdornmentRenderer.Serialize(reader, "Reload", temp, (uint)LinkFlags.ReloadFlag, false, true);
				// The stored PostBack value is compared against the default implied by
				// PostBackDefaultFlag, so a link built with postBackExplicitlySet only writes
				// PostBack when it was turned off.
				temp = AdornmentRenderer.Serialize(reader, "PostBack", temp, (uint)LinkFlags.PostBackFlag, 0 != (flags & LinkFlags.PostBackDefaultFlag), true);
				flags = (LinkFlags)temp;
				// Property-only loading can replace the url without going through the Url setter,
				// so the macro flag is recomputed here; otherwise FinalUrl would expand or skip
				// macros based on the previous url.
				UpdateHasUrls();				// update the value to see if there is data
			}
			else
				flags = (LinkFlags) reader.Serialize(null, (Enum) flags, (Enum) default(LinkFlags));
		}
		/// <summary>
		/// Returns a string representing this object, its type and values
		/// </summary>
		public override string ToString() 
		{
			return "Hyperlink";
		}

		string ILink.FinalUrl 
		{
			get 
			{
				string text;
				// A null or empty url is returned as is, without resolving or expanding macros.
				if (string.IsNullOrEmpty(url))
					return url;
				else	{
					text = url;
					if (host != null) 
						// if the URL is not empty we need  to resolve its virtual path
						text = host.ResolveUrl(url);

					return ExpandMacros(text);
				}
			}
		}

		internal string Resolve() 
		{
			return BuildExtensionKey(owner, host);
		}

		internal static string BuildExtensionKey(IUIObject owner, ILinkHost host)	{
			if (owner != null) 
			{
				string label = owner.GetString(UIString.LabelText);
				object dataVal = owner.GetValue(UIValue.Y);

				// With both a host and a Y value the key is "E,<extension index>,<label>", for
				// example "E,3,Sales"; otherwise only the label text is returned.
				return (host != null && dataVal != null) 
					? string.Format(CultureInfo.InvariantCulture, "{0},{1},{2}", 'E', host.GetExtensionIndex(dataVal), label)
					: label;
			}
			// With no owner the key is an empty string, not null.
			return string.Empty;
		}

		bool ILink.IsEmpty 
		{
			get 
			{ 
				// An empty-string url still counts as content here, because only null is tested.
				if (url != null || CanPostBack)
					return false;

				return string.IsNullOrEmpty(onMouseOver)
					&& string.IsNullOrEmpty(onMouseOut)
					&& string.IsNullOrEmpty(onClick)
					&& string.IsNullOrEmpty(onMouseDown)
					&& string.IsNullOrEmpty(onMouseUp)
					&& string.IsNullOrEmpty(onContextMenu);
			}
		}

		bool ILink.PostBack 
		{
			get 
			{
				// A postback is reported only when there is no url, so a url always takes priority
				// over the postback.
				return string.IsNullOrEmpty(url) && PostBack;
			}
		}

		private bool CanPostBack
		{
			get 
			{ 
				// Without both a host and an owner there is nothing to post back to, so the
				// PostBack flag alone is not enough.
				return (null != host) && (null != owner) && PostBack;
			}

		}

		#endregion ILink Members

		#region private static methods

		static private bool HasMacros(string text) 
		{
				
			if (text == null)
				return false;
			int i = 0;
			// A '%' followed by a digit does not count as a macro, and a trailing '%' is ignored.
			// For example "a%20b" has no macros, while "page.aspx?x=%X" has one.
			while (-1 != (i = text.IndexOf('%', i)))
			{
				if (i < text.Length - 1 && !char.IsDigit(text[i + 1]))
					return true;
				i++;
			}
				
			return false;
		}
		#endregion private static methods

		#region private methods

		private void UpdateHasUrls() 
		{
			// The flag is cleared first so that replacing a url that had macros with one that has
			// none turns expansion off.
			flags &= ~LinkFlags.ExpandMacrosFlag;
			if (HasMacros(url))
				flags |= LinkFlags.ExpandMacrosFlag;
		}
		private void UpdateHasUrlsHost() 
		{
			// This only ever sets HasUrls on the host and never clears it, so removing the url
			// later leaves the host flag set.
			if (null != host && (url != null || postBackUrl != null))
				host.HasUrls = true;

		}
		#endregion private methods

		#region internal methods
		internal Link CloneFor(IUIObject owner_, ILinkHost linkHost) 
		{
			// The shallow copy keeps url, scripts and flags, and only owner and host are replaced,
			// so the clone resolves and expands against the new item.
			Link link = (Link) MemberwiseClone();
			link.owner = owner_;
			link.host = linkHost;
			return link;
		}

		internal string ExpandMacros(string text) 
		{
			// Expansion needs the macro flag plus both an owner and a host; if any of them is
			// missing, the text comes back unchanged.
			if (0 != (flags & LinkFlags.ExpandMacrosFlag) && owner != null && host != null)
				return host.ExpandMacros(text, owner);

			return text;
		}

		internal static Link ReadLink(IPersistBase reader, object linkObj) 
		{
			// This reads a nested "Link" object, using the type name "Link" as its default value.
			return (Link )reader.Serialize(/* label */ "Link", /* value */ linkObj, /* default value */ "Link", 0);
		}
		#endregion internal methods
		#region public properties

		/// <summary>Gets or sets url associated with all points of the series.</summary>
		/// <value>Any valid URL value. The default value is empty (not specified).</value>
		[EldevexDescription("Link.Url"), NotifyParentProperty(true), DefaultValue(null)]
		public string Url
		{
			get 
			{ 
				return url;
			}
			set 
			{ 
				url = value;
				UpdateHasUrls();
				UpdateHasUrlsHost();
			}
		}

		/// <summary>Gets or sets the target window for the active model extension or the web control</summary>
		/// <value>URL or a target window. The default value is null.</value>
		[EldevexDescription("Link.Target"), NotifyParentProperty(true), DefaultValue(null)]
		public string Target 
		{
			get
			{
				return target;
			}
			set
			{
				target = value;
			}
		}

		/// <summary>
		/// Gets or sets if the web control should be reloaded on postback.
		/// </summary>
		/// <remarks>no page reloading is the default, as this could be annoying to the user.</remarks>

		[EldevexDescription("Link.Reload"), NotifyParentProperty(true), DefaultValue(false) ]
		public bool Reload 
		{
			get	{ return 0!= (flags & LinkFlags.ReloadFlag); }
			set { if (value)  flags |= LinkFlags.ReloadFlag; else flags &= ~LinkFlags.ReloadFlag;}
		}

		/// <summary>
		/// Gets or sets if the web control should handle a click event from the model extension.
		/// </summary>
		[EldevexDescription("Link.PostBack"), NotifyParentProperty(true) ]
		public bool PostBack
		{
			get	{ return 0!= (flags & LinkFlags.PostBackFlag);}

			set { if (value)  flags |= LinkFlags.PostBackFlag; else flags &= ~LinkFlags.PostBackFlag; }
		}
		/// <summary/>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public bool ShouldSerializePostBack() 
		{
			return (0 != (flags & LinkFlags.PostBackDefaultFlag)) != PostBack;
		}

		#endregion public properties

		internal static class UrlCodes
		{
			public const char ClientCode = 'C';
			public const char PostBackCode = 'P';
			public const char CallbackCode = 'A';
			public const char UrlCode = 'U';
			public const char HandlerCode = 'H';
		}

		internal static class MacroCodes
		{
			public const char PageMacro = 'P';
			public const char XMacro = 'X';
			public const char YMacro = 'Y';
			public const char BrowserMacro = 'B';
			public const char TargetMacro = 'T';
			public const char GroupMacro = 'G';
			public const char SeriesMacro = 'S';
			public const char DataMacro = 'D';
			public const char SmallSeriesMacro = 's';
			public const char ElementMacro = 'E';
			public const char TextMacro = 't';
		}
	}
}
