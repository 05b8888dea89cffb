/*
 * Lays out text into pages and shows them as UI panes, one page per column and columnCount pages
 * per spread. Update drives all of it. Two ChangeMonitors detect changes that affect layout and
 * changes that affect only color. A layout change cancels the running layout and starts a new one,
 * which fills its page list over time. Once enough pages exist, a render clears every child pane
 * and builds text, tap and image panes for the current spread. The page list and marker table
 * belong to that layout run, so they are read only under lock. Taps on commands that start with
 * "#" jump to that marker's spread.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using static DranoRia.NobleText.LayoutEngine;
using System.Threading;
using UnityEngine.EventSystems;
using static DranoRia.NobleText.IntermediateModel;


namespace DranoRia.NobleText {
	[RequireComponent(typeof(RectTransform))]
	[ExecuteInEditMode]
	public class NobleText : MonoBehaviour {
		/// <summary>
		/// layoutMonitor watches everything that changes line breaks or pagination.
		/// superficialMonitor watches only colors, which need a redraw but no new layout.
		/// </summary>
		private ChangeMonitor layoutMonitor;
		private ChangeMonitor superficialMonitor;
		private RectTransform rectTransform;
		public TextAsset textAsset;
		public string text;
		public Style style;
		/// <summary>
		/// Falls back to Style.DefaultStyle when no style is assigned, so every reader of
		/// ActiveStyle gets a non-null style.
		/// </summary>
		Style ActiveStyle {
			get {
				return this.style == null ? Style.DefaultStyle : this.style;
			}
		}

		public event EventHandler<TapEventArgs> OnTapActionable;

		/// <summary>
		/// Index of the first laid-out page in the shown spread. When set through Page it is a
		/// multiple of columnCount, so spread 2 with 3 columns stores 6.
		/// </summary>
		private int page;
		public int Page {
			get {
				return page / this.ActiveStyle.columnCount;
			}
			set {
				// Values out of range or equal to the current spread are ignored, so GoToNextPage
				// on the last spread and GoToPreviousPage on the first do nothing.
				if (value >= 0 && value < PageCount && value != Page) {
					this.page = value * this.ActiveStyle.columnCount;
				}
			}
		}

		/// <summary>
		/// Handle on the current layout run. Its target page list and marker table are filled by
		/// that run, which is why every read below takes a lock.
		/// </summary>
		private State layoutEngineState;
		public int PageCount {
			get {
				var numPages = 0;
				if (this.layoutEngineState != null)
				{
					lock (this.layoutEngineState.target.Pages)
					{
						numPages = this.layoutEngineState.target.Pages.Count;
					}
				}
				var numColumns = this.ActiveStyle.columnCount;
				// Rounded up: 7 pages over 3 columns gives 3.
				return (numPages + numColumns - 1) / numColumns;
			}
		}

		public void GoToNextPage() {
			this.Page += 1;
		}

		public void GoToPreviousPage() {
			this.Page -= 1;
		}

		/// <summary>
		/// -1 matches no spread, so resetting it makes the next Update render even if Page is
		/// unchanged.
		/// </summary>
		private int lastSuccessfullyRenderedPage = -1;

		/// <summary>
		/// Cancels any earlier run first, so it stops producing pages for stale input, and then
		/// starts a new one.
		/// </summary>
		private void LayoutNow() {
			this.lastSuccessfullyRenderedPage = -1;
			
			if (this.layoutEngineState != null)
			{
				this.layoutEngineState.Cancel();
			}
			var specifications = DeriveSpecs();
			// ReferenceEquals detects an asset that was never assigned, while the overloaded !=
			// also treats a destroyed asset as null. Without an asset, text is used, or an empty
			// string if text is null.
			var sourceText = 
				ReferenceEquals(this.textAsset, null) ?
					this.text ?? string.Empty :
					this.textAsset != null ?
						textAsset.text :
						string.Empty;
			this.layoutEngineState = LayoutEngine.Layout(specifications, sourceText);
		}

		bool MayRender {
			get {
				var result = false;
				// Needs every column's page, or only the first once the layout has finished, so a
				// final spread may render with empty columns.
				if (Page >= 0 && this.layoutEngineState != null) {
					var myPage = this.page;
					lock (this.layoutEngineState.target.Pages) {
						// Example with 3 columns and page 6: an unfinished run needs more than 8
						// pages, a finished one more than 6.
						result = this.layoutEngineState != null && this.layoutEngineState.target.Pages.Count > (this.layoutEngineState.IsFinished ? myPage : myPage + this.ActiveStyle.columnCount - 1);
					}
				}
				return result;
			}
		}

		#region Layout logic
		/// <summary>
		/// Splits the rect width into equal columns after subtracting the gaps between them. Width
		/// 1000, 3 columns and margin 20 give (1000 - 40) / 3 = 320.
		/// </summary>
		float DeriveWidthForLayoutPurposes() {
			var numberOfGapsBetweenColumns = this.ActiveStyle.columnCount - 1;
			var totalWidth = this.rectTransform.rect.width;
			var totalMargin = this.ActiveStyle.columnMargin * numberOfGapsBetweenColumns;
			var columnWidthPlusMargin = totalWidth - totalMargin;
			var columnWidth = columnWidthPlusMargin / this.ActiveStyle.columnCount;
			return columnWidth;
		}

		LayoutEngine.Specifications DeriveSpecs() {
			var rectTransform = base.gameObject.GetComponent<RectTransform>();
			// The bounds stay centered at the origin with zero depth. The layout gets the width of
			// one column and the full height.
			var bounds = new Bounds() {
				size = new Vector3() {
					x = this.DeriveWidthForLayoutPurposes(),
					y = rectTransform.rect.height,
				},
			};
			var result = new LayoutEngine.Specifications() {
				style = this.ActiveStyle,
				bounds = bounds,
			};
			return result;
		}
		#endregion

		private void OnEnable() {
			// Taps raised by this component's panes come back to OnTap, which handles marker
			// jumps.
			this.OnTapActionable += this.OnTap;
		}

		private void OnDisable() {
			this.OnTapActionable -= this.OnTap;
		}
		void Update() {
			this.ActiveStyle.Validate();

			#region change monitoring setup
			// The monitor lambdas read rectTransform, so it is fetched before they are built.
			if (ReferenceEquals(this.rectTransform, null)) {
				this.rectTransform = base.gameObject.GetComponent<RectTransform>();
			}
			if (ReferenceEquals(this.layoutMonitor, null)) {
				this.layoutMonitor = new ChangeMonitor(true);
				this.layoutMonitor.Add(() => this.textAsset);
				this.layoutMonitor.Add(() => this.text);
				this.layoutMonitor.Add(() => this.rectTransform.rect);
				this.layoutMonitor.Add(() => this.ActiveStyle);
				this.layoutMonitor.Add(() => this.ActiveStyle.font);
				this.layoutMonitor.Add(() => this.ActiveStyle.fontSize);
				this.layoutMonitor.Add(() => this.ActiveStyle.justifyText);
				this.layoutMonitor.Add(() => this.ActiveStyle.tabWidthEm);
				this.layoutMonitor.Add(() => this.ActiveStyle.lineSpacing);
				this.layoutMonitor.Add(() => this.ActiveStyle.columnCount);
				this.layoutMonitor.Add(() => this.ActiveStyle.columnMargin);
				// This entry passes a second lambda that looks only at whether the current state
				// is null, rather than comparing it with the prior value.
				this.layoutMonitor.Add(
					() => this.layoutEngineState,
					(figure, priorFigure) => ReferenceEquals(figure, null));
			}
			if (ReferenceEquals(this.superficialMonitor, null)) {
				this.superficialMonitor = new ChangeMonitor(true);
				this.superficialMonitor.Add(() => this.ActiveStyle);
				this.superficialMonitor.Add(() => this.ActiveStyle.color);
				this.superficialMonitor.Add(() => this.ActiveStyle.hyperlinkColor);
			}
			#endregion change monitoring setup

			var layoutHasChanged = this.layoutMonitor.Evaluate();
			if (layoutHasChanged) {
				LayoutNow();

				// In edit mode Update does not run every frame. So this blocks for up to 5000 ms,
				// in 30 ms sleeps, until the run is cancelled or MayRender holds, letting the code
				// below render in the same call.
				if (layoutEngineState != null && Application.isEditor && !Application.isPlaying) {
					for(int millisecondsLeft = 5000; !layoutEngineState.IsCancelled && !this.MayRender && millisecondsLeft > 0; millisecondsLeft -= 30) {
						Thread.Sleep(30);
					}

					if(!this.MayRender) {
						Debug.LogWarning(string.Format("ReaderText timed out while waiting for pagination kit to generate enough content ({0} pages) to render now.", this.ActiveStyle.columnCount));
					}
				}
			}

			var superficialPropertiesHaveChanged = this.superficialMonitor.Evaluate();
			// Also true after a relayout, because LayoutNow reset the last rendered page to -1.
			var pageHasChanged = this.lastSuccessfullyRenderedPage != this.Page;
			var needsRerender = superficialPropertiesHaveChanged || pageHasChanged;
			// When MayRender is false the render is skipped. lastSuccessfullyRenderedPage stays
			// unchanged, so the page check retries on a later Update.
			if (needsRerender && this.MayRender) {
				this.ClearPanes();
				// Pages are copied out under the lock and drawn after it is released. Slots past
				// the end stay null and leave their columns empty.
				var pages = new Page[this.ActiveStyle.columnCount];
				lock (this.layoutEngineState.target.Pages)
				{
					for (int i = 0; i < pages.Length; i++) {
						var index = i + this.page;
						pages[i] = index >= 0 && index < this.layoutEngineState.target.Pages.Count ?
							this.layoutEngineState.target.Pages[index] :
							null;
					}	
				}

				for (int i = 0; i < pages.Length; i++) {
					var page = pages[i];
					var totalWidth = this.rectTransform.rect.width;
					var columnWidth = this.DeriveWidthForLayoutPurposes();
					// Column centers are measured from the rect center. Width 1000, column 320 and
					// margin 20 give x = -340, 0 and 340 for columns 0 to 2.
					var colOffset = new Vector2() {
						x = -totalWidth / 2 + columnWidth / 2 + (this.ActiveStyle.columnMargin + columnWidth) * i,
					};
					if (page != null)
					{
						this.PushPageOntoViewGraph(page, colOffset);
					}
				}
				this.lastSuccessfullyRenderedPage = this.Page;
			}
		}

		/// <summary>
		/// Stops the layout run from filling pages for a destroyed component, then removes the
		/// panes.
		/// </summary>
		void OnDestroy() {
			if (this.layoutEngineState != null) {
				this.layoutEngineState.Cancel ();
			}
			ClearPanes();
		}
		void ClearPanes() {
			this.ClearChildrenHoldingGivenComponent<AbstractPane>();
		}

		/// <summary>
		/// Destroys the whole GameObject of each component of type T found in the children, at any
		/// depth. Destroy may not be called in edit mode, so DestroyImmediate is used there.
		/// </summary>
		void ClearChildrenHoldingGivenComponent<T>() {
			var panes = base.gameObject.GetComponentsInChildren<T>();
			foreach (var pane in panes) {
				var component = pane as Component;
				if (component != null) {
					var g = component.gameObject;
					if (Application.isEditor && !Application.isPlaying) {
						GameObject.DestroyImmediate(g);
					} else {
						GameObject.Destroy(g);
					}
				}
			}
		}

		/// <summary>
		/// Creates a child with an identity local transform, sized to rect and anchored at
		/// rect.center. SetParent with false keeps these local values.
		/// </summary>
		T CreatePane<T>(string name, Rect rect, bool allowInteraction) where T : AbstractPane {
			var result = new GameObject();
			result.layer = 5;
			result.name = name;
			var rectTransform = result.AddComponent<RectTransform>();
			var pane = result.AddComponent<T>();
			pane.AllowInteraction = allowInteraction;
			rectTransform.SetParent(base.transform, false);
			rectTransform.localPosition = Vector3.zero;
			rectTransform.localScale = Vector3.one;
			rectTransform.localRotation = Quaternion.identity;
			rectTransform.sizeDelta = rect.size;
			rectTransform.anchoredPosition = rect.center;
			return pane;
		}

		/// <summary>
		/// Adds one TextPane for the whole page, one interactive BlankPane per run that has a
		/// command, and one ImagePane per image, all shifted by the column offset.
		/// </summary>
		void PushPageOntoViewGraph(Page page, Vector2 offset) {
			var textPaneOffset = offset;
			var textPaneRect = new Rect() {
				width = this.DeriveWidthForLayoutPurposes(),
				height = this.rectTransform.rect.height,
				center = textPaneOffset,
			};
			var textPane = this.CreatePane<TextPane>("Text Pane", textPaneRect, false);
			textPane.textRuns = page.textRuns;
			textPane.style = this.ActiveStyle;

			foreach (var textRun  in page.textRuns) {
				if (textRun.command != null) {
					// visibleRect is in column-local coordinates, so adding the offset puts the
					// tap area over its column.
					var actionableRect = textRun.visibleRect;
					actionableRect.position += offset;
					var blankPane = this.CreatePane<BlankPane>("Actionable: " + textRun.command, actionableRect, true);
					var trigger = blankPane.gameObject.AddComponent<EventTrigger>();
					var entry = new EventTrigger.Entry() {
						eventID = EventTriggerType.PointerClick,
						callback = new EventTrigger.TriggerEvent(),
					};
					// The args are built once per run and captured, so every click on this area
					// reports the same command.
					var readerTapEventArgs = new TapEventArgs(textRun.command);
					// OnTapActionable is read at click time, so listeners added after rendering
					// still receive the tap.
					UnityEngine.Events.UnityAction<BaseEventData> callback = (baseEvent) => {
						if (this.OnTapActionable != null)
						{
							this.OnTapActionable(this, readerTapEventArgs);
						}
					};
					entry.callback.AddListener(callback);
					trigger.triggers = new List<EventTrigger.Entry>();
					trigger.triggers.Add(entry);
				}
			}

			foreach (var image in page.images)
			{
				var imageBounds = new Rect();
				imageBounds.min = image.bounds.min + offset;
				imageBounds.max = image.bounds.max + offset;
				var imagePane = CreatePane<ImagePane>(String.Format("Image: {0}", image.material.name), imageBounds, false);
				imagePane.material = image.material;
			}
		}

		/// <summary>
		/// A command "#name" jumps to the spread holding the page stored for that marker: marker
		/// page 7 with 3 columns gives spread 2. A bare "#", unknown markers and other commands are
		/// ignored.
		/// </summary>
		void OnTap(object sender, TapEventArgs args) {
			if(args.Command.StartsWith("#") && args.Command.Length > 1 && this.layoutEngineState != null) {
				var markerName = args.Command.Substring(1);
				var markerPageNumber = -1;
				lock(this.layoutEngineState.target.PageNumberByMarkerName) {
					if(this.layoutEngineState.target.PageNumberByMarkerName.ContainsKey(markerName)) {
						markerPageNumber = this.layoutEngineState.target.PageNumberByMarkerName[markerName] / this.ActiveStyle.columnCount;
					}
				}

				if(markerPageNumber >= 0 && markerPageNumber < this.PageCount) {
					this.Page = markerPageNumber;
				}
			}
		}
	}
}
