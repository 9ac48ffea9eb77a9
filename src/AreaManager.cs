/*
 * Runs a timed payday cycle for a territory game. Update adds frame time to DayTimer, and once it
 * reaches MinutesPerDay minutes and the pause, popup and tutorial gates allow it, NextDay runs.
 * NextDay has rival families 2 to 4 each attack one random building of every other family. It then
 * rebuilds the per-family building lists and type counts through CheckFamilyBuildings, collects
 * family 1's income, refreshes the HUD labels and shows a summary popup. A separate per-second
 * countdown in Minutes and Seconds drives the on-screen timer and is resynchronized with DayTimer
 * only by SetupTimer, while PlayerPrefs carries the clock hour, the elapsed timer and the
 * per-family FD counters across sessions.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Random = UnityEngine.Random;

/// <summary>
/// Scene component that owns the day clock and the family building bookkeeping. saves, TS and
/// PaymentTimer are dereferenced on every Update, so they must be assigned in the Inspector.
/// </summary>
public class AreaManager : MonoBehaviour
{
    public Save_score saves;
    public MainCarScript MCS;
    public TutorialScript TS;

    /// <summary>
    /// Length of one payday cycle. Every threshold multiplies it by 60, so the default 5 gives 300
    /// seconds.
    /// </summary>
    public float MinutesPerDay = 5; //In minutes
    /// <summary>
    /// Seconds elapsed in the current cycle, counted up by Update. It can exceed the cycle length
    /// while a payday is held back.
    /// </summary>
    public float DayTimer;

    /// <summary>
    /// Highest family number Attacking loops to, starting at 2. Only families 2, 3 and 4 have
    /// attack code, so values above 4 add nothing and values below 2 skip all attacks.
    /// </summary>
    public int AmmountOfFamilies = 4;
    /// <summary>
    /// Cache of every building in the scene, filled by CheckFamilyBuildings on its first call that
    /// finds it empty.
    /// </summary>
    [HideInInspector] public AreaBuildingScript[] AllBuildings = new AreaBuildingScript[0];
    /// <summary>
    /// One list per owner value from 0 to 4, rebuilt from AllBuildings by CheckFamilyBuildings. A
    /// building with any other OwnedByFamily value lands in none of them.
    /// </summary>
    [HideInInspector] public List<AreaBuildingScript> Family_0_Buildings = new List<AreaBuildingScript>();
    [HideInInspector] public List<AreaBuildingScript> Family_1_Buildings = new List<AreaBuildingScript>();
    [HideInInspector] public List<AreaBuildingScript> Family_2_Buildings = new List<AreaBuildingScript>();
    [HideInInspector] public List<AreaBuildingScript> Family_3_Buildings = new List<AreaBuildingScript>();
    [HideInInspector] public List<AreaBuildingScript> Family_4_Buildings = new List<AreaBuildingScript>();

    /// <summary>
    /// Reset to zero at the start of every CollectProducedMoney call. Nothing in this class adds to
    /// it, so its value after that call comes from the AddProducedMoney calls.
    /// </summary>
    public int TotalIncome;

    public UILabel PaymentTimer;
    /// <summary>
    /// Displayed countdown, set by SetupTimer and decremented once per second in Update. It runs
    /// apart from DayTimer.
    /// </summary>
    private int Minutes;
    private int Seconds;
    /// <summary>
    /// Accumulates frame time until one second has passed for the countdown.
    /// </summary>
    private float TempTimer;

    /// <summary>
    /// Zeroed at the start of NextDay and shown in its popup. Nothing in this class increments it.
    /// </summary>
    [HideInInspector] public int BuildingsLost;

    /// <summary>
    /// Per-type counts of buildings owned by family 1 only, recomputed by CheckFamilyBuildings.
    /// </summary>
    [HideInInspector] public int OwnedBuildingType_1;
    [HideInInspector] public int OwnedBuildingType_2;
    [HideInInspector] public int OwnedBuildingType_3;
    [HideInInspector] public int OwnedBuildingType_4;
    [HideInInspector] public int OwnedBuildingType_5;
    [HideInInspector] public int OwnedBuildingType_6;
    [HideInInspector] public int OwnedBuildingType_7;
    [HideInInspector] public int OwnedBuildingType_8;
    [HideInInspector] public int OwnedBuildingType_9;
    [HideInInspector] public int OwnedBuildingType_10;

    /// <summary>
    /// Per-type counts across all buildings regardless of owner. Types outside 1 to 10 are not
    /// counted.
    /// </summary>
    public int TotalBuildingType_1;
    public int TotalBuildingType_2;
    public int TotalBuildingType_3;
    public int TotalBuildingType_4;
    public int TotalBuildingType_5;
    public int TotalBuildingType_6;
    public int TotalBuildingType_7;
    public int TotalBuildingType_8;
    public int TotalBuildingType_9;
    public int TotalBuildingType_10;

    private void Start()
    {
        // "DayTimer" in PlayerPrefs holds the clock hour of the last save or payday, not seconds.
        // If the hour has changed since then, or nothing was saved yet (-1), the session starts as
        // if a payday is due.
        if (PlayerPrefs.GetInt("DayTimer", -1) != DateTime.Now.Hour)
        {
            PlayerPrefs.SetInt("DayTimer", DateTime.Now.Hour);
            // One second past the cycle length, which is 301 with the default 5 minutes. The first
            // Update that passes the gates therefore runs NextDay, and SetupTimer below gets a
            // negative remainder and shows 00:00.
            DayTimer = (MinutesPerDay * 60) + 1;
            Debug.Log("HOURS NOT EQUAL");
        }
        else
        {
            // Resumes the elapsed seconds that SaveDayTimer stored in the same hour. A missing key
            // reads as 0 and starts a fresh cycle.
            DayTimer = PlayerPrefs.GetInt("CurrentTimer");
        }
        // Converts the starting DayTimer into the displayed minutes and seconds.
        SetupTimer();
    }

    private void Update()
    {
        // While the game is paused or the tutorial is active, neither the cycle nor the countdown
        // advances.
        if (!saves.Pause && !TS.TutorialIsActive)
        {
            DayTimer += Time.deltaTime;

            // Once the cycle is due, this check repeats every frame until the popup and tutorial
            // conditions allow the payday. DayTimer keeps growing meanwhile.
            if (DayTimer >= (MinutesPerDay * 60))
            {
                if (!saves.Pause && PlayerPrefs.GetInt("PopOpen") == 0)
                {
                    // Until the tutorial is marked finished, paydays are held back indefinitely.
                    if(PlayerPrefs.GetInt("TutorialFinished") == 1)
                    {
                        PlayerPrefs.SetInt("DayTimer", DateTime.Now.Hour);
                        DayTimer = 0;
                        NextDay();
                    }
                }
            }

            TempTimer += Time.deltaTime;
            // Runs once per accumulated second. Resetting TempTimer to 0 drops whatever fraction
            // went past one second.
            if (TempTimer >= 1)
            {
                TempTimer = 0;
                // At 00:00 the countdown holds until a held-back payday restarts it.
                if (Minutes > 0 || Seconds > 0)
                {
                    Seconds--;
                }
                // Borrows from the minutes when the seconds wrap, so 02:00 becomes 01:59.
                if (Seconds < 0)
                {
                    Seconds = 59;
                    Minutes--;
                }
            }

            // Zero-pads each part to two digits, so Minutes 3 and Seconds 7 show as 03:07. Minutes
            // of 10 or more are not padded.
            if (Minutes < 10)
            {
                if (Seconds < 10)
                {
                    PaymentTimer.text = "0" + Minutes + ":0" + Seconds;
                }
                else
                {
                    PaymentTimer.text = "0" + Minutes + ":" + Seconds;
                }
            }
            else
            {
                if (Seconds < 10)
                {
                    PaymentTimer.text = "" + Minutes + ":0" + Seconds;
                }
                else
                {
                    PaymentTimer.text = "" + Minutes + ":" + Seconds;
                }
            }
        }
    }

    /// <summary>
    /// Runs one payday. Attacking uses the family lists from the previous CheckFamilyBuildings
    /// call, so if none has run yet all lists are empty and no attacks happen. The lists are
    /// rebuilt after the attacks and before income is collected.
    /// </summary>
    public void NextDay()
    {
        Debug.Log("Next day!");

        BuildingsLost = 0;
        Attacking();
        CheckFamilyBuildings();
        // Collects income for family 1. UpdateLabels then repeats the rebuild and the collection
        // with Check set, and the TotalIncome shown in the popup is the value left by that second
        // collection.
        CollectProducedMoney(1);
        UpdateLabels();
        
        // Looks up the UI root by object name on every payday and formats the income with
        // TurnIntToString.
        GameObject.Find("UI Root").GetComponent<HUD_CameraScript>().OpenTextPopUp("New payment!" + "\n" + "The other families have been attacking, you lost " + BuildingsLost + " buildings." + "\n" + "You have to keep attacking to keep up your empire!" + "\n" + "Your empire made $" + TurnIntToString(TotalIncome), string.Empty);

        // Starts the next cycle and resynchronizes the countdown with DayTimer.
        PlayerPrefs.SetInt("DayTimer", DateTime.Now.Hour);
        DayTimer = 0;
        SetupTimer();
    }

    /// <summary>
    /// Rebuilds the lists, recomputes TotalIncome with the Check flag, then writes family 1's
    /// building count and income to labels found by object name.
    /// </summary>
    public void UpdateLabels()
    {
        CheckFamilyBuildings();
        CollectProducedMoney(1, true);

        GameObject.Find("HousesLabel").GetComponent<UILabel>().text = "" + Family_1_Buildings.Count;
        GameObject.Find("IncomeLabel").GetComponent<UILabel>().text = TurnIntToString(TotalIncome);
    }

    /// <summary>
    /// Only the family matching the argument is processed. Family 0, or any value outside 1 to 4,
    /// leaves TotalIncome at zero without calling any building. Check is passed unchanged to each
    /// AddProducedMoney call.
    /// </summary>
    public void CollectProducedMoney(int Family, bool Check = false)
    {
        TotalIncome = 0;
        if (Family == 1)
        {
            for (int i = 0; i < Family_1_Buildings.Count; i++)
            {
                Family_1_Buildings[i].AddProducedMoney(Check);
            }
        }

        if (Family == 2)
        {
            for (int i = 0; i < Family_2_Buildings.Count; i++)
            {
                Family_2_Buildings[i].AddProducedMoney(Check);
            }
        }

        if (Family == 3)
        {
            for (int i = 0; i < Family_3_Buildings.Count; i++)
            {
                Family_3_Buildings[i].AddProducedMoney(Check);
            }
        }

        if (Family == 4)
        {
            for (int i = 0; i < Family_4_Buildings.Count; i++)
            {
                Family_4_Buildings[i].AddProducedMoney(Check);
            }
        }
    }

    /// <summary>
    /// Rebuilds every list and counter from scratch, so repeated calls never double count.
    /// </summary>
    public void CheckFamilyBuildings()
    {
        Family_0_Buildings.Clear();
        Family_1_Buildings.Clear();
        Family_2_Buildings.Clear();
        Family_3_Buildings.Clear();
        Family_4_Buildings.Clear();

        OwnedBuildingType_1 = 0;
        OwnedBuildingType_2 = 0;
        OwnedBuildingType_3 = 0;
        OwnedBuildingType_4 = 0;
        OwnedBuildingType_5 = 0;
        OwnedBuildingType_6 = 0;
        OwnedBuildingType_7 = 0;
        OwnedBuildingType_8 = 0;
        OwnedBuildingType_9 = 0;
        OwnedBuildingType_10 = 0;

        TotalBuildingType_1 = 0;
        TotalBuildingType_2 = 0;
        TotalBuildingType_3 = 0;
        TotalBuildingType_4 = 0;
        TotalBuildingType_5 = 0;
        TotalBuildingType_6 = 0;
        TotalBuildingType_7 = 0;
        TotalBuildingType_8 = 0;
        TotalBuildingType_9 = 0;
        TotalBuildingType_10 = 0;

        // The scene search runs only while the cache is empty, so buildings that appear after the
        // first successful search are not included.
        if (AllBuildings.Length == 0)
        {
            AllBuildings = FindObjectsOfType(typeof(AreaBuildingScript)) as AreaBuildingScript[];
        }

        // Each building adds to one TotalBuildingType counter by its type and to one family list
        // by its owner. Only family 1 buildings also add to the per-type owned counts.
        for (int i = 0; i < AllBuildings.Length; i++)
        {
            if (AllBuildings[i].BuildingType == 1)
            {
                TotalBuildingType_1++;
            }
            if (AllBuildings[i].BuildingType == 2)
            {
                TotalBuildingType_2++;
            }
            if (AllBuildings[i].BuildingType == 3)
            {
                TotalBuildingType_3++;
            }
            if (AllBuildings[i].BuildingType == 4)
            {
                TotalBuildingType_4++;
            }
            if (AllBuildings[i].BuildingType == 5)
            {
                TotalBuildingType_5++;
            }
            if (AllBuildings[i].BuildingType == 6)
            {
                TotalBuildingType_6++;
            }
            if (AllBuildings[i].BuildingType == 7)
            {
                TotalBuildingType_7++;
            }
            if (AllBuildings[i].BuildingType == 8)
            {
                TotalBuildingType_8++;
            }
            if (AllBuildings[i].BuildingType == 9)
            {
                TotalBuildingType_9++;
            }
            if (AllBuildings[i].BuildingType == 10)
            {
                TotalBuildingType_10++;
            }

            if (AllBuildings[i].OwnedByFamily == 0)
            {
                Family_0_Buildings.Add(AllBuildings[i]);
            }
            if (AllBuildings[i].OwnedByFamily == 1)
            {
                Family_1_Buildings.Add(AllBuildings[i]);

                if (AllBuildings[i].BuildingType == 1)
                {
                    OwnedBuildingType_1++;
                }
                if (AllBuildings[i].BuildingType == 2)
                {
                    OwnedBuildingType_2++;
                }
                if (AllBuildings[i].BuildingType == 3)
                {
                    OwnedBuildingType_3++;
                }
                if (AllBuildings[i].BuildingType == 4)
                {
                    OwnedBuildingType_4++;
                }
                if (AllBuildings[i].BuildingType == 5)
                {
                    OwnedBuildingType_5++;
                }
                if (AllBuildings[i].BuildingType == 6)
                {
                    OwnedBuildingType_6++;
                }
                if (AllBuildings[i].BuildingType == 7)
                {
                    OwnedBuildingType_7++;
                }
                if (AllBuildings[i].BuildingType == 8)
                {
                    OwnedBuildingType_8++;
                }
                if (AllBuildings[i].BuildingType == 9)
                {
                    OwnedBuildingType_9++;
                }
                if (AllBuildings[i].BuildingType == 10)
                {
                    OwnedBuildingType_10++;
                }
            }
            if (AllBuildings[i].OwnedByFamily == 2)
            {
                Family_2_Buildings.Add(AllBuildings[i]);
            }
            if (AllBuildings[i].OwnedByFamily == 3)
            {
                Family_3_Buildings.Add(AllBuildings[i]);
            }
            if (AllBuildings[i].OwnedByFamily == 4)
            {
                Family_4_Buildings.Add(AllBuildings[i]);
            }
        }
    }

    /// <summary>
    /// Each rival family from 2 to 4 whose FD counter in PlayerPrefs is at most 0 attacks once per
    /// other family; a missing key reads as 0. The attacker picks a random building from that
    /// family's list, including unowned family 0 and the player's family 1, and starts a Battle
    /// with roughly a seven in ten chance. The lists are not rebuilt between attackers, so all of
    /// them choose from the same snapshot.
    /// </summary>
    public void Attacking()
    {
        for (int i = 2; i <= AmmountOfFamilies; i++)
        {
            int BuildingNumber;
            int GuardsIncrease;
            int GuardsLevelIncrease;

            //Family 2
            if (i == 2 && PlayerPrefs.GetInt("FD2") <= 0)
            {
                if (Family_0_Buildings.Count > 0)
                {
                    // Random.Range with int arguments excludes the upper bound, so the index stays
                    // inside the list.
                    BuildingNumber = Random.Range(0, Family_0_Buildings.Count);
                    // Attack strength is the target's Guards shifted by -1, 0 or +1, since the int
                    // range excludes 2, then clamped to 1..5. For example, Guards 5 with +1 gives
                    // 6, which is clamped to 5.
                    GuardsIncrease = Family_0_Buildings[BuildingNumber].Guards + Random.Range(-1, 2);
                    if (GuardsIncrease > 5)
                    {
                        GuardsIncrease = 5;
                    }
                    if (GuardsIncrease < 1)
                    {
                        GuardsIncrease = 1;
                    }
                    // The guard level gets the same random shift and is clamped to 1..4. For
                    // example, level 1 with -1 gives 0, which becomes 1.
                    GuardsLevelIncrease = Family_0_Buildings[BuildingNumber].GuardsLevel + Random.Range(-1, 2);
                    if (GuardsLevelIncrease > 4)
                    {
                        GuardsLevelIncrease = 4;
                    }
                    if (GuardsLevelIncrease < 1)
                    {
                        GuardsLevelIncrease = 1;
                    }
                    // If the roll fails, this target is simply skipped and the computed strength
                    // is discarded.
                    if (RandomBoolean(70))
                    {
                        // The attacking family number i is passed as the first argument.
                        Family_0_Buildings[BuildingNumber].Battle(i, GuardsIncrease, GuardsLevelIncrease, false);
                    }
                }

                if (Family_1_Buildings.Count > 0)
                {
                    BuildingNumber = Random.Range(0, Family_1_Buildings.Count);
                    GuardsIncrease = Family_1_Buildings[BuildingNumber].Guards + Random.Range(-1, 2);
                    if (GuardsIncrease > 5)
                    {
                        GuardsIncrease = 5;
                    }
                    if (GuardsIncrease < 1)
                    {
                        GuardsIncrease = 1;
                    }
                    GuardsLevelIncrease = Family_1_Buildings[BuildingNumber].GuardsLevel + Random.Range(-1, 2);
                    if (GuardsLevelIncrease > 4)
                    {
                        GuardsLevelIncrease = 4;
                    }
                    if (GuardsLevelIncrease < 1)
                    {
                        GuardsLevelIncrease = 1;
                    }
                    if (RandomBoolean(70))
                    {
                        Family_1_Buildings[BuildingNumber].Battle(i, GuardsIncrease, GuardsLevelIncrease, false);
                    }
                }

                // Family 2 skips its own list, and families 3 and 4 below do the same for theirs.
                if (Family_3_Buildings.Count > 0)
                {
                    BuildingNumber = Random.Range(0, Family_3_Buildings.Count);
                    GuardsIncrease = Family_3_Buildings[BuildingNumber].Guards + Random.Range(-1, 2);
                    if (GuardsIncrease > 5)
                    {
                        GuardsIncrease = 5;
                    }
                    if (GuardsIncrease < 1)
                    {
                        GuardsIncrease = 1;
                    }
                    GuardsLevelIncrease = Family_3_Buildings[BuildingNumber].GuardsLevel + Random.Range(-1, 2);
                    if (GuardsLevelIncrease > 4)
                    {
                        GuardsLevelIncrease = 4;
                    }
                    if (GuardsLevelIncrease < 1)
                    {
                        GuardsLevelIncrease = 1;
                    }
                    if (RandomBoolean(70))
                    {
                        Family_3_Buildings[BuildingNumber].Battle(i, GuardsIncrease, GuardsLevelIncrease, false);
                    }
                }

                if (Family_4_Buildings.Count > 0)
                {
                    BuildingNumber = Random.Range(0, Family_4_Buildings.Count);
                    GuardsIncrease = Family_4_Buildings[BuildingNumber].Guards + Random.Range(-1, 2);
                    if (GuardsIncrease > 5)
                    {
                        GuardsIncrease = 5;
                    }
                    if (GuardsIncrease < 1)
                    {
                        GuardsIncrease = 1;
                    }
                    GuardsLevelIncrease = Family_4_Buildings[BuildingNumber].GuardsLevel + Random.Range(-1, 2);
                    if (GuardsLevelIncrease > 4)
                    {
                        GuardsLevelIncrease = 4;
                    }
                    if (GuardsLevelIncrease < 1)
                    {
                        GuardsLevelIncrease = 1;
                    }
                    if (RandomBoolean(70))
                    {
                        Family_4_Buildings[BuildingNumber].Battle(i, GuardsIncrease, GuardsLevelIncrease, false);
                    }
                }
            }

            //Family 3
            if (i == 3 && PlayerPrefs.GetInt("FD3") <= 0)
            {
                if (Family_0_Buildings.Count > 0)
                {
                    BuildingNumber = Random.Range(0, Family_0_Buildings.Count);
                    GuardsIncrease = Family_0_Buildings[BuildingNumber].Guards + Random.Range(-1, 2);
                    if (GuardsIncrease > 5)
                    {
                        GuardsIncrease = 5;
                    }
                    if (GuardsIncrease < 1)
                    {
                        GuardsIncrease = 1;
                    }
                    GuardsLevelIncrease = Family_0_Buildings[BuildingNumber].GuardsLevel + Random.Range(-1, 2);
                    if (GuardsLevelIncrease > 4)
                    {
                        GuardsLevelIncrease = 4;
                    }
                    if (GuardsLevelIncrease < 1)
                    {
                        GuardsLevelIncrease = 1;
                    }
                    if (RandomBoolean(70))
                    {
                        Family_0_Buildings[BuildingNumber].Battle(i, GuardsIncrease, GuardsLevelIncrease, false);
                    }
                }

                if (Family_1_Buildings.Count > 0)
                {
                    BuildingNumber = Random.Range(0, Family_1_Buildings.Count);
                    GuardsIncrease = Family_1_Buildings[BuildingNumber].Guards + Random.Range(-1, 2);
                    if (GuardsIncrease > 5)
                    {
                        GuardsIncrease = 5;
                    }
                    if (GuardsIncrease < 1)
                    {
                        GuardsIncrease = 1;
                    }
                    GuardsLevelIncrease = Family_1_Buildings[BuildingNumber].GuardsLevel + Random.Range(-1, 2);
                    if (GuardsLevelIncrease > 4)
                    {
                        GuardsLevelIncrease = 4;
                    }
                    if (GuardsLevelIncrease < 1)
                    {
                        GuardsLevelIncrease = 1;
                    }
                    if (RandomBoolean(70))
                    {
                        Family_1_Buildings[BuildingNumber].Battle(i, GuardsIncrease, GuardsLevelIncrease, false);
                    }
                }

                if (Family_2_Buildings.Count > 0)
                {
                    BuildingNumber = Random.Range(0, Family_2_Buildings.Count);
                    GuardsIncrease = Family_2_Buildings[BuildingNumber].Guards + Random.Range(-1, 2);
                    if (GuardsIncrease > 5)
                    {
                        GuardsIncrease = 5;
                    }
                    if (GuardsIncrease < 1)
                    {
                        GuardsIncrease = 1;
                    }
                    GuardsLevelIncrease = Family_2_Buildings[BuildingNumber].GuardsLevel + Random.Range(-1, 2);
                    if (GuardsLevelIncrease > 4)
                    {
                        GuardsLevelIncrease = 4;
                    }
                    if (GuardsLevelIncrease < 1)
                    {
                        GuardsLevelIncrease = 1;
                    }
                    if (RandomBoolean(70))
                    {
                        Family_2_Buildings[BuildingNumber].Battle(i, GuardsIncrease, GuardsLevelIncrease, false);
                    }
                }

                if (Family_4_Buildings.Count > 0)
                {
                    BuildingNumber = Random.Range(0, Family_4_Buildings.Count);
                    GuardsIncrease = Family_4_Buildings[BuildingNumber].Guards + Random.Range(-1, 2);
                    if (GuardsIncrease > 5)
                    {
                        GuardsIncrease = 5;
                    }
                    if (GuardsIncrease < 1)
                    {
                        GuardsIncrease = 1;
                    }
                    GuardsLevelIncrease = Family_4_Buildings[BuildingNumber].GuardsLevel + Random.Range(-1, 2);
                    if (GuardsLevelIncrease > 4)
                    {
                        GuardsLevelIncrease = 4;
                    }
                    if (GuardsLevelIncrease < 1)
                    {
                        GuardsLevelIncrease = 1;
                    }
                    if (RandomBoolean(70))
                    {
                        Family_4_Buildings[BuildingNumber].Battle(i, GuardsIncrease, GuardsLevelIncrease, false);
                    }
                }
            }

            //Family 4
            if (i == 4 && PlayerPrefs.GetInt("FD4") <= 0)
            {
                if (Family_0_Buildings.Count > 0)
                {
                    BuildingNumber = Random.Range(0, Family_0_Buildings.Count);
                    GuardsIncrease = Family_0_Buildings[BuildingNumber].Guards + Random.Range(-1, 2);
                    if (GuardsIncrease > 5)
                    {
                        GuardsIncrease = 5;
                    }
                    if (GuardsIncrease < 1)
                    {
                        GuardsIncrease = 1;
                    }
                    GuardsLevelIncrease = Family_0_Buildings[BuildingNumber].GuardsLevel + Random.Range(-1, 2);
                    if (GuardsLevelIncrease > 4)
                    {
                        GuardsLevelIncrease = 4;
                    }
                    if (GuardsLevelIncrease < 1)
                    {
                        GuardsLevelIncrease = 1;
                    }
                    if (RandomBoolean(70))
                    {
                        Family_0_Buildings[BuildingNumber].Battle(i, GuardsIncrease, GuardsLevelIncrease, false);
                    }
                }

                if (Family_1_Buildings.Count > 0)
                {
                    BuildingNumber = Random.Range(0, Family_1_Buildings.Count);
                    GuardsIncrease = Family_1_Buildings[BuildingNumber].Guards + Random.Range(-1, 2);
                    if (GuardsIncrease > 5)
                    {
                        GuardsIncrease = 5;
                    }
                    if (GuardsIncrease < 1)
                    {
                        GuardsIncrease = 1;
                    }
                    GuardsLevelIncrease = Family_1_Buildings[BuildingNumber].GuardsLevel + Random.Range(-1, 2);
                    if (GuardsLevelIncrease > 4)
                    {
                        GuardsLevelIncrease = 4;
                    }
                    if (GuardsLevelIncrease < 1)
                    {
                        GuardsLevelIncrease = 1;
                    }
                    if (RandomBoolean(70))
                    {
                        Family_1_Buildings[BuildingNumber].Battle(i, GuardsIncrease, GuardsLevelIncrease, false);
                    }
                }

                if (Family_2_Buildings.Count > 0)
                {
                    BuildingNumber = Random.Range(0, Family_2_Buildings.Count);
                    GuardsIncrease = Family_2_Buildings[BuildingNumber].Guards + Random.Range(-1, 2);
                    if (GuardsIncrease > 5)
                    {
                        GuardsIncrease = 5;
                    }
                    if (GuardsIncrease < 1)
                    {
                        GuardsIncrease = 1;
                    }
                    GuardsLevelIncrease = Family_2_Buildings[BuildingNumber].GuardsLevel + Random.Range(-1, 2);
                    if (GuardsLevelIncrease > 4)
                    {
                        GuardsLevelIncrease = 4;
                    }
                    if (GuardsLevelIncrease < 1)
                    {
                        GuardsLevelIncrease = 1;
                    }
                    if (RandomBoolean(70))
                    {
                        Family_2_Buildings[BuildingNumber].Battle(i, GuardsIncrease, GuardsLevelIncrease, false);
                    }
                }

                if (Family_3_Buildings.Count > 0)
                {
                    BuildingNumber = Random.Range(0, Family_3_Buildings.Count);
                    GuardsIncrease = Family_3_Buildings[BuildingNumber].Guards + Random.Range(-1, 2);
                    if (GuardsIncrease > 5)
                    {
                        GuardsIncrease = 5;
                    }
                    if (GuardsIncrease < 1)
                    {
                        GuardsIncrease = 1;
                    }
                    GuardsLevelIncrease = Family_3_Buildings[BuildingNumber].GuardsLevel + Random.Range(-1, 2);
                    if (GuardsLevelIncrease > 4)
                    {
                        GuardsLevelIncrease = 4;
                    }
                    if (GuardsLevelIncrease < 1)
                    {
                        GuardsLevelIncrease = 1;
                    }
                    if (RandomBoolean(70))
                    {
                        Family_3_Buildings[BuildingNumber].Battle(i, GuardsIncrease, GuardsLevelIncrease, false);
                    }
                }
            }
        }

        // Each counter counts down once per payday after all attacks, whatever AmmountOfFamilies
        // is. For example, FD2 at 1 blocks family 2 this payday and then reaches 0, so family 2
        // attacks from the next payday on.
        if(PlayerPrefs.GetInt("FD2") > 0)
        {
            PlayerPrefs.SetInt("FD2", PlayerPrefs.GetInt("FD2") - 1);
        }
        if (PlayerPrefs.GetInt("FD3") > 0)
        {
            PlayerPrefs.SetInt("FD3", PlayerPrefs.GetInt("FD3") - 1);
        }
        if (PlayerPrefs.GetInt("FD4") > 0)
        {
            PlayerPrefs.SetInt("FD4", PlayerPrefs.GetInt("FD4") - 1);
        }
    }

    /// <summary>
    /// Converts the remaining cycle time into Minutes and Seconds. With MinutesPerDay 5 and
    /// DayTimer 70.4, Sec is (int)229.6 = 229, which gives Minutes 3 and Seconds 49, shown as
    /// 03:49.
    /// </summary>
    public void SetupTimer()
    {
        int Sec = (int)((MinutesPerDay * 60) - DayTimer);
        Minutes = 0;
        Seconds = 0;

        Debug.Log(MinutesPerDay);
        Debug.Log((MinutesPerDay * 60));
        Debug.Log(DayTimer);

        // Repeated subtraction gives whole minutes. Sec ends below 60 and becomes the seconds
        // part. A day already past its length (Sec below 0) shows 00:00.
        while (Sec >= 60)
        {
            Minutes += 1;
            Sec -= 60;

        }
        if (Sec > 0)
        {
            Seconds = Sec;
        }

        Debug.Log(Minutes);
        Debug.Log(Seconds);
    }

    /// <summary>
    /// Rolls an int from 0 to 99 and passes when the roll is at most Threshold. A threshold of 70
    /// therefore succeeds for 71 of the 100 values.
    /// </summary>
    bool RandomBoolean(int Threshold)
    {
        int value = Random.Range(0, 100);
        if (value <= Threshold)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Returns true if any building of the given type is in that family's list, and writes the
    /// Building_ID of the last match in list order to saves.CheckedBuilingID. With no match the
    /// field is left unchanged. Family 0 or values outside 1 to 4 always return false. It relies on
    /// lists filled by an earlier CheckFamilyBuildings call.
    /// </summary>
    public bool CheckForBuildingType(int Family, int Type)
    {
        bool TypeFound = false;
        if (Family == 1)
        {
            for (int i = 0; i < Family_1_Buildings.Count; i++)
            {
                if (Family_1_Buildings[i].BuildingType == Type)
                {
                    TypeFound = true;
                    saves.CheckedBuilingID = Family_1_Buildings[i].Building_ID;
                }
            }
        }

        if (Family == 2)
        {
            for (int i = 0; i < Family_2_Buildings.Count; i++)
            {
                if (Family_2_Buildings[i].BuildingType == Type)
                {
                    TypeFound = true;
                    saves.CheckedBuilingID = Family_2_Buildings[i].Building_ID;
                }
            }
        }

        if (Family == 3)
        {
            for (int i = 0; i < Family_3_Buildings.Count; i++)
            {
                if (Family_3_Buildings[i].BuildingType == Type)
                {
                    TypeFound = true;
                    saves.CheckedBuilingID = Family_3_Buildings[i].Building_ID;
                }
            }
        }

        if (Family == 4)
        {
            for (int i = 0; i < Family_4_Buildings.Count; i++)
            {
                if (Family_4_Buildings[i].BuildingType == Type)
                {
                    TypeFound = true;
                    saves.CheckedBuilingID = Family_4_Buildings[i].Building_ID;
                }
            }
        }

        return TypeFound;
    }

    /// <summary>
    /// Inserts dots as thousands separators when the string is 4 to 9 characters long. For example,
    /// 1234567 becomes 1.234.567: the first dot goes at index 1, then the second at index 5 once
    /// the string has grown by one. Shorter and longer strings are returned unchanged, and a
    /// leading minus sign counts toward the length.
    /// </summary>
    string TurnIntToString(int Number)
    {
        string TurnString = Number.ToString();

        if (TurnString.Length == 4)
        {
            TurnString = TurnString.Insert(1, ".");
        }
        else if (TurnString.Length == 5)
        {
            TurnString = TurnString.Insert(2, ".");
        }
        else if (TurnString.Length == 6)
        {
            TurnString = TurnString.Insert(3, ".");
        }
        else if (TurnString.Length == 7)
        {
            TurnString = TurnString.Insert(1, ".");
            TurnString = TurnString.Insert(5, ".");
        }
        else if (TurnString.Length == 8)
        {
            // The second insert position accounts for the dot already added, so 12345678 becomes
            // 12.345678 and then 12.345.678.
            TurnString = TurnString.Insert(2, ".");
            TurnString = TurnString.Insert(6, ".");
        }
        else if (TurnString.Length == 9)
        {
            TurnString = TurnString.Insert(3, ".");
            TurnString = TurnString.Insert(7, ".");
        }

        return TurnString;
    }

    /// <summary>
    /// Stores the current clock hour and the elapsed seconds truncated to int, and Start resumes
    /// them only in that same hour. For example, quitting at 14:20 with 120.7 elapsed stores 14 and
    /// 120. A relaunch at 14:50 resumes at 120, while one at 15:05 makes a payday due.
    /// </summary>
    public void SaveDayTimer()
    {
        PlayerPrefs.SetInt("DayTimer", DateTime.Now.Hour);
        PlayerPrefs.SetInt("CurrentTimer", (int)DayTimer);
    }

    /// <summary>
    /// Unity message called when the application exits, so cycle progress persists between
    /// sessions.
    /// </summary>
    public void OnApplicationQuit()
    {
        SaveDayTimer();
    }
}
