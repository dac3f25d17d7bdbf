/// <summary>
/// A sound effect type; its only member is UI.
/// </summary>
public enum eSFXType
{
    UI,
}
