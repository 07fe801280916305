using UnityEngine;

/// <summary>
/// A background picture and the tint it is shown with.
/// </summary>
[System.Serializable]
public class backElement {
    public Texture texture;
    public Color color;
}
