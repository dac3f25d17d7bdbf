/// <summary>
/// Why a shop purchase failed, shown in the fail popup.
/// </summary>
public enum eResultShop
{
    NO_ID,
    DISCONNECT,
}
