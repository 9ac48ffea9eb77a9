using UnityEngine;

/// <summary>
/// Builds what the editor's scene holds for AreaManager, wired as the inspector would wire it.
/// </summary>
public static class Scene
{
    // ID, type, owner, guards, guard level, produced money
    static readonly int[,] Buildings =
    {
        { 1, 1, 0, 1, 1, 400 },
        { 2, 2, 0, 2, 1, 650 },
        { 3, 1, 1, 2, 2, 1200 },
        { 4, 3, 1, 1, 1, 900 },
        { 5, 5, 1, 3, 2, 2500 },
        { 6, 2, 2, 3, 2, 700 },
        { 7, 4, 3, 4, 3, 1800 },
        { 8, 6, 4, 2, 1, 1100 },
    };

    public static AreaManager Build()
    {
        GameObject UIRoot = new GameObject("UI Root");
        // The popup label gets its own object, so the tests can find it by name while
        // HUD_CameraScript writes to it.
        UIRoot.AddComponent<HUD_CameraScript>().PopUpLabel = new GameObject("PopUpLabel").AddComponent<UILabel>();
        // These two labels are only created here and are never stored in a field, so they are
        // reached by their names.
        new GameObject("HousesLabel").AddComponent<UILabel>();
        new GameObject("IncomeLabel").AddComponent<UILabel>();

        GameObject Manager = new GameObject("AreaManager");
        AreaManager AM = Manager.AddComponent<AreaManager>();
        AM.saves = Manager.AddComponent<Save_score>();
        AM.MCS = Manager.AddComponent<MainCarScript>();
        AM.TS = Manager.AddComponent<TutorialScript>();
        AM.PaymentTimer = new GameObject("PaymentTimer").AddComponent<UILabel>();

        // The player (owner 1) gets IDs 3, 4 and 5, so the player's income is 1200 + 900 + 2500 =
        // 4600.
        for (int i = 0; i < Buildings.GetLength(0); i++)
        {
            AreaBuildingScript Building = new GameObject("Building " + Buildings[i, 0]).AddComponent<AreaBuildingScript>();
            Building.AM = AM;
            Building.Building_ID = Buildings[i, 0];
            Building.BuildingType = Buildings[i, 1];
            Building.OwnedByFamily = Buildings[i, 2];
            Building.Guards = Buildings[i, 3];
            Building.GuardsLevel = Buildings[i, 4];
            Building.ProducedMoney = Buildings[i, 5];
        }
        return AM;
    }
}
