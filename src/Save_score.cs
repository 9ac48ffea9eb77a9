using UnityEngine;

public class Save_score : MonoBehaviour
{
    // While set, nothing counts down and no payday runs.
    public bool Pause;
    // The ID of the building that AreaManager.CheckForBuildingType found last.
    public int CheckedBuilingID;
}
