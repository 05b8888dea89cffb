/*
 * Tests for a Chamber cell whose type is held both as one of three materials, A, B and C, and as
 * layer 8, 9 or 10. Build places a Chamber with a MeshRenderer showing the material for the given
 * type, assigns the same materials and a hover shader, then steps once. The tests call SwitchType,
 * Hover and Reset and compare the returned layer, the object's layer and the renderer's material.
 */
using UnityEngine;
using Xunit;

public class ChamberTests : Scene
{
    /// <summary>
    /// Index i in types pairs with layer 8 + i, the mapping both tests check.
    /// </summary>
    Material[] types = { new Material(Shader.Find("A")), new Material(Shader.Find("B")), new Material(Shader.Find("C")) };
    Chamber cell;
    Renderer look;

    /// <summary>
    /// type indexes types; after the step the cell's layer is expected to be 8 + type.
    /// </summary>
    void Build(int type)
    {
        Host.Build(() =>
        {
            cell = Make<Chamber>();
            look = cell.gameObject.AddComponent<MeshRenderer>();
            look.sharedMaterial = types[type];
            cell.A = types[0];
            cell.B = types[1];
            cell.C = types[2];
            cell.hoverShader = Shader.Find("Hover");
        });
        Host.Step();
    }

    [Fact]
    public void ClicksCycleTheTypeHoverAndResetRestore()
    {
        Build(1);
        // Starting at type 1 (B, layer 9), a click with true moves to C and layer 10.
        Assert.Equal(9, cell.gameObject.layer);
        Assert.Equal(10, cell.SwitchType(true));
        Assert.Same(types[2], look.sharedMaterial);
        // Hover returns the current layer and puts the hover shader on the material; un-hovering
        // restores the C material, not the starting B.
        Assert.Equal(10, cell.Hover(true));
        Assert.Same(cell.hoverShader, look.sharedMaterial.shader);
        cell.Hover(false);
        Assert.Same(types[2], look.sharedMaterial);
        // Reset goes back to the type the cell had when built, B on layer 9, not to the last
        // clicked type.
        cell.Reset();
        Assert.Equal(9, cell.gameObject.layer);
        Assert.Same(types[1], look.sharedMaterial);
    }

    /// <summary>
    /// true steps forward through 8, 9, 10 and wraps to 8, and false steps backward. For example,
    /// start 0 with false goes to 10, and start 2 with true goes to 8.
    /// </summary>
    [Theory]
    [InlineData(0, true, 9)]
    [InlineData(0, false, 10)]
    [InlineData(1, true, 10)]
    [InlineData(1, false, 8)]
    [InlineData(2, true, 8)]
    [InlineData(2, false, 9)]
    public void EachClickStepsOnceAlongTheCycle(int start, bool left, int layer)
    {
        Build(start);
        Assert.Equal(layer, cell.SwitchType(left));
        Assert.Equal(layer, cell.gameObject.layer);
        // layer - 8 turns the returned layer back into the index of the expected material.
        Assert.Same(types[layer - 8], look.sharedMaterial);
        cell.Reset();
        Assert.Equal(start + 8, cell.gameObject.layer);
        Assert.Same(types[start], look.sharedMaterial);
    }
}
