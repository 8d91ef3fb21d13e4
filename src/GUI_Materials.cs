using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Grays every Image on and under this object, inactive ones included, and gives them back their
/// default look.
/// </summary>
public class GUI_Materials : MonoBehaviour
{
    public Material grayMaterial;

    public void SetGrayShader()
    {
        Image[] images = GetComponentsInChildren<Image>(true);
        for (int i = 0; i < images.Length; i++)
        {
            images[i].material = grayMaterial;
        }
    }

    public void CancelGrayShader()
    {
        Image[] images = GetComponentsInChildren<Image>(true);
        for (int i = 0; i < images.Length; i++)
        {
            // A null material is the default UI material.
            images[i].material = null;
        }
    }
}
