using System;
using System.Collections.Generic;
using UnityEngine;

namespace DranoRia.NobleText
{
	/// <summary>
	/// Intermediary data structure between <see cref="SourceModel"/> and <see cref="DestinationModel"/>.
	/// <para>Laid out pages, rendered in 2-dimensional space.</para>
	/// </summary>
	public class IntermediateModel
	{
		/// <summary>
		/// A collection of glyphs and fx-commands laid out in 2-dimensional space, contained by a parent page.
		/// <para>The long side of the cursor rect (.width) is a routing dimension indicating y-offset during printing.</para>
		/// 
		/// <para>The short side of the cursor rect is a distinct dimension, indicating x-offset alignment for this
		/// text during printing.</para>
		/// 
		/// <para>The orientation of the routing dimension is axiomatic; the short side is always assumed to be the orthorgonal coordinate.</para>
		/// 
		/// <para>The <see cref="style"/> bit-mask is a collection of flags that denote sub-font selection for this fragment.</para>
		/// 
		/// <para>The <see cref="content"/> is a sequence of character bytes that should be rendered at an exact location
		/// in 2-dimensional space.</para>
		/// </summary>
		[Serializable]
		public class TextRun
		{
			/// <summary>
			/// Pen position where the first character's advance begins; justification shifts its x
			/// to the right.
			/// </summary>
			public Vector2 cursorPosition;
			public Rect visibleRect;
			public FontStyle style;
			/// <summary>
			/// Extra width added after each space character when the line is justified; zero
			/// otherwise.
			/// </summary>
			public float fluffAfterSpace;
			/// <summary>
			/// Effect command shared by every character in this run; a change of command always
			/// starts a new run.
			/// </summary>
			public string command;
			public char[] content;
		}

		/// <summary>
		/// A rectangle with a bitmap texture overlay.
		/// </summary>
		public class Image
		{
			/// <summary>
			/// Bounds are in the same local units as the page bounds, with y growing upward.
			/// </summary>
			public Rect bounds;
			public Material material;
		}

		/// <summary>
		/// A single laid-out page of text runs and images.
		/// </summary>
		public class Page
		{
			/// <summary>
			/// Text runs are in the order they were flushed during layout.
			/// </summary>
			public TextRun[] textRuns;
			public Image[] images;
		}

		/// <summary>
		/// Collection of pages.
		/// </summary>
		public readonly List<Page> Pages = new List<Page>();

		/// <summary>
		/// Map of page numbers by embedded character marker names. This can be used in serializing state and restarting the page layout system at different points.
		/// </summary>
		public readonly Dictionary<string, int> PageNumberByMarkerName = new Dictionary<string, int>();

		/// <summary>
		/// Width of one tab in local units: the style's tab width in em times the font size.
		/// </summary>
		public float tabWidth;
	}
}
