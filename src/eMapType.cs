public enum eMapType
{
}
