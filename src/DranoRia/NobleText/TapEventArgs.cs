using System;

namespace DranoRia.NobleText {
	/// <summary>
	/// Raised when a link is tapped; carries the link's command, such as "#name" for a jump to a
	/// marker.
	/// </summary>
	public class TapEventArgs : EventArgs {
		public string Command { get; private set; }

		public TapEventArgs(string command) {
			this.Command = command;
		}
	}
}
