using UnityEngine;

public static class GameObjectCreator
{
    public static GameObject MakeEmptyGameObject(string name, Transform parent, Vector2 localPos)
    {
        GameObject newObj = new GameObject(name);
        newObj.transform.SetParent(parent, false);
        newObj.transform.localPosition = localPos;
        return newObj;
    }

    /// <summary>
    /// A copy of the source beside it, under the same parent.
    /// </summary>
    public static GameObject MakeBro(GameObject source, float scale)
    {
        GameObject bro = Object.Instantiate(source, source.transform.parent);
        bro.transform.localScale = Vector3.one * scale;
        return bro;
    }
}
