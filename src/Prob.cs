/*
 * Turns a placed prop into debris. Initialize caches the lane handler, the child debris renderer
 * and the shared debris sprites, and hides the debris. InitializeTransform then puts the prop on
 * its lane, and Burst swaps the pivot visuals for a random debris sprite.
 */
using UnityEngine;

public class Prob : MonoBehaviour
{
    public GameObject PivotObj;
    public GameObject DebrisObj;
    
    public bool IsDestroyed { get; private set; }
    
    private SpriteRenderer debrisRenderer;
    private Sprite[] debrisSprites;
    private BattleLaneHandler laneHandler = null;
    
    #region Public Functions
    
    /// <summary>
    /// Must run before InitializeTransform and Burst, which read what it caches; it replaces any
    /// inspector DebrisObj with the child carrying DebrisMarker.
    /// </summary>
    public void Initialize()
    {
        laneHandler = GameHost.BattleLaneHandler;
        
        var marker = gameObject.GetComponentInChildren<DebrisMarker>();
        DebrisObj = marker.gameObject;
        debrisRenderer = DebrisObj.GetComponent<SpriteRenderer>();
        debrisSprites = App.Instance.FXElements.ProbDebris;
        
        DebrisObj.SetActive(false);
        IsDestroyed = false;
    }
    
    public void InitializeTransform(SpawnUnit spawnUnit, SpawnArea spawnArea)
    {
        var y = laneHandler[spawnUnit.OwnerLane].y;
        var pos = transform.position;
        pos.x = spawnArea.Center + spawnUnit.transform.position.x;
        pos.y = y;
        pos.z = 0;
        transform.position = pos;
        transform.localScale = Vector3.one * 10f;
    }
    
    public void Burst()
    {
        // IsDestroyed makes Burst act once; later calls play no sound and pick no new sprite.
        if (IsDestroyed)
        { return; }
        
        IsDestroyed = true;
        
        // Integer Random.Range excludes its upper bound, so the suffix is 1, 2 or 3.
        var sfx = "Battle_prop_exp0" + Random.Range(1, 4);
        GameHost.PlaySFX(eSFX_Priority.Normal, sfx);
        
        PivotObj.SetActive(false);
        
        var index = Random.Range(0, debrisSprites.Length);
        debrisRenderer.sprite = debrisSprites[index];
        debrisRenderer.sortingOrder = -6;
        DebrisObj.SetActive(true);
    }
    
    public void DestroyObject()
    {
        Destroy(gameObject);
    }
    
    #endregion
}
