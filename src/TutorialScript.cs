using UnityEngine;

public class TutorialScript : MonoBehaviour
{
    // While set, AreaManager's Update does nothing.
    public bool TutorialIsActive;

    /// <summary>
    /// Ends the tutorial. From then on AreaManager may run paydays.
    /// </summary>
    public void EndTutorial()
    {
        TutorialIsActive = false;
        PlayerPrefs.SetInt("TutorialFinished", 1);
    }
}
