namespace DravoTec.WinForms.Internal {
	public struct AmbientColor {
		private System.Drawing.Color color;
		private ElementColor element;

		/// <summary>
		/// Create the specified element storing it.
		/// </summary>
		/// <param name="element">element.</param>
		public AmbientColor(ElementColor element) {
			this.element = element;
			// Starting Empty means the colour comes from the ambient scheme until Set is called.
			this.color = System.Drawing.Color.Empty;
		}

		/// <summary>
		/// The kind of element.
		/// </summary>
		public ElementColor Element { get => element; set => element = value; }

		/// <summary>
		/// Returns true if the color used is from the ambient repository, otherwise if it isn't specified (Ambient not assigned to the parent collection).
		/// </summary>
		public bool IsFromAmbient => this.color.IsEmpty;

		/// <summary>
		/// Resolve the colors if the internal color is empty than it query the ambient repository.
		/// </summary>
		/// <param name="ambient">The global repository of colors.</param>
		/// <returns>Return the color.</returns>
		public System.Drawing.Color Get(IAmbientDisplay ambient) {
			// An explicitly set colour always wins; Color.Empty means no override, so the ambient
			// scheme is consulted.
			if (!this.color.IsEmpty)
				return this.color;
			// Without a scheme there is nothing to resolve, and Empty is returned rather than a
			// default colour.
			if (ambient == null)
				return System.Drawing.Color.Empty;
			return ambient.GetElementColor(this.element);
		}

		/// <summary>
		/// Set the color.
		/// </summary>
		/// <param name="color">Color to be set.</param>
		public void Set(System.Drawing.Color color) {
			// Setting Color.Empty clears the override and makes Get fall back to the ambient
			// scheme again.
			this.color = color;
		}

		/// <summary>
		/// Serialize the information with the specified persistence object.
		/// </summary>
		/// <param name="tagName">Tag name used to identify this item in the collection.</param>
		/// <param name="pers">Persistence object.</param>
		public void Serialize(string tagName, IPersistBase pers) {
			// Only the explicit colour is persisted; the element kind is not written here.
			pers.Serialize(tagName, ref this.color);
		}

	}
}
