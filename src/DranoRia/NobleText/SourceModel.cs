using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;

namespace DranoRia.NobleText {
	/// <summary>
	/// Text with markup, read into plain text runs and the markers and images placed between their
	/// characters. Tags: &lt;b&gt;, &lt;i&gt;, &lt;a href="command"&gt;, &lt;marker name="x"/&gt;,
	/// &lt;img material="x" .../&gt;. Anything else is kept as text.
	/// </summary>
	public class SourceModel {
		/// <summary>
		/// Characters sharing one font style and one command.
		/// </summary>
		public class TextRun {
			public char[] content;
			public FontStyle fontStyle;
			/// <summary>
			/// The enclosing link's href; null for plain text.
			/// </summary>
			public string command;
		}

		/// <summary>
		/// A named place in the text.
		/// </summary>
		public class Marker {
			public string name;
			/// <summary>
			/// Index, in the run text, of the character the marker precedes.
			/// </summary>
			public int character;
		}

		/// <summary>
		/// A picture placed in the text. Sizes are fractions of the page's shorter side, positions
		/// fractions of the page's width (left) and height (top, measured up from the bottom).
		/// </summary>
		public class Image {
			/// <summary>
			/// Index, in the run text, of the character the image precedes.
			/// </summary>
			public int? character;
			/// <summary>
			/// Pins the image to this laid-out page (0 is the first); layout sets it otherwise.
			/// </summary>
			public int? page;
			public float? top;
			public float? left;
			public float? width;
			public float? height;
			/// <summary>
			/// Space kept clear of text around the image, in em.
			/// </summary>
			public float marginTop;
			public float marginBottom;
			public float marginLeft;
			public float marginRight;
			public Material material;
		}

		public TextRun[] TextRuns { get; private set; }
		public Marker[] Markers { get; private set; }
		public Image[] Images { get; private set; }

		// A whole tag at the current index: closing slash, name, double-quoted attributes,
		// optional self-closing slash.
		static readonly Regex TagPattern = new Regex(
			@"\G<(/?)(b|i|a|marker|img)((?:\s+[a-z-]+\s*=\s*""[^""]*"")*)\s*/?>");
		static readonly Regex AttributePattern = new Regex(@"([a-z-]+)\s*=\s*""([^""]*)""");

		/// <summary>
		/// Never fails: a tag missing its required attribute, or an image with a value that is
		/// not a number, is kept as text. Tags left open run to the end. "\r\n" becomes "\n".
		/// </summary>
		public static SourceModel Parse(string text) {
			text = text.Replace("\r\n", "\n");
			var builder = new Builder();
			var index = 0;
			while (index < text.Length) {
				var tag = text[index] == '<' ? TagPattern.Match(text, index) : Match.Empty;
				if (tag.Success && builder.ApplyTag(tag)) {
					index += tag.Length;
				} else {
					builder.Append(text[index++]);
				}
			}
			builder.Flush();
			return new SourceModel {
				TextRuns = builder.textRuns.ToArray(),
				Markers = builder.markers.ToArray(),
				Images = builder.images.ToArray(),
			};
		}

		/// <summary>
		/// Loads the named material from a Resources folder; a missing one is replaced by a plain
		/// UI material of that name, with a warning.
		/// </summary>
		static Material LoadMaterial(string name) {
			var material = Resources.Load<Material>(name);
			if (material == null) {
				Debug.LogWarning(string.Format("Noble Text: no material \"{0}\" in a Resources folder; showing a plain placeholder.", name));
				material = new Material(Shader.Find("UI/Default")) { name = name };
			}
			return material;
		}

		private class Builder {
			public readonly List<TextRun> textRuns = new List<TextRun>();
			public readonly List<Marker> markers = new List<Marker>();
			public readonly List<Image> images = new List<Image>();

			private bool bold;
			private bool italic;
			// The open link's command.
			private string command;
			private int characterCount;

			private readonly StringBuilder pending = new StringBuilder();
			private FontStyle pendingStyle;
			private string pendingCommand;

			public void Append(char c) {
				// Bold is 1, Italic 2 and BoldAndItalic 3 in FontStyle.
				var style = (FontStyle)((this.bold ? 1 : 0) + (this.italic ? 2 : 0));
				if (this.pending.Length > 0 && (style != this.pendingStyle || this.command != this.pendingCommand)) {
					this.Flush();
				}
				this.pendingStyle = style;
				this.pendingCommand = this.command;
				this.pending.Append(c);
				this.characterCount++;
			}

			public void Flush() {
				if (this.pending.Length > 0) {
					this.textRuns.Add(new TextRun {
						content = this.pending.ToString().ToCharArray(),
						fontStyle = this.pendingStyle,
						command = this.pendingCommand,
					});
					this.pending.Length = 0;
				}
			}

			/// <summary>
			/// Applies a tag that matched TagPattern; false, with nothing changed, if the tag is
			/// not understood.
			/// </summary>
			public bool ApplyTag(Match tag) {
				var open = tag.Groups[1].Value.Length == 0;
				var attributes = new Dictionary<string, string>();
				foreach (Match attribute in AttributePattern.Matches(tag.Groups[3].Value)) {
					attributes[attribute.Groups[1].Value] = attribute.Groups[2].Value;
				}
				string value = null;
				switch (tag.Groups[2].Value) {
				case "b":
					this.bold = open;
					return true;
				case "i":
					this.italic = open;
					return true;
				case "a":
					if (open && !attributes.TryGetValue("href", out value)) {
						return false;
					}
					this.command = value;
					return true;
				case "marker":
					if (!attributes.TryGetValue("name", out value)) {
						return false;
					}
					this.markers.Add(new Marker {
						name = value,
						character = this.characterCount,
					});
					return true;
				default:
					return this.ApplyImage(attributes);
				}
			}

			bool ApplyImage(Dictionary<string, string> attributes) {
				float? width, height, top, left, marginTop, marginBottom, marginLeft, marginRight, page;
				if (!attributes.ContainsKey("material") ||
					!ReadFloat(attributes, "width", out width) ||
					!ReadFloat(attributes, "height", out height) ||
					!ReadFloat(attributes, "top", out top) ||
					!ReadFloat(attributes, "left", out left) ||
					!ReadFloat(attributes, "margin-top", out marginTop) ||
					!ReadFloat(attributes, "margin-bottom", out marginBottom) ||
					!ReadFloat(attributes, "margin-left", out marginLeft) ||
					!ReadFloat(attributes, "margin-right", out marginRight) ||
					!ReadFloat(attributes, "page", out page)) {
					return false;
				}

				this.images.Add(new Image {
					character = this.characterCount,
					page = (int?)page,
					top = top,
					left = left,
					// A missing side copies the other, so the image is square; with neither, 1.
					// Layout needs a height to place an image at the pen.
					width = width ?? height ?? 1f,
					height = height ?? width ?? 1f,
					marginTop = marginTop ?? 0f,
					marginBottom = marginBottom ?? 0f,
					marginLeft = marginLeft ?? 0f,
					marginRight = marginRight ?? 0f,
					material = LoadMaterial(attributes["material"]),
				});
				return true;
			}

			/// <summary>
			/// False if the attribute is present but not a number; null if it is absent.
			/// </summary>
			static bool ReadFloat(Dictionary<string, string> attributes, string name, out float? result) {
				result = null;
				if (!attributes.ContainsKey(name)) {
					return true;
				}
				float value;
				if (!float.TryParse(attributes[name], NumberStyles.Float, CultureInfo.InvariantCulture, out value)) {
					return false;
				}
				result = value;
				return true;
			}
		}
	}
}
