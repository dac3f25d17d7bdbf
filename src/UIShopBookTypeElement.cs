using UnityEngine;

/// <summary>
/// A shop row of two goods side by side, like the pages of an open book.
/// </summary>
public class UIShopBookTypeElement : MonoBehaviour
{
    public UIShopIAPPartItem ItemLeft;
    public UIShopIAPPartItem ItemRight;

    public void Initialize<T>() where T : Component
    {
        if (ItemLeft.GetComponent<T>() == null)
        {
            ItemLeft.gameObject.AddComponent<T>();
        }

        if (ItemRight.GetComponent<T>() == null)
        {
            ItemRight.gameObject.AddComponent<T>();
        }
    }
}
