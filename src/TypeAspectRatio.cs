/// <summary>
/// The screen shapes the scenes are laid out for.
/// </summary>
public enum TypeAspectRatio {
    None,
    Aspect4x3,
    Aspect3x2,
    Aspect16x9
}
