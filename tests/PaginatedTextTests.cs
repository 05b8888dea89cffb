/*
 * Tests two paginating text views, ReaderText on mesh targets and NobleText on UI panes, along
 * with the SourceModel markup parser. Layout runs in the background, so Laid polls frames with
 * short real-time sleeps until a condition holds. Shown turns the rendered meshes back into text
 * by reading each glyph's uv cell, giving one string per view or column, joined with '|'.
 */
using System;
using System.Linq;
using System.Threading;
using DranoRia.NobleText;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class PaginatedTextTests : Scene
{
    static string Lines(int count)
    {
        return string.Join("\n", Enumerable.Range(0, count).Select(i => "line" + i));
    }

    /// <summary>
    /// Each check sleeps 2 ms of real time before testing done, which gives the background layout
    /// wall-clock time to progress; the wait gives up after 10 seconds of game time.
    /// </summary>
    static bool Laid(Func<bool> done)
    {
        return Host.RunUntil(() => { Thread.Sleep(2); return done(); }, 10f);
    }

    // The stand-in font gives each character its cell in a 16x16 grid of uv coordinates.
    static string Glyphs(Vector2[] uv, int corner)
    {
        // Each character has four uv entries and corner picks one of them; the cell value is x ×
        // 16 + y × 256, so uv (0.0625, 0.25) rounds to 65, 'A'.
        return new string(Enumerable.Range(0, uv.Length / 4).Select(i => (char)Math.Round(uv[i * 4 + corner].x * 16 + uv[i * 4 + corner].y * 256)).ToArray());
    }

    static string Shown(ReaderText reader)
    {
        // Reads corner 3 of each target's quads; a view with no glyphs gives an empty string, so
        // 'end|' means text on the first view only.
        return string.Join("|", reader.targets.Select(t => Glyphs(t.GetComponent<MeshFilter>().mesh.uv, 3)));
    }

    static string Shown(NobleText text)
    {
        // Panes are read at corner 0, and only panes that exist count, so a spread with one column
        // yields a single string.
        return string.Join("|", text.GetComponentsInChildren<TextPane>().Select(p => Glyphs(p.canvasRenderer.GetMesh().uv, 0)));
    }

    static Vector3[] Corners(NobleText text)
    {
        return text.GetComponentInChildren<TextPane>().canvasRenderer.GetMesh().vertices;
    }

    static ReaderText Reader(string text, int views)
    {
        ReaderText reader = null;
        Host.Build(() =>
        {
            reader = Make<ReaderText>();
            reader.font = new Font();
            // Bounds 1 wide and 0.3 high; with the default centre, the right edge lies at x = 0.5.
            reader.bounds = new Bounds { size = new Vector3(1f, 0.3f, 0f) };
            reader.targets = Enumerable.Range(0, views).Select(i => Go("view" + i)).ToArray();
            reader.content = new TextAsset(text);
        });
        return reader;
    }

    static NobleText Noble(string text, int columns = 3, float height = 100f)
    {
        NobleText noble = null;
        Host.Build(() =>
        {
            noble = Make<NobleText>();
            noble.GetComponent<RectTransform>().sizeDelta = new Vector2(100f * columns, height);
            noble.style = ScriptableObject.CreateInstance<Style>();
            noble.style.font = new Font();
            noble.style.columnCount = columns;
            noble.text = text;
        });
        return noble;
    }

    [Fact]
    public void ReaderTextPagesAcrossViewsAndLinkJumpsToMarker()
    {
        var reader = Reader("<a href=\"#end\">go</a>\n" + Lines(5) + "\n<marker name=\"end\"/>end", 2);
        var controller = reader.gameObject.AddComponent<AbstractReaderController>();
        // Adding the controller alone makes isAnyReaderLive true, and disabling it makes it false
        // again.
        Assert.True(AbstractReaderController.isAnyReaderLive);
        Assert.True(Laid(() => reader.pageCount == 2));
        Host.Step();
        // A page fills both views with three lines each, so page 0 ends at line4 and page 1 holds
        // only 'end'.
        Assert.Equal("goline0line1|line2line3line4", Shown(reader));
        reader.page = 1;
        Assert.True(Laid(() => Shown(reader) == "end|"));
        reader.page = 0;
        Host.Step();
        // Tapping the link in view 0 must jump straight to the page that holds the end marker.
        reader.targets[0].GetComponentInChildren<ReaderTapProxy>().SendMessage("OnMouseUpAsButton");
        Host.Step();
        Assert.Equal("end|", Shown(reader));
        controller.enabled = false;
        Assert.False(AbstractReaderController.isAnyReaderLive);
    }

    [Fact]
    public void NobleTextPagesAcrossColumnsAndLinkJumpsToMarker()
    {
        var storm = new Material((Shader)null);
        Host.AddResource("Storm", storm);
        // Storm is registered before the markup names it; the image has no glyph, so the first
        // column shows only 'go'.
        var noble = Noble("<img material=\"Storm\" width=\"0.2\"/><a href=\"#end\">go</a>\n" + Lines(2) + "\n<marker name=\"end\"/>end");
        Assert.True(Laid(() => noble.PageCount == 2));
        Host.Step();
        Assert.Equal("go|line0|line1", Shown(noble));
        Assert.Same(storm, noble.GetComponentInChildren<ImagePane>().material);
        noble.GoToNextPage();
        Host.Step();
        Assert.Equal("end", Shown(noble));
        noble.Page = 0;
        Host.Step();
        noble.GetComponentInChildren<EventTrigger>().OnPointerClick(new PointerEventData(null));
        Host.Step();
        Assert.Equal("end", Shown(noble));
    }

    [Fact]
    public void ReaderPageCountRoundsUpAndPageIgnoresOutOfRange()
    {
        // Three lines fit a page: 24 lines make 8 pages.
        var reader = Reader(Lines(24), 3);
        // Eight pages over three views round up to 3.
        Assert.True(Laid(() => reader.pageCount == 3));
        // Out-of-range values are ignored: 3 leaves page 0 and -1 leaves page 2, so the valid
        // range is 0 to pageCount − 1.
        reader.page = 3;
        Assert.Equal(0, reader.page);
        reader.page = 2;
        reader.page = -1;
        Assert.Equal(2, reader.page);
    }

    [Fact]
    public void NobleSpreadCountRoundsUp()
    {
        // One line a page: 8 pages over 3 columns make 3 spreads.
        var noble = Noble(Lines(8));
        // Setting Page inside the poll retries until layout reaches spread 2, whose two columns
        // hold line6 and line7.
        Assert.True(Laid(() => { noble.Page = 2; return Shown(noble) == "line6|line7"; }));
        noble.GoToNextPage();
        Assert.Equal(2, noble.Page);
    }

    [Fact]
    public void NobleSpreadShowsEveryColumnAndTheLastItsRemainingOne()
    {
        // Long pages: frames run while the layout thread adds the next page.
        var noble = Noble(Lines(1200), 2, 20000f);
        Assert.True(Laid(() => noble.PageCount == 2));
        Host.Step();
        Assert.Equal(2, noble.GetComponentsInChildren<TextPane>().Length);
        noble.Page = 1;
        Assert.True(Laid(() => Shown(noble).EndsWith("line1199")));
        // Page 1 is the last spread and has one column left, so moving on keeps Page at 1 with a
        // single pane.
        noble.GoToNextPage();
        Host.Step();
        Assert.Equal(1, noble.Page);
        Assert.Single(noble.GetComponentsInChildren<TextPane>());
    }

    [Fact]
    public void TabWithoutAGlyphAdvancesThePen()
    {
        var reader = Reader("Name:\tAda\nAge:\t36", 1);
        Assert.True(Laid(() => reader.pageCount == 1));
        Host.Step();
        Assert.Equal("Name:AdaAge:36", Shown(reader));
        // Character i owns vertices 4i to 4i + 3, so vertex 17 belongs to ':' (i = 4) and vertex
        // 20 to 'A' (i = 5); the tab draws no quad.
        var corners = reader.targets[0].GetComponent<MeshFilter>().mesh.vertices;
        // From the right of ':' to the left of 'A': two em of 0.05.
        Assert.Equal(0.1f, corners[20].x - corners[17].x, 4);
    }

    [Fact]
    public void StretchedNobleTextPaneTakesItsRealHeight()
    {
        var noble = Noble("line0", 1);
        var rect = noble.GetComponent<RectTransform>();
        // Stretch anchors with a zero sizeDelta inside a parent frame: the pane must take its
        // height of 100 from the resolved rect, not from sizeDelta.
        rect.SetParent(Make<RectTransform>("frame"), false);
        rect.anchorMin = new Vector2(0, 0);
        rect.anchorMax = new Vector2(1, 1);
        rect.sizeDelta = new Vector2(0, 0);
        Assert.True(Laid(() => Shown(noble) == "line0"));
        Assert.Equal(100f, noble.GetComponentInChildren<TextPane>().rectTransform.rect.height);
    }

    [Fact]
    public void NobleTextWithNoColumnsShowsOne()
    {
        var noble = Noble("line0", 1);
        // A column count of 0 is treated as one column.
        noble.style.columnCount = 0;
        Assert.True(Laid(() => Shown(noble) == "line0"));
    }

    [Fact]
    public void PageWithAnImageStillStartsAtTheTopLine()
    {
        // The image sits on the last line, which moves to page 1; that page's first vertex must be
        // at the same height as page 0's.
        var noble = Noble(Lines(5) + "\nab<img material=\"Storm\" width=\"0.2\"/>cd", 1, 200f);
        Assert.True(Laid(() => noble.PageCount == 2));
        Host.Step();
        var top = Corners(noble)[0].y;
        noble.Page = 1;
        Host.Step();
        Assert.Equal(top, Corners(noble)[0].y);
    }

    [Fact]
    public void WrappedLineIsJustifiedToTheRightMargin()
    {
        var noble = Noble("aa bb cc", 1);
        var reader = Reader(string.Concat(Enumerable.Repeat("word ", 10)), 1);
        Assert.True(Laid(() => Shown(noble) != "" && reader.pageCount == 1));
        Host.Step();
        // Both views justify the wrapped line to the right edge: x = 50 for the 100-wide pane
        // centred on its pivot, and 0.5 for the reader's 1-wide bounds.
        Assert.Equal(50f, Corners(noble).Max(v => v.x));
        Assert.Equal(0.5f, reader.targets[0].GetComponent<MeshFilter>().mesh.vertices.Max(v => v.x), 4);
    }

    [Fact]
    public void NobleTextLaysOutAgainOnlyWhenItsTextChanges()
    {
        var noble = Noble("old");
        Assert.True(Laid(() => Shown(noble) == "old"));
        noble.text = "new";
        Assert.True(Laid(() => Shown(noble) == "new"));
        var pane = noble.GetComponentInChildren<TextPane>();
        // Frames without a text change must not rebuild, so the same pane instance survives.
        Host.Run(0.1f);
        Assert.Same(pane, noble.GetComponentInChildren<TextPane>());
    }

    [Theory]
    [InlineData(false, 1f, 0.3f)]
    [InlineData(true, 1f, 0.05f)]
    [InlineData(true, 0.1f, 0.3f)]
    public void ReaderWithoutFontOrRoomLogsAnErrorAndHasNoPage(bool font, float width, float height)
    {
        var reader = Reader("text", 1);
        if (!font) reader.font = null;
        reader.bounds = new Bounds { size = new Vector3(width, height, 0f) };
        Host.Run(0.1f);
        Assert.Equal(0, reader.pageCount);
        Assert.Contains(Host.Logs, l => l.StartsWith("Error: Reader Text"));
    }

    [Fact]
    public void MarkupSplitsRunsByStyleAndLink()
    {
        var runs = SourceModel.Parse("a<b>b<i>c</i></b><a href=\"#m\">d</a>").TextRuns;
        // Styles nest, so c inside both b and i is BoldAndItalic, and the link's href '#m' is kept
        // as the run's command.
        Assert.Equal("a Normal ,b Bold ,c BoldAndItalic ,d Normal #m", string.Join(",", runs.Select(r => new string(r.content) + " " + r.fontStyle + " " + r.command)));
    }

    [Fact]
    public void MarkerAndImageTakeTheIndexOfTheNextCharacter()
    {
        var model = SourceModel.Parse("a\r\n<marker name=\"m\"/>b<img material=\"Storm\"/>c");
        // \r\n counts as one character and tags take none: a is 0, the line break 1, b 2 and c 3,
        // so the marker gets 2 and the image 3.
        Assert.Equal(2, model.Markers[0].character);
        Assert.Equal(3, model.Images[0].character);
    }

    [Theory]
    [InlineData("width=\"0.4\"", 0.4f, 0.4f)]
    [InlineData("height=\"0.3\"", 0.3f, 0.3f)]
    [InlineData("", 1f, 1f)]
    [InlineData("width=\"0.2\" height=\"0.6\"", 0.2f, 0.6f)]
    public void ImageSizeCopiesAMissingSideAndMissingMaterialGetsAPlaceholder(string size, float width, float height)
    {
        var image = SourceModel.Parse("<img material=\"Nope\" " + size + "/>").Images[0];
        Assert.Equal(width, image.width);
        Assert.Equal(height, image.height);
        // A missing side copies the given one, no size gives 1 by 1, and the unknown material
        // 'Nope' is replaced by one that keeps the name.
        Assert.Equal("Nope", image.material.name);
    }

    [Theory]
    [InlineData("<u>x</u>")]
    [InlineData("<marker/>x")]
    [InlineData("<img width=\"1\"/>x")]
    [InlineData("<img material=\"m\" width=\"wide\"/>x")]
    public void TagNotUnderstoodStaysText(string markup)
    {
        Assert.Equal(markup, new string(Assert.Single(SourceModel.Parse(markup).TextRuns).content));
    }
}
