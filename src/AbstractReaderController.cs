/*
 * Keeps a static set of the instances that are currently enabled, so isAnyReaderLive tells whether
 * at least one reader is active. Each instance also finds and caches the ReaderText component that
 * RequireComponent places on its GameObject.
 */
using UnityEngine;
using UnityEngine.UI;
using DranoRia.NobleText;
using System;
using System.Collections.Generic;

[RequireComponent(typeof(ReaderText))]
public class AbstractReaderController : MonoBehaviour {
	private static ICollection<AbstractReaderController> liveReaders = new HashSet<AbstractReaderController>();
	public static bool isAnyReaderLive {
		get {
			return AbstractReaderController.liveReaders.Count > 0;
		}
	}

	private ReaderText _readerText;
	public ReaderText readerText {
		get {
			if(this._readerText == null) {
				this._readerText = this.GetComponent<ReaderText>();
			}

			return this._readerText;
		}
	}

	protected void OnEnable()
	{
		if (!liveReaders.Contains(this))
		{
			liveReaders.Add(this);
		}
	}

	protected void OnDisable()
	{
		if (liveReaders.Contains(this))
		{
			liveReaders.Remove(this);
		}
	}
}
