using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;

namespace DranoRia.NobleText {
	/// <summary>
	/// Text with markup, read into plain text runs and the markers and images placed between their
	/// characters. Tags: &lt;b&gt;, &lt;i&gt;, &lt;a href="command"&gt;, &lt;marker name="x"/&gt;,
	/// &lt;img material="x" .../&gt;; entities: &amp;lt; &amp;gt; &amp;amp;. Anything else is
	/// kept as text.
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

		// A whole tag at the current index: closing slash, name, quoted attributes, optional
		// self-closing slash.
		static readonly Regex TagPattern = new Regex(
			@"\G<(/?)([A-Za-z]+)((?:\s+[A-Za-z-]+\s*=\s*(?:""[^""]*""|'[^']*'))*)\s*(/?)>");
		static readonly Regex AttributePattern = new Regex(
			@"([A-Za-z-]+)\s*=\s*(?:""([^""]*)""|'([^']*)')");
		static readonly string[] ImageAttributes = {
			"material", "width", "height", "top", "left", "page",
			"margin-top", "margin-bottom", "margin-left", "margin-right",
		};

		/// <summary>
		/// Never fails: a tag that is unknown, malformed, missing a required attribute, carrying
		/// an unknown one, or closing nothing is kept as text. Tags left open run to the end.
		/// "\r\n" and a lone "\r" become "\n".
		/// </summary>
		public static SourceModel Parse(string text) {
			text = text ?? string.Empty;
			var builder = new Builder();
			var index = 0;
			while (index < text.Length) {
				var c = text[index];
				if (c == '<') {
					var tag = TagPattern.Match(text, index);
					if (tag.Success && builder.ApplyTag(tag)) {
						index += tag.Length;
						continue;
					}
				}
				if (c == '&' && StartsWith(text, index, "&lt;")) {
					builder.Append('<');
					index += 4;
				} else if (c == '&' && StartsWith(text, index, "&gt;")) {
					builder.Append('>');
					index += 4;
				} else if (c == '&' && StartsWith(text, index, "&amp;")) {
					builder.Append('&');
					index += 5;
				} else if (c == '\r') {
					builder.Append('\n');
					index += StartsWith(text, index, "\r\n") ? 2 : 1;
				} else {
					builder.Append(c);
					index += 1;
				}
			}
			builder.Flush();
			return new SourceModel {
				TextRuns = builder.textRuns.ToArray(),
				Markers = builder.markers.ToArray(),
				Images = builder.images.ToArray(),
			};
		}

		static bool StartsWith(string text, int index, string value) {
			return string.CompareOrdinal(text, index, value, 0, value.Length) == 0;
		}

		static string DecodeEntities(string value) {
			// &amp; goes last, so "&amp;lt;" becomes "&lt;" rather than "<".
			return value.Replace("&lt;", "<").Replace("&gt;", ">").Replace("&amp;", "&");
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

			private int boldDepth;
			private int italicDepth;
			// Open links' commands, innermost last.
			private readonly List<string> commands = new List<string>();
			private int characterCount;

			private readonly StringBuilder pending = new StringBuilder();
			private FontStyle pendingStyle;
			private string pendingCommand;

			FontStyle CurrentStyle {
				get {
					if (this.boldDepth > 0 && this.italicDepth > 0) {
						return FontStyle.BoldAndItalic;
					}
					if (this.boldDepth > 0) {
						return FontStyle.Bold;
					}
					return this.italicDepth > 0 ? FontStyle.Italic : FontStyle.Normal;
				}
			}

			string CurrentCommand {
				get {
					return this.commands.Count > 0 ? this.commands[this.commands.Count - 1] : null;
				}
			}

			public void Append(char c) {
				var style = this.CurrentStyle;
				var command = this.CurrentCommand;
				if (this.pending.Length > 0 && (style != this.pendingStyle || command != this.pendingCommand)) {
					this.Flush();
				}
				this.pendingStyle = style;
				this.pendingCommand = command;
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
				var closing = tag.Groups[1].Value.Length > 0;
				var name = tag.Groups[2].Value.ToLowerInvariant();
				var selfClosing = tag.Groups[4].Value.Length > 0;
				var attributes = ReadAttributes(tag.Groups[3].Value);
				if (attributes == null) {
					return false;
				}

				if (closing) {
					if (selfClosing || attributes.Count > 0) {
						return false;
					}
					switch (name) {
					case "b":
						if (this.boldDepth == 0) {
							return false;
						}
						this.boldDepth--;
						return true;
					case "i":
						if (this.italicDepth == 0) {
							return false;
						}
						this.italicDepth--;
						return true;
					case "a":
						if (this.commands.Count == 0) {
							return false;
						}
						this.commands.RemoveAt(this.commands.Count - 1);
						return true;
					default:
						return false;
					}
				}

				switch (name) {
				case "b":
					if (selfClosing || attributes.Count > 0) {
						return false;
					}
					this.boldDepth++;
					return true;
				case "i":
					if (selfClosing || attributes.Count > 0) {
						return false;
					}
					this.italicDepth++;
					return true;
				case "a":
					if (selfClosing || attributes.Count != 1 || !attributes.ContainsKey("href")) {
						return false;
					}
					this.commands.Add(attributes["href"]);
					return true;
				case "marker":
					if (attributes.Count != 1 || !attributes.ContainsKey("name")) {
						return false;
					}
					this.markers.Add(new Marker {
						name = attributes["name"],
						character = this.characterCount,
					});
					return true;
				case "img":
					return this.ApplyImage(attributes);
				default:
					return false;
				}
			}

			bool ApplyImage(Dictionary<string, string> attributes) {
				if (!attributes.ContainsKey("material")) {
					return false;
				}
				foreach (var key in attributes.Keys) {
					if (System.Array.IndexOf(ImageAttributes, key) < 0) {
						return false;
					}
				}

				float? width, height, top, left, marginTop, marginBottom, marginLeft, marginRight;
				int? page = null;
				if (!ReadFloat(attributes, "width", out width) ||
					!ReadFloat(attributes, "height", out height) ||
					!ReadFloat(attributes, "top", out top) ||
					!ReadFloat(attributes, "left", out left) ||
					!ReadFloat(attributes, "margin-top", out marginTop) ||
					!ReadFloat(attributes, "margin-bottom", out marginBottom) ||
					!ReadFloat(attributes, "margin-left", out marginLeft) ||
					!ReadFloat(attributes, "margin-right", out marginRight)) {
					return false;
				}
				if (attributes.ContainsKey("page")) {
					int value;
					if (!int.TryParse(attributes["page"], NumberStyles.Integer, CultureInfo.InvariantCulture, out value)) {
						return false;
					}
					page = value;
				}

				this.images.Add(new Image {
					character = this.characterCount,
					page = page,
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
			/// Attributes by lower-case name, entities decoded; null if a name repeats.
			/// </summary>
			static Dictionary<string, string> ReadAttributes(string text) {
				var result = new Dictionary<string, string>();
				foreach (Match attribute in AttributePattern.Matches(text)) {
					var name = attribute.Groups[1].Value.ToLowerInvariant();
					if (result.ContainsKey(name)) {
						return null;
					}
					// Group 2 holds a double-quoted value, group 3 a single-quoted one.
					var value = attribute.Groups[2].Success ? attribute.Groups[2].Value : attribute.Groups[3].Value;
					result[name] = DecodeEntities(value);
				}
				return result;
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
