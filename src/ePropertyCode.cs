/// <summary>
/// Where an amount of a currency came from; TakeOut spends the lowest value first.
/// </summary>
public enum ePropertyCode
{
    FREE_GAME = 0,
    PAID = 1,
}
