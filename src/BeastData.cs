/// <summary>
/// Holds one beast's ID, serial, lock flag, grid cell and stamina; writing Stamina calls
/// GameHost.ReloadBattleBeastStamina while the beast is in UserProperty.BeastSlots, and Role is
/// looked up in GameDB by ID.
/// </summary>
public class BeastData
{
    public ulong Serial;
    public int ID;
    public bool IsLock;
    public int GridX;
    public int GridY;

    public BeastData(int id, ulong serial, bool isLock = false, float stamina = 0f)
    {
        ID = id;
        Serial = serial;
        IsLock = isLock;
        // Sets the field rather than the property, so construction never triggers the battle
        // stamina reload.
        this.stamina = stamina;
    }

    private float stamina;
    public float Stamina
    {
        get { return stamina; }
        set
        {
            stamina = value;
            if(IsBattleMember == true)
                GameHost.ReloadBattleBeastStamina();
        }
    }

    public bool IsBattleMember
    {
        get
        {
            if (UserProperty.BeastSlots.ContainsValue(this) == true)
                return true;

            return false;
        }
    }

    public eBeastRole Role { get { return GameHost.GameDB.BeastDic[ID].Role; } }

    public void SetGrid(int x, int y)
    {
        GridX = x;
        GridY = y;
    }
}
