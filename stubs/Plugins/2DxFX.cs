// Replacement for the 2DxFX sprite-effect plug-in.
using UnityEngine;

public class _2dxFX_Outline : MonoBehaviour
{
}

public class _2dxFX_GrayScale : MonoBehaviour
{
}
