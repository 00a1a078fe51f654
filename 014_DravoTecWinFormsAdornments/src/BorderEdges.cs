#pragma warning disable 0649
namespace DravoTec.WinForms.Adornments
{
	/// <summary>
	/// Inset per side together with the edges it applies to.
	/// </summary>
	internal struct BorderEdges
	{
		public int LeftInset, TopInset;
		public int RightInset, BottomInset;
		public EdgeFlags Edges;
	}
}
#pragma warning restore 0649
