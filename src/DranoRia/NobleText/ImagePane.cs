using UnityEngine;
using UnityEngine.UI;

namespace DranoRia.NobleText
{
	/// <summary>
	/// A simple, single-quad pane that requires no font interaction other than the unity-specific mesh population.
	/// </summary>
	[RequireComponent(typeof(RectTransform))]
	[ExecuteInEditMode]
	public class ImagePane : AbstractPane
	{
		static readonly Color32[] standardColors = new Color32[]
		{
			new Color32(255, 255, 255, 255), new Color32(255, 255, 255, 255), new Color32(255, 255, 255, 255), new Color32(255, 255, 255, 255)
		};

		/// <summary>
		/// Return a quad the size and location of this UI object, with a single image application.
		/// </summary>
		protected override void OnPopulateMesh(Mesh m)
		{
			m.Clear();
			// The vertices are the corners of the object's rect, relative to the pivot: a 200x100
			// rect with a centred pivot gives corners from (-100,-50) to (100,50).
			var rect = rectTransform.rect;
			m.vertices = new Vector3[]
			{
				new Vector3 { x = rect.xMin, y = rect.yMin },
				new Vector3 { x = rect.xMax, y = rect.yMin },
				new Vector3 { x = rect.xMax, y = rect.yMax },
				new Vector3 { x = rect.xMin, y = rect.yMax },
			};
			// All four corners are opaque white, so the material's texture shows unchanged.
			m.colors32 = standardColors;
			m.uv = new Vector2[]
			{
				new Vector2(0, 0),
				new Vector2(1, 0),
				new Vector2(1, 1),
				new Vector2(0, 1)
			};
			// Two triangles over the four corners above: 0-2-1 and 0-3-2 share the diagonal from
			// corner 0 to corner 2.
			m.SetTriangles(new int[] { 0, 2, 1, 0, 3, 2 }, 0);
		}
	}
}
