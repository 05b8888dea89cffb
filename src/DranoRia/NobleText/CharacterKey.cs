/*
 * Read-only key made of a character, a font style and a size. As a struct, two keys are equal only
 * when all three fields match.
 */
using System;
using UnityEngine;

namespace DranoRia.NobleText {
	[Serializable]
	public struct CharacterKey {
		public readonly FontStyle style;
		public readonly int size;
		public readonly char character;

		public CharacterKey(char _character, FontStyle _style, int _size) 
		{
			this.style = _style;
			this.size = _size;
			this.character = _character;
		}
	}
}
