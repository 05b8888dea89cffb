using System.Collections.Generic;
using UnityEngine;

namespace DranoRia.NobleText {
	/// <summary>
	/// Draws one page's text runs, one quad per glyph. Glyph metrics are used unscaled: the layout
	/// is given no line height, so its local units are font units. Set <see cref="textRuns"/> and
	/// <see cref="style"/> before the pane is first drawn; NobleText makes a new pane for each
	/// render.
	/// </summary>
	[RequireComponent(typeof(RectTransform))]
	[ExecuteInEditMode]
	public class TextPane : AbstractPane {
		/// <summary>
		/// The page's runs, positioned relative to the pane's centre.
		/// </summary>
		public IntermediateModel.TextRun[] textRuns;

		private Style _style;
		/// <summary>
		/// Setting the style also makes its font's material this pane's material, so mainTexture
		/// is the font texture. It is set here, not while the mesh is built, because changing the
		/// material during Unity's graphic rebuild is not allowed.
		/// </summary>
		public Style style {
			get {
				return this._style;
			}
			set {
				this._style = value;
				this.material = value != null && value.font != null ? value.font.material : null;
			}
		}

		#region MaskableGraphic
		/// <summary>
		/// One quad per glyph the font knows, in the style's colour, or its hyperlink colour for
		/// runs with a command. Other characters take no space, except tabs.
		/// </summary>
		protected override void OnPopulateMesh(Mesh m) {
			m.Clear();
			if (this.textRuns == null || this.style == null || this.style.font == null) {
				return;
			}
			var font = this.style.font;
			var fontSize = this.style.fontSize;

			// Every run is requested before any glyph is read, because a request may rebuild the
			// font texture and move the glyphs of earlier requests.
			foreach (var textRun in this.textRuns) {
				font.RequestCharactersInTexture(new string(textRun.content), fontSize, textRun.style);
			}

			var vertices = new List<Vector3>();
			var colors = new List<Color32>();
			var uvs = new List<Vector2>();
			var tabAdvance = this.style.tabWidthEm * fontSize;
			foreach (var textRun in this.textRuns) {
				var cursor = textRun.cursorPosition;
				Color32 color = textRun.command == null ? this.style.color : this.style.hyperlinkColor;
				foreach (var c in textRun.content) {
					CharacterInfo info;
					if (font.GetCharacterInfo(c, out info, fontSize, textRun.style)) {
						// Corners run bottom-left, bottom-right, top-right, top-left, the order
						// CreateLegacyOrderIndices expects.
						vertices.Add(new Vector3 { x = cursor.x + info.minX, y = cursor.y + info.minY });
						vertices.Add(new Vector3 { x = cursor.x + info.maxX, y = cursor.y + info.minY });
						vertices.Add(new Vector3 { x = cursor.x + info.maxX, y = cursor.y + info.maxY });
						vertices.Add(new Vector3 { x = cursor.x + info.minX, y = cursor.y + info.maxY });
						uvs.Add(info.uvBottomLeft);
						uvs.Add(info.uvBottomRight);
						uvs.Add(info.uvTopRight);
						uvs.Add(info.uvTopLeft);
						for (int i = 0; i < 4; i++) {
							colors.Add(color);
						}
						cursor.x += info.advance;
						if (c == ' ') {
							// Extra width the layout gave each space to justify the line.
							cursor.x += textRun.fluffAfterSpace;
						}
					} else if (c == '\t') {
						cursor.x += tabAdvance;
					}
				}
			}

			m.vertices = vertices.ToArray();
			m.colors32 = colors.ToArray();
			m.uv = uvs.ToArray();
			m.SetTriangles(CreateLegacyOrderIndices(vertices.Count), 0);
		}
		#endregion
	}
}
