using UnityEngine;

namespace DranoRia.NobleText {
	/// <summary>
	/// Font, spacing, columns and colours for laying out and drawing text.
	/// </summary>
	public class Style : ScriptableObject {
		public Font font;
		public int fontSize = 24;
		/// <summary>
		/// Distance between baselines, in line heights.
		/// </summary>
		public float lineSpacing = 1.5f;
		public float tabWidthEm = 2.0f;
		/// <summary>
		/// Widens the spaces of every wrapped line so it reaches the right margin.
		/// </summary>
		public bool justifyText = true;
		/// <summary>
		/// Indent of a paragraph's first line, in em.
		/// </summary>
		public float firstLineIndent = 0f;
		public int columnCount = 1;
		/// <summary>
		/// Gap between neighbouring columns, in the same units as the text's rect.
		/// </summary>
		public float columnMargin = 0f;
		public Color color = Color.black;
		public Color hyperlinkColor = Color.blue;

		private static Style defaultStyle;
		/// <summary>
		/// Shared style for text that has none, made on first use; remade if Unity destroyed it.
		/// </summary>
		public static Style DefaultStyle {
			get {
				// Unity's == is meant here: it also treats a destroyed style as null.
				if (defaultStyle == null) {
					defaultStyle = ScriptableObject.CreateInstance<Style>();
					defaultStyle.font = new Font();
				}
				return defaultStyle;
			}
		}

		/// <summary>
		/// Keeps at least one column, so columns never divide by zero.
		/// </summary>
		public void Validate() {
			if (this.columnCount < 1) {
				this.columnCount = 1;
			}
		}
	}
}
