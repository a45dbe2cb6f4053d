/*
 * Tests of the game's rules, some through direct calls on Preferences and LevelManager and some
 * through Run commands. They cover the high-score table, the saved configs, truck prices, fuel
 * drain per truck, spawn patterns, add-on pooling, clocks, the battery shield and ad removal.
 * Private fields are read by reflection to see the pools and the last pattern.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class RuleTests : Play
{
    [Fact]
    public void InsertScoreKeepsTheTopThreeInOrderWithTiesBelowTheEqualEntry()
    {
        LoadGame();
        Preferences preferences = Preferences.Instance;
        preferences.score = new[] { 50, 30, 10 };
        // A 30 equal to the middle entry goes below it and pushes out the 10.
        preferences.InsertScore(30);
        Assert.Equal(new[] { 50, 30, 30 }, preferences.score);
        preferences.InsertScore(40);
        Assert.Equal(new[] { 50, 40, 30 }, preferences.score);
        preferences.InsertScore(5);
        // A 5 misses the table and leaves it unchanged.
        Assert.Equal(new[] { 50, 40, 30 }, preferences.score);
        // 75 is 30 + 40 + 5, so every inserted score adds to the total, even one that misses the
        // table.
        Assert.Equal(75, preferences.totalScore);
    }

    [Fact]
    public void StoredConfigsAreReadOnlyOnceEveryKeyIsSaved()
    {
        LoadGame();
        Preferences preferences = Preferences.Instance;
        // On a fresh file, loading the menu scene alone leaves the configs unsaved.
        Assert.False(preferences.CheckConfigs());
        Assert.True(preferences.musicEnabled && preferences.fxEnabled);
        Assert.Equal(new[] { 1, 0, 0, 0, 0 }, preferences.truckUnlock);
        preferences.SaveConfigs();
        // Once SaveConfigs has run, every key exists and CheckConfigs reports true.
        Assert.True(preferences.CheckConfigs());
        PlayerPrefs.SetInt("musicenabled", 0);
        PlayerPrefs.SetInt("score_0", 70);
        PlayerPrefs.SetInt("truckunlock_4", 1);
        // LoadConfigs picks up values written straight to PlayerPrefs.
        preferences.LoadConfigs();
        Assert.False(preferences.musicEnabled);
        Assert.Equal(70, preferences.score[0]);
        Assert.Equal(1, preferences.truckUnlock[4]);
    }

    [Fact]
    public void TrucksUnlockOnlyInOrderAndEachCostsItsPrice()
    {
        LoadGame();
        Preferences preferences = Preferences.Instance;
        Run("MainMenu_PlaySingle");
        preferences.totalScore = 100000;
        // Truck 2 cannot be unlocked while truck 1 is still locked, so the total stays at 100000.
        Run("Selection_Next", "Selection_Next", "Selection_Unlock");
        Assert.Equal(100000, preferences.totalScore);
        // Totals after each unlock in order: trucks 1 to 4 cost 5000, 10000, 50000 and 5000.
        int[] left = { 95000, 85000, 35000, 30000 };
        Run("Selection_Prev");
        foreach (int total in left)
        {
            Run("Selection_Unlock", "Selection_Next");
            Assert.Equal(total, preferences.totalScore);
        }
        Assert.Equal(new[] { 1, 1, 1, 1, 1 }, preferences.truckUnlock);
        // With every truck unlocked, the unlock-all offer is hidden.
        Assert.False(NGUIManager.Instance.unlockAllSelection.activeSelf);
    }

    [Fact]
    public void FuelDrainsByTruckAndHalvesWithDoubleGas()
    {
        LoadGame();
        StartRun();
        // The player is moved aside to x=100 for the timed waits.
        Player.Instance.transform.position = new Vector3(100, 0, -6);
        float[] factors = { 1, 1.25f, 1.5f, 1.75f, 2 };
        for (int doubleGas = 0; doubleGas < 2; doubleGas++)
        {
            for (int truck = 0; truck < factors.Length; truck++)
            {
                Preferences.Instance.playerIndex = truck;
                Preferences.Instance.doubleGas = doubleGas;
                Player.Instance.CheckTime = 20;
                Run("wait 1");
                // Drain per second is 1 / (factor × (1 + doubleGas)); for example truck 4 with
                // double gas loses 1 / (2 × 2) = 0.25 per second.
                Assert.Equal(1 / (factors[truck] * (1 + doubleGas)), 20 - Player.Instance.CheckTime, 3);
            }
        }
    }

    [Fact]
    public void SpawnPatternsNeverRepeatTwiceInARow()
    {
        LoadGame();
        StartRun();
        LevelManager level = LevelManager.Instance;
        int last = -1;
        for (int i = 0; i < 30; i++)
        {
            level.CreateArray();
            int pattern = Private<int>(level, "lastarray");
            // Each new pattern differs from the one chosen just before it.
            Assert.NotEqual(last, pattern);
            last = pattern;
        }
        level.callArray = level.callArray.Take(1).ToArray();
        level.CreateArray();
        // With only one pattern left, index 0 is chosen again, so the no-repeat rule gives way
        // when there is no other choice.
        Assert.Equal(0, Private<int>(level, "lastarray"));
    }

    [Fact]
    public void EveryThirdAddOnStepsACycleOfClocksExtrasAndASack()
    {
        LoadGame();
        LevelManager level = LevelManager.Instance;
        for (int i = 0; i < 39; i++)
        {
            level.CallAddOn(new Vector3(0, 0, 20));
        }
        // 39 calls leave 48 coins, 9 more than the calls made.
        Assert.Equal(39 + 9, Private<List<PowerUp>>(level, "coins").Count);
        Assert.Equal(3, Private<List<PowerUp>>(level, "clocks").Count(clock => clock.isActive));
        // The same 39 calls leave three active clocks and a single sack.
        Assert.Single(Private<List<PowerUp>>(level, "sacks"));
        for (int i = 0; i < 3; i++)
        {
            level.CallAddOn(new Vector3(0, 0, 20));
        }
        // Three more calls grow the clock pool to four.
        Assert.Equal(4, Private<List<PowerUp>>(level, "clocks").Count);
    }

    [Fact]
    public void AClockAddsTenSecondsUpToThirtyAndLowFuelCallsOneClock()
    {
        LoadGame();
        StartRun();
        LevelManager level = LevelManager.Instance;
        List<PowerUp> clocks = Private<List<PowerUp>>(level, "clocks");
        Player.Instance.CheckTime = 25;
        // A clock 4 units behind the player is picked up within 0.2 s.
        level.CallClockOn(new Vector3(0, 0, -4));
        Run("wait 0.2");
        // 25 + 10 would be 35, but the fuel is capped at 30.
        Assert.InRange(Player.Instance.CheckTime, 29.8f, 30);
        Assert.False(clocks[0].isActive);
        Player.Instance.transform.position = new Vector3(100, 0, -6);
        Player.Instance.CheckTime = 3;
        Run("wait 0.5");
        // With the player moved aside and the fuel at 3, exactly one clock is sent out.
        PowerUp overtime = Assert.Single(clocks, clock => clock.isActive);
        // The asserted z is spawndistance less half the clock's speedAcceleration, within one
        // decimal place.
        Assert.Equal(level.spawndistance - 0.5f * overtime.speedAcceleration, overtime.transform.position.z, 1);
        // A pattern with no add-on positions is installed, then fuel is raised and dropped again,
        // and the low-fuel clock call must log no exception.
        level.callArray = new[] { new CallArray { enemy_position = new float[] { 0 }, addcall_position = new float[0] } };
        Player.Instance.CheckTime = 10;
        Run("wait 0.1");
        Player.Instance.CheckTime = 3;
        Run("wait 0.1");
        Assert.DoesNotContain("Exception", log.ToString());
    }

    [Fact]
    public void ABatteryShieldsFromObstaclesUntilItsTimeRunsOut()
    {
        LoadGame();
        StartRun();
        LevelManager level = LevelManager.Instance;
        Spawn(level.add_powerUp[0], 0, -4);
        Run("wait 0.2");
        // The battery power-up, picked up 4 units behind the player, switches the shield on.
        Assert.True(level.battery);
        float fuel = Player.Instance.CheckTime;
        GameObject obstacle = Spawn(level.add_zombie[1], 0, -4);
        Run("wait 0.2");
        Assert.False(obstacle);
        // While shielded, an obstacle hit is destroyed and costs under 1 unit of fuel.
        Assert.InRange(Player.Instance.CheckTime, fuel - 1, fuel);
        Run("wait 6.2");
        Assert.True(level.battery);
        Run("wait 0.6");
        // The shield is still on 6.6 s after the battery was placed and off by 7.2 s.
        Assert.False(level.battery);
    }

    [Fact]
    public void NoAdsBoughtHidesTheOfferAndShowsNoAds()
    {
        // The flag is saved before the scene loads, so it is in place when the game starts.
        PlayerPrefs.SetInt("noadd", 1);
        LoadGame();
        Assert.False(NGUIManager.Instance.objNoAdd.activeSelf);
        StartRun();
        Run("Game_MainMenu");
        // No ad placement is logged in the menu, in the run or on the way back.
        Assert.DoesNotContain("Ads:", log.ToString());
    }
}
