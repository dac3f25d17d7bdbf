/*
 * Builds a troop record from predefined troop data and a prefab, copying size, role, fire type,
 * shot count and covered map types into privately set properties; IsSameRole compares the stored
 * role.
 */
using System.Collections.Generic;
using UnityEngine;

public class TroopDB
{
    public TroopDB(TroopPredefinedData troopData, GameObject prefab)
    {
        Prefab = prefab;
        Size = troopData.Size;
        Role = troopData.Role;
        FireType = troopData.FireType;
        OneTimeShootCount = troopData.OntTimeShootCount;
        // A new list is filled element by element, so later changes to the source list don't alter
        // this record.
        CoverageRegion = new List<eMapType>(troopData.CoverageRegion.Count);
        for (int i = 0; i<troopData.CoverageRegion.Count; ++i)
        {
            CoverageRegion.Add(troopData.CoverageRegion[i]);
        }
    }
    
    public GameObject Prefab { get; private set; }
    public List<eMapType> CoverageRegion { get; private set; }
    public eTroopSize Size { get; private set; }
    public eTroopRole Role { get; private set; }
    public eTroopFire FireType { get; private set; }
    public int OneTimeShootCount { get; private set; }

    public bool IsSameRole(eTroopRole targetRole)
    {
        return Role == targetRole;
    }
}
