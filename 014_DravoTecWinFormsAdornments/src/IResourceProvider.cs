using System;
using System.Drawing;

namespace DravoTec.WinForms.Adornments
{
	/// <summary>
	/// Source of icons and images; CreateProvider returns a nested provider, which ParseEntries may
	/// group.
	/// </summary>
	interface IResourceProvider : IDisposable
	{
		Icon LoadIcon(string name);
		Image LoadImage(string name);
		int GetCount();
		string GetName();
		void Refresh();
		string Resolve(string part1, string part2, string part3, LookupOptions options);
		bool OpenEntry(string name);
		IResourceProvider CreateProvider(string name);
	}
}
