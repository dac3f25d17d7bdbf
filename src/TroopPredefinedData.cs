using System;
using System.Collections.Generic;

/// <summary>
/// A troop's fixed settings, copied into a TroopDB.
/// </summary>
[Serializable]
public class TroopPredefinedData
{
    public eTroopSize Size;
    public eTroopRole Role;
    public eTroopFire FireType;
    public int OntTimeShootCount;
    public List<eMapType> CoverageRegion = new List<eMapType>();
}
