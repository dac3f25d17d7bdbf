/// <summary>
/// One level of the critical chance research tables.
/// </summary>
public class CriChanceDB
{
    public float AddChance;
}
