/*
 * Tests for the six- and eight-sided die controllers, read through each controller's public state
 * field and its guiDisplay Text. Throw builds a die with a Rigidbody and an AudioSource, adds the
 * controller of type T and checks that it spins with an empty label. It then clicks the die
 * through OnMouseDown, sets its rotation and sends a collision with an object named by table. The
 * tests run the clock and compare the label and state for each landing orientation.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DieTests : Scene
{
    /// <summary>
    /// Reads a field named state by reflection, throwing if the component has none, and compares
    /// its value as text.
    /// </summary>
    static string State(Component c) { return c.GetType().GetField("state").GetValue(c).ToString(); }

    // Clicks the spinning die, then lands it turned by x and z on an object named table.
    static T Throw<T>(Text text, float x, float z, string table = "Table") where T : MonoBehaviour
    {
        var die = Go("die");
        die.AddComponent<Rigidbody>();
        die.AddComponent<AudioSource>();
        T c = null;
        // guiDisplay is set by reflection because T is only known to be a MonoBehaviour; the
        // assignment inside the call leaves the new controller in c.
        Host.Build(() => typeof(T).GetField("guiDisplay").SetValue(c = die.AddComponent<T>(), text));
        // Setting the label to ? first shows that the controller itself cleared it.
        text.text = "?";
        Host.Run(0.1f);
        Assert.Equal(("", "spinning"), (text.text, State(c)));
        die.SendMessage("OnMouseDown");
        Assert.Equal("throwing", State(c));
        // The click is expected to switch gravity on for the throw.
        Assert.True(die.GetComponent<Rigidbody>().useGravity);
        die.transform.rotation = Quaternion.Euler(x, 0, z);
        die.SendMessage("OnCollisionEnter", new Collision(Go(table)));
        return c;
    }

    [Theory]
    [InlineData(-90, 0, "1")]
    [InlineData(180, 0, "2")]
    [InlineData(0, 90, "3")]
    [InlineData(0, -70, "4")]
    [InlineData(0, 0, "5")]
    [InlineData(90, 0, "6")]
    [InlineData(0, -60, "x")]
    public void SixSidedDieReadsTheTopFace(float x, float z, string face)
    {
        var text = Txt();
        var die = Throw<DiceController>(text, x, z);
        // The reading is expected between 2.8 s and 3.1 s after landing, and the label stays empty
        // until then. A z tilt of -70 still reads 4, while -60 gives the error state with the
        // label set to x.
        Host.Run(2.8f);
        Assert.Equal(face == "x" ? "" : face, text.text);
        Host.Run(0.3f);
        Assert.Equal((face, face == "x" ? "error" : "finished"), (text.text, State(die)));
        // A click on a finished die sends it back to spinning.
        die.SendMessage("OnMouseDown");
        Assert.Equal("spinning", State(die));
    }

    [Fact]
    public void DieIsReadOnlyAtRestOnTheTable()
    {
        var text = Txt();
        // Landing on Floor leaves the die throwing with no reading even after 4 s.
        var die = Throw<DiceController>(text, 0, 0, "Floor");
        Host.Run(4f);
        Assert.Equal(("", "throwing"), (text.text, State(die)));
        die.SendMessage("OnCollisionEnter", new Collision(Go("Table")));
        // Moving the die a little every step keeps it from counting as at rest. Once it stops, 0.2
        // s is enough for the reading.
        for (int i = 0; i < 60; i++)
        {
            die.transform.position += Vector3.up * 0.01f;
            Host.Step();
        }
        Assert.Equal("", text.text);
        Host.Run(0.2f);
        Assert.Equal("5", text.text);
    }

    [Theory]
    [InlineData(-36.87f, 90, "1")]
    [InlineData(36.87f, 180, "2")]
    [InlineData(36.87f, 90, "3")]
    [InlineData(-36.87f, 180, "4")]
    [InlineData(36.87f, 0, "5")]
    [InlineData(-36.87f, -90, "6")]
    [InlineData(-36.87f, 0, "7")]
    [InlineData(36.87f, -90, "8")]
    [InlineData(-90, 0, "x")]
    public void EightSidedDieReadsTheTopFace(float x, float z, string face)
    {
        var text = Txt();
        var die = Throw<Dice8Controller>(text, x, z);
        Host.Run(3.1f);
        // The -90, 0 orientation matches no face, so it ends in error.
        Assert.Equal((face, face == "x" ? "error" : "finished"), (text.text, State(die)));
    }
}
