/*
 * Lays out text into pages and renders them as meshes on one or more target GameObjects, one page
 * per target, so a spread of targets.Length pages shows at once. Rebuild cancels any earlier
 * layout and starts a new one. Once enough pages exist, Update rebuilds each target's mesh from
 * cached glyph quads, with images added as extra submeshes. Runs that have a command get box
 * colliders with tap proxies; a tap is raised as OnTapActionable, and "#" commands jump to the
 * marker's spread. The layout run's page list and marker table are read only under lock.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Threading;
using DranoRia.NobleText;
using static DranoRia.NobleText.LayoutEngine;
using static DranoRia.NobleText.IntermediateModel;

public class ReaderText : MonoBehaviour {
	/// <summary>
	/// Glyph quad in local units: four corners starting top-left and going clockwise, the matching
	/// UVs, two triangles and the pen advance.
	/// </summary>
	private class RenderableCharacter {
		public float horizontalStep;
		public Vector2[] vertices;
		public Vector2[] coords;
		public int[] indices;
	}

	public int fontSize = 24;
	/// <summary>
	/// lineHeight also sets the tab step, tabWidthEm * lineHeight, so 2.0 * 0.05 gives 0.1 units.
	/// </summary>
	public float lineHeight = 0.05f;
	public float lineSpacing = 1.5f;
	public Bounds bounds = new Bounds() { size = new Vector3() {
			x = 2,
			y = 2,
		},
	};
	public float tabWidthEm = 2.0f;
	public bool justifyText = true;
	public Color color = Color.black;
	public Color hyperlinkColor = Color.blue;

    /// <summary>
    /// _page is the first laid-out page of the shown spread. The page property exposes it divided
    /// by the number of targets.
    /// </summary>
    private int _page;
    private State layoutEngineState;
	public event EventHandler<TapEventArgs> OnTapActionable;
	public int page {
		get {
			return _page / targets.Length;
		}
		set {
			// Values out of range or unchanged are ignored. A new _page makes Update redraw on its
			// next call.
			if (value >= 0 && value < pageCount && value != page) {
				this._page = value * targets.Length;
			}
		}
	}
	public int pageCount {
		get {
			var numPages = 0;
			if (targets != null && layoutEngineState != null)
			{
				lock (layoutEngineState.target.Pages)
				{
					numPages = layoutEngineState.target.Pages.Count;
				}
			}
				
			// Rounded up: with 7 laid-out pages and 3 targets this gives 3, with 5 targets and 9
			// pages 2.
			return (numPages + targets.Length - 1) / targets.Length;
		}
	}
	public bool mayGoForward {
		get {
			return page < pageCount - 1;
		}
	}
	public bool mayGoBackward {
		get {
			return page > 0;
		}
	}
	private int lastSuccessfullyRenderedPage = -1;
	IEnumerable<Collider> actionableColliders;
	/// <summary>
	/// Never returns null: when no list has been set, an empty array is stored and returned on
	/// first read.
	/// </summary>
	public IEnumerable<Collider> ActionableColliders {
		get {
			actionableColliders = this.actionableColliders ?? new Collider[] { };
			return actionableColliders;
		}
		private set {
			this.actionableColliders = value;
		}
	}
	/// <summary>
	/// Each target shows one page. VerifyTargets drops null entries and creates a page view when
	/// none remain.
	/// </summary>
	public GameObject[] targets = new GameObject[] { };
	/// <summary>
	/// Collider objects created for command runs on all targets. Each mesh rebuild destroys only
	/// those parented to its own target.
	/// </summary>
	private readonly HashSet<GameObject> actionables = new HashSet<GameObject>();
	public TextAsset content;
	public Font font;

	/// <summary>
	/// Skips the rebuild when a live layout already exists, such as one started by an earlier
	/// Rebuild call.
	/// </summary>
	private void Start() {
		if(this.layoutEngineState == null || this.layoutEngineState.IsCancelled) {
			this.Rebuild();
		}
	}

	private void OnEnable() {
		this.OnTapActionable += this.OnTap;
	}

	private void OnDisable() {
		this.OnTapActionable -= this.OnTap;
	}

	/// <summary>
	/// Jumps to the spread of the page stored for a "#name" marker: marker page 7 with 2 targets
	/// gives spread 3.
	/// </summary>
	private void OnTap(object sender, TapEventArgs args) {
		if(args.Command.StartsWith("#") && args.Command.Length > 1 && this.layoutEngineState != null) {
			var markerName = args.Command.Substring(1);
			var markerPageNumber = -1;
			lock(this.layoutEngineState.target.PageNumberByMarkerName)
			{
				if(this.layoutEngineState.target.PageNumberByMarkerName.ContainsKey(markerName)) {
					markerPageNumber = this.layoutEngineState.target.PageNumberByMarkerName[markerName] / targets.Length;
				}
			}

			if(markerPageNumber >= 0 && markerPageNumber < this.pageCount) {
				this.page = markerPageNumber;
			}
		}
	}

	/// <summary>
	/// A child at the identity local transform. A number of 0 or less gives the plain name.
	/// </summary>
	public GameObject MakePageView(int number = 0) {
		var result = new GameObject();
		result.name = number > 0 ? string.Format("Page View {0}", number) : "Page View";
		var transform = result.transform;
		transform.parent = base.transform;

		transform.localRotation = Quaternion.identity;
		transform.localPosition = Vector3.zero;
		transform.localScale = Vector3.one;

		return result;
	}

	/// <summary>
	/// After this runs, at least one target exists, so page and pageCount never divide by zero.
	/// </summary>
	public void VerifyTargets()
	{
		var newTargets = new List<GameObject>();
		foreach (var target in targets)
		{
			if (target != null)
			{
				newTargets.Add(target);
			}
		}

		if (newTargets.Count == 0)
		{
			newTargets.Add(MakePageView());
		}

		targets = newTargets.ToArray();
	}

	/// <summary>
	/// An explicit text takes precedence over the content asset. With neither, the layout state
	/// becomes null and nothing new renders.
	/// </summary>
	public void Rebuild(string text = null) {
		this.VerifyTargets();
		// Makes Update redraw even if _page is unchanged.
		this.lastSuccessfullyRenderedPage = -1;
			
		if (layoutEngineState != null) {
			layoutEngineState.Cancel();
		}

		if (text == null && this.content != null) {
			text = this.content.text;
		}
		if (text == null)
		{
			this.layoutEngineState = null;
		}
		else
		{
			this.layoutEngineState = LayoutEngine.Layout(this, text);
		}

		// In edit mode Update does not run every frame. So this waits up to 5000 ms, in 30 ms
		// sleeps, and then calls Update directly.
		if(layoutEngineState != null && Application.isEditor && !Application.isPlaying) {
			for(int millisecondsLeft = 5000; !layoutEngineState.IsCancelled && !this.mayRender && millisecondsLeft > 0; millisecondsLeft -= 30) {
				Thread.Sleep(30);
			}

			if(this.mayRender) {
				this.Update();
			}
			else
			{
				Debug.LogWarning(string.Format("ReaderText timed out while waiting for pagination kit to generate enough content ({0} pages) to render now.", this.targets.Length));
			}
		}
	}

	private bool mayRender {
		get {
			var result = false;
			if (this.layoutEngineState != null && this.targets.Length > 0)
			{
				// Rendering needs every page the targets will show, from _page up to _page +
				// targets.Length - 1, or only the first once the layout has finished.
				int lastChildPageNumber = this._page + (this.targets.Length - 1);
				lock (this.layoutEngineState.target.Pages)
				{
					// Example with _page 4 and 3 targets: more than 6 pages are needed, or more
					// than 4 once the run has finished.
					result = this.layoutEngineState != null && this.layoutEngineState.target.Pages.Count > (this.layoutEngineState.IsFinished ? this._page : lastChildPageNumber);
				}		
			}
			return result;
		}
	}

	void Update () {
		var pageHasChanged = this.lastSuccessfullyRenderedPage != this._page;
		var layoutEngineReady = this.layoutEngineState != null && this.mayRender;
		// Renders only once per page change and only after the engine has produced all the needed
		// pages, or finished; until then it retries each frame.
		if (pageHasChanged && layoutEngineReady) {
			this.RebuildMeshes ();
			this.lastSuccessfullyRenderedPage = this._page;
		}
	}

	private void RebuildMeshes()
	{
		// Target i shows page _page + i. Its scale is reset to one before its mesh is rebuilt.
		for (int i = 0; i < targets.Length; i++)
		{
			this.targets[i].transform.localScale = Vector3.one;
			this.RebuildMesh(targets[i], this._page + i);
		}
		// Select is deferred, so the colliders are read from the actionables set each time the
		// property is enumerated.
		this.ActionableColliders = actionables.Select(actionable => actionable.GetComponent<Collider>());
	}

	void OnDestroy() {
		if (this.layoutEngineState != null) {
			this.layoutEngineState.Cancel ();
		}
	}

	/// <summary>
	/// Each call creates a new Style instance from this component's fields. Color settings are not
	/// copied into it.
	/// </summary>
	public Specifications DeriveSpecifications() {
		var style = ScriptableObject.CreateInstance<Style> ();
		style.font = this.font;
		style.fontSize = this.fontSize;
		style.lineSpacing = this.lineSpacing;
		style.tabWidthEm = this.tabWidthEm;
		style.justifyText = this.justifyText;

		return new Specifications() {
			lineHeight = this.lineHeight,
			style = style,
			bounds = this.bounds,
		};
	}

	/// <summary>
	/// Builds one mesh for one page. Glyph quads go into submesh 0 with the font material, and each
	/// distinct image material gets its own submesh. Command runs also get colliders.
	/// </summary>
	void RebuildMesh(GameObject target, int pageNumber) {
		var specifications = this.DeriveSpecifications();
		var renderer = target.GetComponent<MeshRenderer> ();
		if (renderer == null) {
			renderer = target.AddComponent<MeshRenderer> ();
		}
		var meshFilter = target.GetComponent<MeshFilter> ();
		if (meshFilter == null) {
			meshFilter = target.AddComponent<MeshFilter> ();
		}

		// A new mesh each render; the previous one is destroyed, not reused.
		Destroy(meshFilter.mesh);
		var mesh = meshFilter.mesh = new Mesh();
		var vertices = new List<Vector3>();
		var coords = new List<Vector2>();
		var colors = new List<Color32>();
		var indices = new List<int>();

		Page page;
		lock (this.layoutEngineState.target.Pages)
		{
			// A view past the last page is drawn from an empty page.
			page = pageNumber < layoutEngineState.target.Pages.Count ? layoutEngineState.target.Pages[pageNumber] : new Page { textRuns = new TextRun[0], images = new IntermediateModel.Image[0] };
		}

		// Glyph geometry is precomputed per key from the layout's character info and scaled from
		// font units to local units.
		var charsByKey = new Dictionary<CharacterKey, RenderableCharacter>();
		foreach (KeyValuePair<CharacterKey, CharacterInfo> kvp in this.layoutEngineState.characterInfoByKey) {
			var key = kvp.Key;
			var info = kvp.Value;
			var coord = new [] {
				info.uvTopLeft,
				info.uvTopRight,
				info.uvBottomRight,
				info.uvBottomLeft,
			};
			// Corners run top-left, top-right, bottom-right, bottom-left, in the same order as
			// coord.
			var vertex = new [] {
				new Vector2(info.minX, info.maxY) * this.layoutEngineState.fontScaleToLocalScale,
				new Vector2(info.maxX, info.maxY) * this.layoutEngineState.fontScaleToLocalScale,
				new Vector2(info.maxX, info.minY) * this.layoutEngineState.fontScaleToLocalScale,
				new Vector2(info.minX, info.minY) * this.layoutEngineState.fontScaleToLocalScale,

			};
			// The triangles (0,1,3) and (1,2,3) split the quad along its top-right to bottom-left
			// diagonal.
			var indicesForThisCharacter = new [] {
				0, 1, 3,
				1, 2, 3,
			};
			var renderable = new RenderableCharacter()
			{
				horizontalStep = info.advance * this.layoutEngineState.fontScaleToLocalScale,
				vertices = vertex,
				coords = coord,
				indices = indicesForThisCharacter,
			};
			charsByKey[key] = renderable;
		}
			
		// Old colliders on this target are destroyed and removed from the set before new ones are
		// made, so repeated renders do not pile them up.
		var actionablesForThisTarget = (from actionable in actionables
		where actionable.transform.parent == target.transform
		select actionable).ToList();

		foreach (var staleActionable in actionablesForThisTarget)
		{
			GameObject.Destroy(staleActionable);
		}
		this.actionables.ExceptWith(actionablesForThisTarget);

		var localYs = new List<float>();

		foreach (var textRun in page.textRuns) {
			var cursor = textRun.cursorPosition;
			localYs.Clear();
			foreach (var c in textRun.content) {
				// Lookups combine the run's style with this component's fontSize. Characters with
				// no matching glyph are skipped, except tabs, which only move the cursor.
				var key = new CharacterKey(c, textRun.style, this.fontSize);
				var keyIsRecognized = charsByKey.ContainsKey(key);
				if (keyIsRecognized) {
					var renderable = charsByKey[key];
					// Index of this glyph's first vertex. It is added to the glyph's local indices
					// so the triangles point into the shared vertex list.
					var startIndex = vertices.Count;
					foreach(var v in renderable.vertices) {
						var translated = new Vector3() {
							x = v.x + cursor.x,
							y = v.y + cursor.y,
						};
						// Y values of the drawn vertices, used below to size the collider
						// vertically.
						localYs.Add(translated.y);

						vertices.Add(translated);
					}
					foreach(var localIndex in renderable.indices) {
						indices.Add(localIndex + startIndex);
					}
					var characterColor = (Color32) (textRun.command == null ? this.color : this.hyperlinkColor);
					for(int i = 0; i < renderable.vertices.Length; i++)
					{
						colors.Add(characterColor);
					}
					cursor.x += renderable.horizontalStep;
					if (c == ' ') {
						// fluffAfterSpace is extra width the layout assigns after each space in
						// this run.
						cursor.x += textRun.fluffAfterSpace;
					}
					coords.AddRange(renderable.coords);
				} else if (c == '\t') {
					cursor.x += specifications.style.tabWidthEm * this.lineHeight;
				}
			}
			// A run with a command gets a child object at the run's center. The child carries a
			// box collider as wide as the run's advance and as tall as its glyphs, plus a tap
			// proxy.
			if (textRun.command != null)
			{
				var minY = localYs.Min();
				var maxY = localYs.Max();
				var height = maxY - minY;
				var cursorDelta = cursor - textRun.cursorPosition;
				// origin is half the advance, so x lands in the middle of the run: a start of 0.2
				// and an advance of 0.6 give x = 0.5.
				var origin = cursorDelta / 2;

				var actionable = new GameObject();
				var actionableTransform = actionable.transform;
				actionableTransform.SetParent(target.transform, false);
				actionableTransform.localPosition = new Vector3 {
					x = textRun.cursorPosition.x + origin.x,
					y = minY + height * 0.5f,
				};
				actionableTransform.localScale = Vector3.one;
				actionableTransform.localRotation = Quaternion.identity;
				var collider = actionable.AddComponent<BoxCollider>();
				collider.size = new Vector3 {
					x = cursorDelta.x,
					y = height,
				};

				var tapProxy = actionable.AddComponent<ReaderTapProxy>();
				var readerTapEventArgs = new TapEventArgs(textRun.command);
				// The args are made once per run and captured. OnTapActionable is read when the
				// tap happens.
				tapProxy.OnTap += (sender, e) => {
					if (this.OnTapActionable != null)
					{
						this.OnTapActionable(this, readerTapEventArgs);
					}
				};
				this.actionables.Add(actionable);
			}
		}

		// Submesh 0 always holds the glyphs with the font material. Images add submeshes in order
		// of first appearance, one per distinct material.
		var materials = new List<Material>();
		materials.Add(font.material);
		var triangles = new Dictionary<int, List<int>>();
		triangles[0] = indices;

		var patch = new Vector2[] {
			new Vector2(0, 0),
			new Vector2(1, 0),
			new Vector2(1, 1),
			new Vector2(0, 1),
		};
		foreach (var image in page.images) {
			var submesh = materials.IndexOf(image.material);
			if(submesh < 0) {
				submesh = materials.Count;
				materials.Add(image.material);
				triangles[submesh] = new List<int>();
			}
			var imageBounds = image.bounds;
			// Image corners come straight from the layout's bounds, with no font scale or cursor
			// offset, starting at xMin,yMin and going counterclockwise.
			var localImageCoords = new [] {
				new Vector3 {
					x = imageBounds.xMin,
					y = imageBounds.yMin,
				},
				new Vector3 {
					x = imageBounds.xMax,
					y = imageBounds.yMin,
				},
				new Vector3 {
					x = imageBounds.xMax,
					y = imageBounds.yMax,
				},
				new Vector3 {
					x = imageBounds.xMin,
					y = imageBounds.yMax,
				}
			};
			var startIndex = vertices.Count;
			vertices.AddRange(localImageCoords);
			// Maps the whole texture: each corner gets the matching UV corner, with (0,0) at
			// xMin,yMin.
			coords.AddRange(patch);
			// Both triangles wind in the same clockwise order as the glyph quads: top-right,
			// bottom-right, bottom-left, then top-left, top-right, bottom-left.
			var imageTriangles = new [] {
				2, 1, 0,
				3, 2, 0,
			};
			for (int i = 0; i < imageTriangles.Length; i++)
			{
				imageTriangles[i] = imageTriangles[i] + startIndex;
			}
			triangles[submesh].AddRange(imageTriangles);
		}

		renderer.materials = materials.ToArray();
		var white = (Color32) Color.white;
		// Only glyph vertices received colors. The image vertices were appended after them, so
		// they are padded with white to make colors32 match the vertex count.
		while (colors.Count < vertices.Count) {
			colors.Add(white);
		}
		mesh.vertices = vertices.ToArray();
		mesh.colors32 = colors.ToArray();
		mesh.uv = coords.ToArray();
		// subMeshCount must be set before SetTriangles can address submesh indices above 0.
		mesh.subMeshCount = materials.Count;
		foreach (var kvp in triangles)
		{
			mesh.SetTriangles(kvp.Value.ToArray(), kvp.Key);
		}
		// DeriveSpecifications made a new style for this render alone.
		Destroy(specifications.style);
	}
}
