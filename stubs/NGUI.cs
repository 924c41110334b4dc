// Stand-in for NGUI, written from its callers here: the widgets, a table that lays its children out in a row,
// and NGUITools.AddChild.
using UnityEngine;

public class UISprite : MonoBehaviour { }

public class UILabel : MonoBehaviour { public string text; }

public class UITable : MonoBehaviour
{
    public float cellWidth = 60;

    public void Reposition()
    {
        float x = 0;
        foreach (var child in transform.children)
            if (child.gameObject.activeSelf)
            {
                child.localPosition = new Vector3(x, 0, 0);
                x += cellWidth;
            }
    }
}

public static class NGUITools
{
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        var go = (GameObject)Object.Instantiate(prefab, Vector3.zero, new Quaternion());
        go.transform.parent = parent.transform;
        go.transform.localPosition = Vector3.zero;
        return go;
    }
}
