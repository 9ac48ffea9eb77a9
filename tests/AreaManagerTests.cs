using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

// Each test starts from an empty scene, built as the example builds it, and no PlayerPrefs file.
// The tests share the stand-in's scene and PlayerPrefs, so they stay in this one class.
public class AreaManagerTests
{
    AreaManager AM;
    /// <summary>
    /// These are filled in scene order, so index i holds the building with ID i+1.
    /// </summary>
    AreaBuildingScript[] Buildings;

    /// <summary>
    /// xUnit makes a new instance for each test, so this reset runs before every test, and seed 2
    /// makes the attack draws repeat from run to run.
    /// </summary>
    public AreaManagerTests()
    {
        File.Delete("PlayerPrefs.txt");
        Random.InitState(2);
        Time.deltaTime = 0.25f;
        NewScene();
    }

    void NewScene()
    {
        // FindObjectsOfType returns a new array, so removing objects from the scene inside this
        // loop is allowed.
        foreach (Object Old in Object.FindObjectsOfType(typeof(GameObject)))
        {
            Object.Destroy(Old);
        }
        AM = Scene.Build();
        Buildings = (AreaBuildingScript[])Object.FindObjectsOfType(typeof(AreaBuildingScript));
    }

    void Send(string Message)
    {
        AM.gameObject.SendMessage(Message);
    }

    void Play(float Seconds)
    {
        // Seconds is multiplied by 4 to get frames, e.g. Play(0.75f) sends 3 Updates and
        // Play(10.5f) sends 42.
        for (int i = 0; i < Seconds * 4; i++)
        {
            Send("Update");
        }
    }

    static string Label(string Name)
    {
        // This returns null until the label's text is first set, and the tests use null to mean
        // that nothing was shown.
        return GameObject.Find(Name).GetComponent<UILabel>().text;
    }

    int[] Owners()
    {
        return Buildings.Select(Building => Building.OwnedByFamily).ToArray();
    }

    [Theory]
    [InlineData(null, "05:00", true)]
    [InlineData(1, "05:00", true)]
    [InlineData(0, "02:50", false)]
    public void StartPaysAtOnceUnlessTheSavedHourIsThisOne(int? HoursSinceSave, string Countdown, bool Paid)
    {
        if (HoursSinceSave != null)
        {
            // Saves an hour that many hours back, wrapping around midnight, e.g. hour 0 minus 1
            // gives (0 + 24 - 1) % 24 = 23. Only a save from this same hour is expected to resume
            // CurrentTimer: 300 - 130 = 170 s shows as 02:50, with no payday.
            PlayerPrefs.SetInt("DayTimer", (DateTime.Now.Hour + 24 - HoursSinceSave.Value) % 24);
            PlayerPrefs.SetInt("CurrentTimer", 130);
        }
        Send("Start");
        AM.TS.EndTutorial();
        Play(0.25f);
        Assert.Equal(Paid, Label("PopUpLabel") != null);
        Assert.Equal(Countdown, Label("PaymentTimer"));
    }

    /// <summary>
    /// For example, 5 minutes is 300 s, and with 120 + 1 s gone 179 s are left, shown as 02:59.
    /// Likewise, 20 minutes is 1200 s, and with 595 + 1 s gone 604 s are left, shown as 10:04.
    /// </summary>
    [Theory]
    [InlineData(5, 120, "02:59")]
    [InlineData(5, 295, "00:04")]
    [InlineData(20, 0, "19:59")]
    [InlineData(20, 595, "10:04")]
    public void CountdownStepsEachSecondWithTwoDigitParts(float MinutesPerDay, int CurrentTimer, string Shown)
    {
        PlayerPrefs.SetInt("DayTimer", DateTime.Now.Hour);
        PlayerPrefs.SetInt("CurrentTimer", CurrentTimer);
        AM.MinutesPerDay = MinutesPerDay;
        Send("Start");
        Play(1);
        Assert.Equal(Shown, Label("PaymentTimer"));
    }

    [Theory]
    [InlineData("Pause", false)]
    [InlineData("TutorialIsActive", false)]
    [InlineData("PopOpen", true)]
    [InlineData("TutorialFinished 0", true)]
    public void PaydayIsHeldBack(string Hold, bool CountdownMoves)
    {
        Send("Start");
        if (Hold != "TutorialFinished 0")
        {
            AM.TS.EndTutorial();
        }
        AM.saves.Pause = Hold == "Pause";
        AM.TS.TutorialIsActive = Hold == "TutorialIsActive";
        PlayerPrefs.SetInt("PopOpen", Hold == "PopOpen" ? 1 : 0);
        Play(2);
        Assert.Null(Label("PopUpLabel"));
        // The test expects Pause and TutorialIsActive to stop the countdown too, while PopOpen and
        // an unfinished tutorial only hold back the payday.
        Assert.Equal(CountdownMoves, Label("PaymentTimer") != null);
    }

    [Fact]
    public void PaydayRunsOnceTheDayHasRunOut()
    {
        PlayerPrefs.SetInt("DayTimer", DateTime.Now.Hour);
        // With 299 of 300 seconds gone, three frames still fall short, and the fourth reaches the
        // end of the day.
        PlayerPrefs.SetInt("CurrentTimer", 299);
        PlayerPrefs.SetInt("TutorialFinished", 1);
        Send("Start");
        Play(0.75f);
        Assert.Null(Label("PopUpLabel"));
        Play(0.25f);
        Assert.StartsWith("New payment!", Label("PopUpLabel"));
    }

    [Fact]
    public void PaydayTellsLossesAndIncomeAndRestartsTheCountdown()
    {
        Send("Start");
        AM.TS.EndTutorial();
        Play(300.25f);
        int[] Before = Owners();
        int Money = PlayerPrefs.GetInt("Money");
        // The test expects exactly one more payday in these 300 seconds. A lost building is one
        // the player held in Before and no longer holds.
        Play(300);
        int Lost = Before.Where((Owner, i) => Owner == 1 && Owners()[i] != 1).Count();
        int Income = Buildings.Where(Building => Building.OwnedByFamily == 1).Sum(Building => Building.ProducedMoney);
        Assert.Equal(Money + Income, PlayerPrefs.GetInt("Money"));
        Assert.Equal("New payment!\nThe other families have been attacking, you lost " + Lost + " buildings.\nYou have to keep attacking to keep up your empire!\nYour empire made $" + Label("IncomeLabel"), Label("PopUpLabel"));
        Assert.Equal("" + AM.Family_1_Buildings.Count, Label("HousesLabel"));
        Assert.Equal("05:00", Label("PaymentTimer"));
    }

    [Fact]
    public void RivalsTakeThePlayersBuildingsAndTheLossesCount()
    {
        // Up to 20 rounds are played until a loss happens. Because the player starts with three
        // buildings, the count left should be 3 minus the losses.
        AM.CheckFamilyBuildings();
        for (int i = 0; i < 20 && AM.BuildingsLost == 0; i++)
        {
            AM.Attacking();
        }
        Assert.NotEqual(0, AM.BuildingsLost);
        Assert.Equal(3 - AM.BuildingsLost, Owners().Count(Owner => Owner == 1));
    }

    [Fact]
    public void AttackersAreClampedSoTheStrongestDefenderHolds()
    {
        // Every defender is set to 5 × 4 = 20, the top of the commented ranges, and only building
        // 1 is left at 1 × 1.
        foreach (AreaBuildingScript Building in Buildings)
        {
            Building.Guards = 5;
            Building.GuardsLevel = 4;
        }
        Buildings[0].Guards = 1;
        Buildings[0].GuardsLevel = 1;
        AM.CheckFamilyBuildings();
        for (int i = 0; i < 30; i++)
        {
            AM.Attacking();
        }
        Assert.NotEqual(0, Buildings[0].OwnedByFamily);
        // Buildings 2 to 8 are expected to keep their owners, because attackers are clamped and a
        // tie holds.
        Assert.Equal(new[] { 0, 1, 1, 1, 2, 3, 4 }, Owners().Skip(1));
    }

    [Theory]
    [InlineData(2)]
    [InlineData(3)]
    [InlineData(4)]
    public void AFamilyWithFDLeftWaitsAndItsCountDrops(int Family)
    {
        for (int Other = 2; Other <= 4; Other++)
        {
            // The chosen family's FD is set to 1 and the others to 100. The first round is
            // expected to change no owner and to drop that FD to 0, after which only that family
            // takes buildings.
            PlayerPrefs.SetInt("FD" + Other, Other == Family ? 1 : 100);
        }
        int[] Before = Owners();
        AM.CheckFamilyBuildings();
        AM.Attacking();
        Assert.Equal(Before, Owners());
        Assert.Equal(0, PlayerPrefs.GetInt("FD" + Family));
        for (int i = 0; i < 10; i++)
        {
            AM.Attacking();
        }
        Assert.Equal(Before.Select((Owner, i) => Owners()[i] == Owner ? Owner : Family), Owners());
        Assert.NotEqual(Before, Owners());
    }

    int[] Counts()
    {
        // The order is the five family list sizes, then owned-type counts 1 to 10, then total-type
        // counts 1 to 10.
        return new[]
        {
            AM.Family_0_Buildings.Count, AM.Family_1_Buildings.Count, AM.Family_2_Buildings.Count, AM.Family_3_Buildings.Count, AM.Family_4_Buildings.Count,
            AM.OwnedBuildingType_1, AM.OwnedBuildingType_2, AM.OwnedBuildingType_3, AM.OwnedBuildingType_4, AM.OwnedBuildingType_5,
            AM.OwnedBuildingType_6, AM.OwnedBuildingType_7, AM.OwnedBuildingType_8, AM.OwnedBuildingType_9, AM.OwnedBuildingType_10,
            AM.TotalBuildingType_1, AM.TotalBuildingType_2, AM.TotalBuildingType_3, AM.TotalBuildingType_4, AM.TotalBuildingType_5,
            AM.TotalBuildingType_6, AM.TotalBuildingType_7, AM.TotalBuildingType_8, AM.TotalBuildingType_9, AM.TotalBuildingType_10,
        };
    }

    [Fact]
    public void RecountListsEachFamilyAndCountsEachType()
    {
        AM.CheckFamilyBuildings();
        // A second pass must give the same result as one pass, so the lists and counters must
        // restart on each pass. Owners 0,0,1,1,1,2,3,4 give the sizes 2,3,1,1,1, and types
        // 1,2,1,3,5,2,4,6 give the totals 2,2,1,1,1,1.
        AM.CheckFamilyBuildings();
        Assert.Equal(new[] { 2, 3, 1, 1, 1, 1, 0, 1, 0, 1, 0, 0, 0, 0, 0, 2, 2, 1, 1, 1, 1, 0, 0, 0, 0 }, Counts());
    }

    [Fact]
    public void RecountLeavesOwnersAndTypesOutsideTheirRangesOut()
    {
        int[] Types = { 7, 8, 9, 10, 11, 0, 7, 10 };
        int[] OwnedBy = { 1, 1, 1, 1, 1, 1, 5, -1 };
        for (int i = 0; i < Buildings.Length; i++)
        {
            Buildings[i].BuildingType = Types[i];
            Buildings[i].OwnedByFamily = OwnedBy[i];
        }
        AM.CheckFamilyBuildings();
        // Owners 5 and -1 are left out of every family list but still count toward the totals,
        // e.g. type 7 twice. Types 11 and 0 stay in family 1's list but add to no type counter.
        Assert.Equal(new[] { 0, 6, 0, 0, 0, 0, 0, 0, 0, 0, 0, 1, 1, 1, 1, 0, 0, 0, 0, 0, 0, 2, 1, 1, 2 }, Counts());
    }

    [Fact]
    public void PlayersBuildingsPayOutAndTheCheckPassOnlyAddsUp()
    {
        AM.CheckFamilyBuildings();
        AM.CollectProducedMoney(1, true);
        // The check pass sums 4600 without paying the player. The second call still expects 4600,
        // not 9200, so each call starts the total afresh.
        Assert.Equal(4600, AM.TotalIncome);
        Assert.Equal(0, PlayerPrefs.GetInt("Money"));
        AM.CollectProducedMoney(1);
        Assert.Equal(4600, AM.TotalIncome);
        Assert.Equal(4600, PlayerPrefs.GetInt("Money"));
    }

    [Fact]
    public void LabelsShowThePlayersBuildingsAndIncome()
    {
        AM.UpdateLabels();
        Assert.Equal("3", Label("HousesLabel"));
        Assert.Equal("4.600", Label("IncomeLabel"));
    }

    [Theory]
    [InlineData(999, "999")]
    [InlineData(12345, "12.345")]
    [InlineData(123456, "123.456")]
    [InlineData(1234567, "1.234.567")]
    [InlineData(12345678, "12.345.678")]
    [InlineData(123456789, "123.456.789")]
    [InlineData(1234567890, "1234567890")]
    public void IncomeLabelGetsThousandsDots(int Income, string Shown)
    {
        // Only building 3 stays the player's, so its ProducedMoney is the whole income. Up to nine
        // digits get a dot every three digits, while ten digits are expected to have none.
        Buildings[3].OwnedByFamily = 0;
        Buildings[4].OwnedByFamily = 0;
        Buildings[2].ProducedMoney = Income;
        AM.UpdateLabels();
        Assert.Equal(Shown, Label("IncomeLabel"));
    }

    [Theory]
    [InlineData(1, 3, 4)]
    [InlineData(2, 2, 6)]
    [InlineData(3, 4, 7)]
    [InlineData(4, 6, 8)]
    public void BuildingTypeQueryFindsTheFamilysBuilding(int Family, int Type, int ID)
    {
        // The cases come from the table, e.g. family 4 owns only ID 8, which is of type 6.
        AM.CheckFamilyBuildings();
        Assert.True(AM.CheckForBuildingType(Family, Type));
        Assert.Equal(ID, AM.saves.CheckedBuilingID);
    }

    [Fact]
    public void BuildingTypeQueryKeepsTheLastMatchAndLeavesItOnNoMatch()
    {
        // Now the player owns IDs 3 and 4 of type 1, and the later one in scene order is expected.
        Buildings[3].BuildingType = 1;
        AM.CheckFamilyBuildings();
        Assert.True(AM.CheckForBuildingType(1, 1));
        Assert.Equal(4, AM.saves.CheckedBuilingID);
        Assert.False(AM.CheckForBuildingType(1, 6));
        // Family 0 owns building 1 of type 1, yet the query is expected to return false, as it is
        // for family 5.
        Assert.False(AM.CheckForBuildingType(0, 1));
        Assert.False(AM.CheckForBuildingType(5, 2));
        Assert.Equal(4, AM.saves.CheckedBuilingID);
    }

    [Fact]
    public void BattleTieHoldsAndOnlyThePlayersLossCounts()
    {
        AreaBuildingScript Building = Buildings[2];
        // Building 3 defends with 2 × 2 = 4. The attack 4 × 1 ties and holds, and 5 × 1 wins. Then
        // 3 × 2 = 6 beats 5, but that second loss belonged to family 2, so only one loss counts.
        Building.Battle(2, 4, 1, false);
        Assert.Equal(1, Building.OwnedByFamily);
        Building.Battle(2, 5, 1, false);
        Assert.Equal(new[] { 2, 5, 1 }, new[] { Building.OwnedByFamily, Building.Guards, Building.GuardsLevel });
        Building.Battle(3, 3, 2, false);
        Assert.Equal(3, Building.OwnedByFamily);
        Assert.Equal(1, AM.BuildingsLost);
    }

    [Fact]
    public void QuitSavesTheTimerAndARestartInTheSameHourResumesIt()
    {
        Send("Start");
        AM.TS.EndTutorial();
        Play(10.5f);
        Send("OnApplicationQuit");
        Assert.Equal(DateTime.Now.Hour, PlayerPrefs.GetInt("DayTimer"));
        // 10.5 s is saved as 10 whole seconds, and NewScene keeps the prefs file, so the restart
        // resumes at 300 - 10 = 290 s, shown as 04:50.
        Assert.Equal(10, PlayerPrefs.GetInt("CurrentTimer"));
        NewScene();
        Send("Start");
        Play(0.25f);
        Assert.Null(Label("PopUpLabel"));
        Assert.Equal("04:50", Label("PaymentTimer"));
    }
}
