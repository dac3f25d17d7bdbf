/*
 * Pools copies of UILaneESCElement cloned from a sample under the same parent. Each one is handed
 * out with a beast icon set and is hidden again when taken back. Initialize must run before Pop or
 * Push, since it creates the pool and the icon source.
 */
using UnityEngine;
using UnityEngine.UI;

public class UILaneESCPool : MonoBehaviour {
    public UILaneESCElement Sample;

    ObjectPool<UILaneESCElement> pool;
    BeastElements db;

    public void Initialize() {
        db = App.Instance.BeastElements;

        // The values 8 and 1 are passed to ObjectPool as they stand; each new copy starts
        // inactive, at unit scale and zero local position.
        pool = new ObjectPool<UILaneESCElement>(8, 1, () => {
            var go = Instantiate(Sample.gameObject);
            go.transform.SetParent(Sample.transform.parent);
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = Vector3.zero;

            var element = go.GetComponent<UILaneESCElement>();

            go.SetActive(false);

            return element;
        });

        // The sample is hidden so it never shows as a live entry, while copies are still cloned
        // from it.
        Sample.gameObject.SetActive(false);
    }

    public UILaneESCElement Pop(int beastID) {
        var element = pool.Pop();

        element.Icon.sprite = db.GetLobbyBeastIconSprite(beastID);

        element.gameObject.SetActive(true);
        // Moving the entry to the last sibling puts it at the end of the parent's order.
        element.transform.SetAsLastSibling();

        return element;
    }

    public void Push(UILaneESCElement target) {
        target.gameObject.SetActive(false);

        pool.Push(target);
    }
}
