namespace DravoTec.WinForms
{
	using System;
	using System.ComponentModel;
	using System.IO;
	using System.IO.IsolatedStorage;
	using DravoTec.WinForms;
	using DravoTec.WinForms.Internal;

	/// <summary>
	/// <para>Controls the way a user can personalize charts at run time.</para>
	/// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
	public class PersonalizeAttributes : IPersistable, IDisposable
	{
		private const char ISEPARATOR = 'S';
		private const char ILSEPARATOR = 'L';
		private Chart chart;
        private string name;
        private PersonalizationFlags flags;
		
		private Stream defaultStream;
		private string defaultName;

		/// <summary>
		/// <para>Creates a new PersonalizeAttributes object.</para>
		/// </summary>
		public PersonalizeAttributes() : base()
		{
			flags = PersonalizationFlags.Default;
		}
		internal PersonalizeAttributes(Chart chart):this()
		{
			this.chart = chart;
		}
        void IPersistable.Serialize(bool write, IPersistBase persist)
        {
            // Name is written in every mode.
            persist.Serialize("Name", ref name);
            // Layout serialization stores each flag as its own named boolean. Other modes store
            // the whole flags value plus defaultName.
            if ((persist.Flags & PersFlags.Layout) != 0)
            {
                Serialize(persist, "AutoLoad", PersonalizationFlags.AutoLoad, false);
                Serialize(persist, "AutoSave", PersonalizationFlags.AutoSave, false);
                Serialize(persist, "EnableRestore", PersonalizationFlags.EnableRestore, true);
                Serialize(persist, "Enabled", PersonalizationFlags.Enabled, true);
            }
            else
            {
                flags = (PersonalizationFlags)persist.Serialize(null, flags, PersonalizationFlags.Default);
                persist.Serialize(null, ref defaultName);
            }
        }
		/// <summary>
		/// <para>Releases all internally used resources.</para>
		/// </summary>
		public void Dispose()
		{
			if (defaultStream != null)
				defaultStream.Close();
		}
		/// <summary>
		/// Reads or writes one flag bit as a boolean under the given name, then stores the
		/// resulting value back into flags.
		/// </summary>
		void Serialize(IPersistBase persist, string name, PersonalizationFlags flag, bool defvalue)
		{
			bool b = (flags & flag) != 0;
			persist.Serialize(name, ref b, defvalue);
			set(flag, b);
		}
		internal PersonalizationFlags Flags
		{
			get
			{
				return flags;
			}
			set
			{
				flags = value;
			}
		}
		void set(PersonalizationFlags f, bool value)
		{
			if (value)
				flags |= f;
			else
				flags &= ~f;
		}
		/// <summary>
		/// Builds the isolated-storage file name: "/a/b" becomes "a.b.chf". An empty Name falls
		/// back to the chart's UniqueID, so several charts can share one store.
		/// </summary>
		string getName()
		{
            string name = this.name;
            if (string.IsNullOrEmpty(name))
                name = chart.UniqueID;
            if (name[0] == '/')
                name = name.Substring(1);
            name = name.Replace('/', '.');
            return name + ".chf";
		}
		internal void AttachChart(Chart chart)
		{
			this.chart = chart;
		}
		/// <summary>
		/// <para>Returns a string that represents the current PersonalizeAttributes.</para>
		/// </summary>
		/// <returns>The PersonalizeAttributes class name.</returns>
		public override string ToString()
		{
			return "Personalization Attributes";
		}
		/// <summary>
		/// <para>Gets/sets a string identifying the profile directly in the <b>Chart</b> object. When cleared, the profile provides a default key 
		///   (chart->UniqueID) that allows different chart control to store their formats in the same profile directory.</para>
		/// </summary>
		/// <value>A string representing the chart profile name.</value>
        [NotifyParentProperty(true)]
        [DefaultValue(null)]
        [EldevexDescription("PersonalizeAttributes.Name")]
        public string Name
		{
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
		}
		/// <summary>
		/// <para>True or false to specify whether to load the current profile on each Chart rendering.</para>
		/// </summary>
        [DefaultValue(false)]
		[EldevexDescription("PersonalizeAttributes.AutoLoad")]
        [NotifyParentProperty(true)]
		public bool AutoLoad
		{
			get
			{
				return (flags & PersonalizationFlags.AutoLoad) != 0;
			}
			set
			{
                set(PersonalizationFlags.AutoLoad, value);
			}
		}
		/// <summary>
		///   <para>True or false to specify whether to save current chart profile each time the chart is updated.</para>
		/// </summary>
        [DefaultValue(false)]
        [NotifyParentProperty(true)]
		[EldevexDescription("PersonalizeAttributes.AutoSave")]
		public bool AutoSave
		{
			get
			{
				return (flags & PersonalizationFlags.AutoSave) != 0;
			}
			set
			{
                set(PersonalizationFlags.AutoSave, value);
			}
		}
		/// <summary>
		/// <para>True or false to enable end-users to restore default format in case a profile is currently loaded.</para>
		/// </summary>
        [NotifyParentProperty(true)]
        [DefaultValue(true)]
        [EldevexDescription("PersonalizeAttributes.EnableRestore")]
		public bool EnableRestore
		{
			get
			{
				return (flags & PersonalizationFlags.EnableRestore) != 0;
			}
			set
			{
                set(PersonalizationFlags.EnableRestore, value);
			}
		}
		/// <summary>
		/// <para>Determines if a custom chart format is currently loaded and can be restored to default at any time.</para>
		/// </summary>
		[Browsable(false)]
		public bool CanRestore
		{ get
			{
                return defaultStream != null;
			}
		}
		/// <summary>
		/// <para>True or false to enable the chart profiling feature.</para>
		/// </summary>
        [DefaultValue(true)]
        [NotifyParentProperty(true)]
        [EldevexDescription("PersonalizeAttributes.Enabled")]
		public bool Enabled
		{
			get
			{
				return (flags & PersonalizationFlags.Enabled) != 0;
			}
			set
			{
                set(PersonalizationFlags.Enabled, value);
			}
		}
		/// <summary>
		/// <para>Restore the saved default format.</para>
		/// </summary>
		/// <remarks>
		///  <para>In case there is a previously saved default format a call to this method will restore it immediately. 
		///    The <b>CanRestore</b> property can be used to control item visibility when enabling end-users to restore the default format.</para>
		/// </remarks>
		public void RestoreDefault()
		{
			// Without a stored default there is nothing to restore, so the call does nothing.
			if (!CanRestore)
				return;
			// The stream was left at its end by Export, so rewind it before Import reads it.
			defaultStream.Position = 0;
			chart.Import(FileFormat.BinaryTemplate, defaultStream);
			chart.RefreshInitInternal();
			// The default is used only once: closing it and clearing the field makes CanRestore
			// false until SetAsDefault is called again.
			defaultStream.Close();
			defaultStream = null;
			defaultName = null;
		}
		/// <summary>
		/// <para>Saves the current chart format as the default.</para>
		/// </summary>
		public void SetAsDefault()
		{
			// An existing default stream is reused and overwritten from the start instead of being
			// appended to.
			if (defaultStream != null)
				defaultStream.Position = 0;
			else
				defaultStream = new MemoryStream();
			chart.Export(FileFormat.BinaryTemplate, defaultStream);
			chart.RefreshInitInternal();
            chart.ApplyRepaintFlags(RepaintFlags.AdornmentLayout);
		}
		/// <summary>
		/// <para>Saves the current chart format. The profile is uniquely identified by its key.</para>
		/// </summary>
		/// <returns>True if successful, false otherwise.</returns>
		public bool Save()
		{
                // Profiles live in the per-user, per-domain isolated store. If that store cannot
                // be opened, the method reports failure instead of throwing.
                IsolatedStorageFile f;
            
			try
			{
				f = IsolatedStorageFile.GetUserStoreForDomain();
			}
			catch (IsolatedStorageException)
			{
				return false;
			}
			
			try
			{
				// The old profile is deleted first because the stream below opens with
				// FileMode.CreateNew, which fails if the file exists. A failed delete is ignored,
				// since the file may not exist yet.
				f.DeleteFile(getName());
			}
			catch (IsolatedStorageException)
			{
			}
            
			bool ret = true;
			try
			{
				IsolatedStorageFileStream t = new IsolatedStorageFileStream(getName(), FileMode.CreateNew, f);
				chart.Export(FileFormat.BinaryTemplate, t);
				t.Close();
			}
			catch (IsolatedStorageException)
			{
				// Only isolated-storage errors are turned into false. Other exceptions from Export
				// propagate, and the store is not closed.
				ret = false;
			}
			
			f.Close();
			return ret;
		}
        public bool Load()
        {
            IsolatedStorageFile f;

            try
            {
                f = IsolatedStorageFile.GetUserStoreForDomain();
            }
            catch (IsolatedStorageException)
            {
                return false;
            }

            bool ret = true;
            try
            {
                IsolatedStorageFileStream t = new IsolatedStorageFileStream(getName(), FileMode.Open, f);
                // Importing a profile could overwrite these personalization flags, so they are
                // saved here and put back after the import.
                PersonalizationFlags fPersist = flags;
                chart.Import(FileFormat.BinaryTemplate, t);
                flags = fPersist;
                t.Close();
            }
            catch (IsolatedStorageException)
            {
                ret = false;
            }
            catch (FileNotFoundException)
            {
                ret = false;
            }

            f.Close();
            return ret;
        }
	}
}
