/// <summary>
/// Where an amount of a currency came from; TakeOut spends from the lowest code first.
/// </summary>
public enum ePropertyCode
{
    FREE_GAME = 0,
    PAID = 1,
}
