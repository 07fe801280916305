/// <summary>
/// How the gum block lies: Stand covers (x, y) and (x, y + 1); Flat covers (x - 1, y), (x, y),
/// (x - 1, y + 1) and (x, y + 1); XRotated covers (x - 1, y) and (x, y).
/// </summary>
public enum HeroStand {
    Stand,
    Flat,
    XRotated
}
