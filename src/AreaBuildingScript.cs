using UnityEngine;

public class AreaBuildingScript : MonoBehaviour
{
    public AreaManager AM;

    public int Building_ID;
    public int BuildingType; //1 to 10
    public int OwnedByFamily; //0 nobody, 1 the player, 2 to 4 the other families
    public int Guards; //1 to 5
    public int GuardsLevel; //1 to 4
    public int ProducedMoney; //Each payday

    /// <summary>
    /// Adds what this building produces to AM.TotalIncome. Unless Check is set, the player is paid
    /// it too.
    /// </summary>
    public void AddProducedMoney(bool Check)
    {
        AM.TotalIncome += ProducedMoney;
        if (!Check)
        {
            PlayerPrefs.SetInt("Money", PlayerPrefs.GetInt("Money") + ProducedMoney);
        }
    }

    /// <summary>
    /// The attacker's guards times their level against this building's. The higher side wins and a
    /// tie holds for the defender. The winner takes the building with its guards and level.
    /// </summary>
    public void Battle(int Family, int Guards, int GuardsLevel, bool PlayerIsAttacking)
    {
        if (Guards * GuardsLevel > this.Guards * this.GuardsLevel)
        {
            if (OwnedByFamily == 1)
            {
                AM.BuildingsLost++;
            }
            OwnedByFamily = Family;
            this.Guards = Guards;
            this.GuardsLevel = GuardsLevel;
        }
    }
}
