using System;
using UnityEngine;

namespace DranoRia.NobleText {
	/// <summary>
	/// Sits beside a link's collider and passes clicks on it to whoever listens to
	/// <see cref="OnTap"/>. It knows no command; the listener supplies its own.
	/// </summary>
	public class ReaderTapProxy : MonoBehaviour {
		public event EventHandler OnTap;

		/// <summary>
		/// Unity sends this when the mouse is released over the collider it was pressed on.
		/// </summary>
		private void OnMouseUpAsButton() {
			var handler = this.OnTap;
			if (handler != null) {
				handler(this, EventArgs.Empty);
			}
		}
	}
}
