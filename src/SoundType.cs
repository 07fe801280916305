/// <summary>
/// Eight kinds of sound; Star, the first, is the enum's default value.
/// </summary>
public enum SoundType {
    Star,
    Walk,
    Boom,
    BlueButton,
    GreenButton,
    YellowButton,
    CandyUp,
    BlowGum
}
