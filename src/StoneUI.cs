using UnityEngine;

/// <summary>
/// One stone icon of the HUD. It dims when its stone is thrown, is tinted for a good or a failed
/// throw, and returns to plain white for the next end.
/// </summary>
public class StoneUI : MonoBehaviour
{
    public Color goodColor;
    public Color badColor;

    public void FadeStoneImage()
    {
        GetComponent<UnityEngine.UI.Image>().color = new Color(1, 1, 1, 0.5f);
    }

    public void GoodTurn()
    {
        GetComponent<UnityEngine.UI.Image>().color = goodColor;
    }

    public void BadTurn()
    {
        GetComponent<UnityEngine.UI.Image>().color = badColor;
    }

    public void ResetState()
    {
        GetComponent<UnityEngine.UI.Image>().color = Color.white;
    }
}
