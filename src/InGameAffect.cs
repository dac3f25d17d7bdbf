/*
 * Holds one shared affect state in a singleton created on first access, which also fetches the
 * beast generator at that point. Invincibility records the state and flags every beast the
 * generator lists at that moment. ApplyAffect lets a beast handled afterwards pick up the recorded
 * state. Invalidation clears it and unflags the listed beasts.
 */
using System.Collections.Generic;
 
public class InGameAffect
{
    enum EAffectCode
    {
        NONE,
        INVINCIBILITY,
    }

    static InGameAffect              m_Instance;
    EAffectCode                      m_eAffectCode;
    BattleBeastGenerator             m_kBeastGenerator;
    public InGameAffect() 
    {
    }
    public static InGameAffect Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new InGameAffect();
                // The generator is read once here, so it must exist before the first Instance
                // access, and a later replacement is not seen.
                m_Instance.Initialize();
            }
            return m_Instance;
        }
    }

    void Initialize()
    {
        m_kBeastGenerator = GameHost.BattleBeastGenerator;
    }

    /// <summary>
    /// A beast missing from the generator's list when Invincibility ran gets the effect only
    /// through this call.
    /// </summary>
    public void ApplyAffect(Beast kBeast)
    {
        if (m_eAffectCode == EAffectCode.INVINCIBILITY)
        {
            Invincibility(kBeast);
        }
    }

    public bool IsInvincibility()
    {
        return m_eAffectCode == EAffectCode.INVINCIBILITY;
    }

    public void Invincibility()
    {
        m_eAffectCode = EAffectCode.INVINCIBILITY;

        List<Beast> kBeasts = m_kBeastGenerator.GenerateBeasts;
        foreach (Beast beast in kBeasts)
        {
            Invincibility(beast);
        }
    }

    void Invincibility(Beast kBeast)
    {
        kBeast.Invincibility(true);
    }

    public void Invalidation()
    {
        // Cleared first, so any ApplyAffect call from now on does nothing.
        m_eAffectCode = EAffectCode.NONE;
        List<Beast> kBeasts = m_kBeastGenerator.GenerateBeasts;
        foreach (Beast beast in kBeasts)
        {
            beast.Invincibility(false);
        }
    }
}
