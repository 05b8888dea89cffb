// A plain stand-in for the third-party Unity package 2DxFX (sprite shader effects), only the
// members the game's scripts use: each effect keeps its shader values; nothing is rendered.
using UnityEngine;

public class _2dxFX_DestroyedFX : MonoBehaviour
{
    public float Destroyed;
}

public class _2dxFX_Smoke : MonoBehaviour
{
    public float _Value2;
}

public class _2dxFX_Ghost : MonoBehaviour
{
    public float _offset;
    public float _ClipLeft;
    public float _ClipRight;
    public float _ClipUp;
    public float _ClipDown;
    public float _Alpha;
}

public class _2dxFX_DesintegrationFX : MonoBehaviour
{
    public float _Alpha;
    public float Desintegration;
}
