/// <summary>
/// The value App.CurrentScene holds; WorldPage sets World once the world is bound.
/// </summary>
public enum eScene
{
    Title,
    World,
}
