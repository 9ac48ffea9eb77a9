using UnityEngine;

public class HUD_CameraScript : MonoBehaviour
{
    public UILabel PopUpLabel;

    /// <summary>
    /// Shows Text on the popup. AreaManager passes string.Empty as SecondText, and nothing here
    /// uses it.
    /// </summary>
    public void OpenTextPopUp(string Text, string SecondText)
    {
        PopUpLabel.text = Text;
    }
}
