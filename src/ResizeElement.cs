using UnityEngine;

/// <summary>
/// An element of a scene and the scale it takes on each screen shape.
/// </summary>
[System.Serializable]
public class ResizeElement {
    public GameObject gameElement;
    public Vector3 scale4x3 = Vector3.one;
    public Vector3 scale3x2 = Vector3.one;
    public Vector3 scale16x9 = Vector3.one;

    public Vector3 GetScaleByAspectRatio(TypeAspectRatio aspectRatio)
    {
        switch (aspectRatio)
        {
            case TypeAspectRatio.Aspect4x3:
                return scale4x3;
            case TypeAspectRatio.Aspect16x9:
                return scale16x9;
            default:
                return scale3x2;
        }
    }
}
