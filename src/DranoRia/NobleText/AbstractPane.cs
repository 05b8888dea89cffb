/*
 * Base for UI graphics that draw with their material's texture and accept raycasts only when
 * AllowInteraction is set. It also offers a helper that turns groups of four vertices into
 * triangle indices.
 */
using UnityEngine.UI;
using UnityEngine;

namespace DranoRia.NobleText {
	[ExecuteInEditMode]
	public abstract class AbstractPane : MaskableGraphic {
		#region MaskableGraphic overrides
		public bool AllowInteraction { get; set; }
		public override bool Raycast(Vector2 sp, Camera eventCamera)
		{
			return this.AllowInteraction;
		}

		public override Texture mainTexture
		{
			get
			{
				return this.material.mainTexture;
			}
		}
		#endregion

		#region Helper methods
		/// <summary>
		/// Each group of four vertices i becomes two triangles, (0,2,1) and (0,3,2), each index
		/// plus 4·i. Leftover vertices are dropped, so 10 vertices give 2 groups and 12 indices.
		/// </summary>
		protected static int[] CreateLegacyOrderIndices(int vertexCount) {
			var numParallelograms = vertexCount / 4;
			var numIndices = numParallelograms * 6;
			var result = new int[numIndices];
			for (int i = 0; i < numParallelograms; i++) {
				result [0 + i * 6] = (i + 0) * 4;
				result [1 + i * 6] = (i + 0) * 4 + 2;
				result [2 + i * 6] = (i + 0) * 4 + 1;
				result [3 + i * 6] = (i + 0) * 4;
				result [4 + i * 6] = (i + 0) * 4 + 3;
				result [5 + i * 6] = (i + 0) * 4 + 2;
			}
			return result;
		}
		#endregion
	}
}
