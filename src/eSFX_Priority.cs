/// <summary>
/// A sound effect priority; its only member is Normal.
/// </summary>
public enum eSFX_Priority
{
    Normal,
}
