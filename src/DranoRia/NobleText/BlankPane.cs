/*
 * A pane with an empty mesh, so it draws nothing and only acts as an area that may receive
 * raycasts.
 */
using UnityEngine;

namespace DranoRia.NobleText {
	public class BlankPane : AbstractPane {
		#region MaskableGraphic
		protected override void OnPopulateMesh(Mesh m)
		{
			m.Clear();
		}
		#endregion
	}

}
