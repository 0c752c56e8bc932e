/*
 * Stores a flag's id and country name and switches its UI Image between half and full opacity.
 */
using UnityEngine;

public class FlagId : MonoBehaviour
{
    public int id;
    public string countryName;

    public void SetTransparacy()
    {
        GetComponent<UnityEngine.UI.Image>().color = new Color(1, 1, 1, 0.5f);
    }

    public void SetTransparacyBack()
    {
        GetComponent<UnityEngine.UI.Image>().color = new Color(1, 1, 1, 1f);
    }
}
