using UnityEngine;

public class Cyvotor_Tools
{
    public static void SetLayer(GameObject gameObject, int layer)
    {
        gameObject.layer = layer;
        Transform transform = gameObject.transform;
        for (int i = 0; i < transform.childCount; i++)
        {
            SetLayer(transform.GetChild(i).gameObject, layer);
        }
    }

    /// <summary>
    /// 2 fields give "mm:ss" (75 s is "01:15"), 3 give "hh:mm:ss"; the first field is not wrapped.
    /// </summary>
    public static string TimeString(int seconds, int fields)
    {
        if (fields == 3)
        {
            return string.Format("{0:00}:{1:00}:{2:00}", seconds / 3600, seconds / 60 % 60, seconds % 60);
        }
        return string.Format("{0:00}:{1:00}", seconds / 60, seconds % 60);
    }
}
