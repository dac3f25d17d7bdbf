/// <summary>
/// Enum with no named members; default(eSkillType) is zero.
/// </summary>
public enum eSkillType
{
}
