/*
 * Plays rounds of the main game through the Scene_test base and checks them by what the player
 * would see: the HUD string, popup texts, played sounds and animations, and private fields reached
 * by name through Field and SetField. Most tests call StartRound, then step the engine frame by
 * frame or in runs of seconds until a bar, coin, hourglass, frenzy or gold rush turns up, tap it
 * and assert on what follows. The static price and column tables are shared by several tests, and
 * InFrenzyColumns finds frenzy bars by their exact x position.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class Main_game_tests : Scene_test {

    /// <summary>
    /// Every price a bar may show, as translatePriceToString writes them: whole pence under a
    /// pound, and £1.
    /// </summary>
    private static readonly string[] prices = { "10p", "17p", "25p", "29p", "33p", "38p", "50p", "£1" };

    /// <summary>
    /// The first three are the columns of a three-bar frenzy and the last four those of a four-bar
    /// one, split with Take(3) and Skip(3).
    /// </summary>
    private static readonly float[] frenzyColumns = { -1.8f, 0, 1.8f, -2f, -0.67f, 0.67f, 2f };

    /// <summary>The bars that stand in the frenzy's columns.</summary>
    private List<GameObject> InFrenzyColumns() {
        // A bar counts only when its x equals one of the column floats exactly.
        return Engine.SceneObjects().Where(obj => (obj.tag == "Freddo") && frenzyColumns.Contains(obj.transform.position.x)).ToList();
    }

    private GameObject Popup() {
        // Single throws unless exactly one popup is in the scene, so callers read it while only
        // the latest tap's popup lives.
        return Engine.SceneObjects().Single(obj => obj.name == "Appearing text");
    }

    [Fact]
    public void RoundStartsAfterTheIntroText() {
        Engine.Run(2.5f);
        Assert.Equal(new[] { "Ready text", "Go text" }, scene.animationControl.readyText.played.Concat(scene.animationControl.goText.played));
        Assert.Empty(scene.mainGame.backgroundTransition.played);
        // Before the round begins the HUD is three empty fields joined by spaces.
        Assert.Equal("  ", Hud());

        // By 2.7 seconds the round is on: £10.00, no bars bought and 70 seconds left, with one bar
        // already launched.
        Engine.Run(0.2f);
        Assert.Equal(new[] { "Background rotate colours" }, scene.mainGame.backgroundTransition.played);
        Assert.Equal("£10.00 0 70", Hud());
        Assert.True(scene.mainGame.bgParticles.isPlaying);
        Assert.Single(Engine.SceneObjects(), obj => obj.tag == "Freddo");
        Assert.Equal("", scene.menu.hiScoreText.text);
    }

    [Fact]
    public void BarsFlyUpOneASecondWithTheirPricesAndTenPenceBarsCroak() {
        StartRound();
        HashSet<GameObject> bars = new HashSet<GameObject>();
        float highest = -100;
        // Five distinct bars must appear over these 240 frames, none rising above 8 units.
        for (int frame = 0; frame < 240; frame++) {
            Engine.Frame();
            foreach (GameObject bar in Engine.SceneObjects().Where(obj => obj.tag == "Freddo")) {
                bars.Add(bar);
                highest = Math.Max(highest, bar.transform.position.y);
            }
        }
        Assert.Equal(5, bars.Count);
        Assert.InRange(highest, 0, 8);
        Assert.All(bars, bar => Assert.Contains(bar.GetComponentInChildren<TextMesh>().text, prices));
        int tenPence = bars.Count(bar => bar.GetComponentInChildren<TextMesh>().text == "10p");
        Assert.NotEqual(0, tenPence);
        // Each 10p bar plays the croak exactly once, so the croak count matches the 10p bars.
        Assert.Equal(tenPence, Sounds().Count(sound => sound == "croakClip"));
    }

    [Fact]
    public void BarsComeFasterByElapsedTime() {
        StartRound();
        List<float> waits = new List<float>();
        // Each wait is read when its whole second is first reached: still 1 at second 9, then 0.7,
        // 0.6, 0.53 and 0.46 at 10, 20, 35 and 50, compared as exact floats.
        foreach (int second in new[] { 9, 10, 20, 35, 50 }) {
            // The cast unboxes, so totalTime must be stored as an int.
            while ((int)Field("totalTime") < second) {
                Engine.Frame();
            }
            waits.Add((float)Field("waitBetweenFire"));
        }
        Assert.Equal(new[] { 1f, 0.7f, 0.6f, 0.53f, 0.46f }, waits);
    }

    [Fact]
    public void PriceTextsShowPenceOrPounds() {
        // translatePriceToString is private, so it is reached by reflection and invoked on the
        // scene's Main_game.
        MethodInfo translate = typeof(Main_game).GetMethod("translatePriceToString", BindingFlags.Instance | BindingFlags.NonPublic);
        Assert.Equal(new[] { "10p", "17p", "50p", "£1" }, new[] { 0.1f, 0.17f, 0.5f, 1f }.Select(price => translate.Invoke(scene.mainGame, new object[] { price })));
    }

    [Fact]
    public void TappingABarBuysItOnceAndEmptySpaceDoesNothing() {
        StartRound();
        GameObject bar = WaitFor("Freddo");
        float price = bar.GetComponent<Freddo_script>().price;
        Tap(bar);
        // The float-to-decimal cast keeps seven significant digits, so a 0.17f price gives the
        // expected start "£9.83 1 ": the money, then one bar.
        string bought = "£" + (10m - (decimal)price).ToString("0.00") + " 1 ";
        Assert.StartsWith(bought, Hud());
        Assert.Equal("-" + bar.GetComponentInChildren<TextMesh>().text, Popup().GetComponent<TextMesh>().text);
        Assert.True(bar.GetComponent<ParticleSystem>().isPlaying);
        Assert.False(bar.GetComponent<SpriteRenderer>().enabled);
        Assert.Contains("freddoPopClip", Sounds());

        // A second tap on the same bar and a tap at (5, 5) must both leave money and count as they
        // were.
        Tap(bar);
        Input.Tap(5, 5);
        Engine.Frame();
        Assert.StartsWith(bought, Hud());
    }

    [Fact]
    public void SpendingTheLastPennyEndsTheRoundOutOfCashAndLaterTapsDoNothing() {
        StartRound();
        // £0.46 covers a 29p bar and then a 17p one, leaving exactly £0.00 after the second
        // purchase.
        SetField("myMoney", 0.46f);
        GameObject first = WaitFor("Freddo");
        first.GetComponent<Freddo_script>().price = 0.29f;
        Tap(first);
        while (OnScreen("Freddo").Count < 2) {
            Engine.Frame();
        }
        // Kept before the last purchase so that a bar still in play can be tapped after the round
        // ends.
        GameObject third = OnScreen("Freddo")[1];
        OnScreen("Freddo")[0].GetComponent<Freddo_script>().price = 0.17f;
        Tap(OnScreen("Freddo")[0]);
        // The first seven characters are the money and the bar count.
        Assert.Equal("£0.00 2", Hud().Substring(0, 7));
        Assert.True(scene.mainGame.gameOver);

        // Neither this tap nor five more seconds may change money or count.
        Tap(third);
        Engine.Run(5);
        Assert.Equal("£0.00 2", Hud().Substring(0, 7));
        Assert.Equal("Out of cash!", scene.menu.causeText.text);
    }

    [Fact]
    public void TappingACoinAddsItsValueWithAGoldPopup() {
        StartRound();
        GameObject coin = WaitFor("Coin");
        Tap(coin);
        Assert.StartsWith("£10.50 0", Hud());
        Assert.Equal("+50p", Popup().GetComponent<TextMesh>().text);
        // Color32 converts to Color by dividing each byte by 255, so the expected colour is about
        // (1, 0.796, 0.267, 1).
        Assert.Equal<Color>(new Color32(255, 203, 68, 255), Popup().GetComponent<TextMesh>().color);
        // The coin's second particle system, at index 1, is stopped along with its trail.
        Assert.False(coin.GetComponentsInChildren<ParticleSystem>()[1].isPlaying);
        Assert.False(coin.GetComponentInChildren<TrailRenderer>().enabled);
        Assert.Contains("cashPopClip", Sounds());
    }

    [Fact]
    public void TappingAnHourglassAddsTenSecondsButNotElapsedTime() {
        StartRound();
        GameObject hourGlass = WaitFor("Hourglass", 40);
        int timeLeft = int.Parse(scene.mainGame.timeText.text);
        Tap(hourGlass);
        Assert.Equal(timeLeft + 10, int.Parse(scene.mainGame.timeText.text));
        // Elapsed time plus time left stays at the round's 70 seconds, so after the tap it is 80:
        // at totalTime 25 with 45 left, the tap shows 55, and 25 + 55 = 80.
        Assert.Equal(80, (int)Field("totalTime") + timeLeft + 10);
        Assert.Equal("+10s", Popup().GetComponent<TextMesh>().text);
    }

    [Fact]
    public void TimerCountsDownEachSecondAndEndsTheRoundOutOfTime() {
        StartRound();
        // One second into the round the time left drops from 70 to 69.
        Engine.Run(1);
        Assert.EndsWith(" 69", Hud());
        RunUntilGameOver();
        Assert.EndsWith(" 0", Hud());
        Engine.Run(5);
        Assert.Equal("Out of time!", scene.menu.causeText.text);
    }

    [Fact]
    public void GoldRushDropsTwentyCoinsOnceThenPlayResumes() {
        StartRound();
        while (!Sounds().Contains("fanFareClip")) {
            Engine.Frame();
        }
        // Time.time less the 2.7-second intro is the round time at the fanfare, which must lie
        // between 15 and 40 seconds.
        Assert.InRange(Time.time - 2.7f, 15, 40);
        Assert.Equal(new[] { "Gold rush slide" }, scene.animationControl.goldRushText.played);
        List<GameObject> before = Engine.SceneObjects();
        HashSet<GameObject> coins = new HashSet<GameObject>();
        // Coins new since the fanfare are gathered over 3.4 seconds of frames; exactly 20 must
        // appear.
        for (float waited = 0; waited < 3.4f; waited += Engine.frameTime) {
            Engine.Frame();
            coins.UnionWith(Engine.SceneObjects().Where(obj => (obj.tag == "Coin") && !before.Contains(obj)));
        }
        Assert.Equal(20, coins.Count);
        Assert.True(scene.soundPlayer.jackpotSource.isPlaying && scene.soundPlayer.jackpotSource.loop);

        // 2.5 seconds later the jackpot loop has stopped and a new bar is up.
        Engine.Run(2.5f);
        Assert.False(scene.soundPlayer.jackpotSource.isPlaying);
        Assert.Contains(Engine.SceneObjects(), obj => (obj.tag == "Freddo") && !before.Contains(obj));
        RunUntilGameOver();
        // The fanfare sounds only once in the whole round.
        Assert.Single(Sounds(), sound => sound == "fanFareClip");
    }

    [Fact]
    public void FrenzyFiresThreeOrFourBarsOfOnePriceInEvenColumns() {
        StartRound();
        while (InFrenzyColumns().Count == 0) {
            Engine.Frame();
        }
        // 1.5 seconds gives the frenzy time to put up all its bars before they are counted.
        Engine.Run(1.5f);
        List<GameObject> frenzy = InFrenzyColumns();
        List<float> xs = frenzy.Select(bar => bar.transform.position.x).OrderBy(x => x).ToList();
        // The sorted x values must fill one column set exactly: -1.8, 0, 1.8 or -2, -0.67, 0.67,
        // 2.
        Assert.True(xs.SequenceEqual(frenzyColumns.Take(3)) || xs.SequenceEqual(frenzyColumns.Skip(3)));
        // Single with a predicate demands that exactly one distinct price is 10p or 25p.
        Assert.Single(frenzy.Select(bar => bar.GetComponentInChildren<TextMesh>().text).Distinct(), price => (price == "10p") || (price == "25p"));
    }

    /// <summary>Buys the bar with all the money left; the round ends out of cash and stays over.</summary>
    private void BuyWithTheLastMoney(GameObject bar) {
        // Snapshot of the scene, so bars created after the purchase can be told apart.
        List<GameObject> before = Engine.SceneObjects();
        // Money equal to the price leaves exactly zero after the tap.
        SetField("myMoney", bar.GetComponent<Freddo_script>().price);
        Tap(bar);
        Assert.True(scene.mainGame.gameOver);
        // The second that the timer was already waiting still ticks.
        Engine.Run(1);
        // From here the HUD must stay fixed for three seconds.
        string hud = Hud();
        Engine.Run(3);
        Assert.Equal(hud, Hud());
        Assert.DoesNotContain(Engine.SceneObjects(), obj => (obj.tag == "Freddo") && !before.Contains(obj));
        Assert.Equal("Out of cash!", scene.menu.causeText.text);
    }

    [Fact]
    public void RunningOutOfCashAsAFrenzyFallsDueEndsTheRound() {
        StartRound();
        // Steps until the frenzy countdown reaches zero, so the purchase lands as the frenzy falls
        // due.
        while ((float)Field("timeUntilNextFrenzy") > 0) {
            Engine.Frame();
        }
        BuyWithTheLastMoney(OnScreen("Freddo")[0]);
    }

    [Fact]
    public void RunningOutOfCashInTheLastWaitOfAFrenzyEndsTheRound() {
        StartRound();
        // Until all the frenzy's bars are up: three when one stands in the middle column, else four.
        List<GameObject> frenzy;
        do {
            Engine.Frame();
            frenzy = InFrenzyColumns();
        } while ((frenzy.Count < 3) || ((frenzy.Count < 4) && !frenzy.Any(bar => bar.transform.position.x == 0)));
        // Buys 0.3 seconds after the last frenzy bar is up, inside the frenzy's last wait.
        Engine.Run(0.3f);
        BuyWithTheLastMoney(InFrenzyColumns()[0]);
    }

    [Fact]
    public void RunningOutOfCashInTheLastWaitOfAGoldRushEndsTheRound() {
        StartRound();
        while (!scene.soundPlayer.jackpotSource.isPlaying) {
            Engine.Frame();
        }
        // 2.7 seconds after the jackpot loop starts, late in the gold rush.
        Engine.Run(2.7f);
        // A bar still in the air from before the rush.
        GameObject bar = UnityEngine.Object.Instantiate(scene.mainGame.freddoPrefab);
        bar.transform.position = new Vector3(0, 0, 0);
        // A 50p price, so BuyWithTheLastMoney sets money to £0.50.
        bar.GetComponent<Freddo_script>().price = 0.5f;
        BuyWithTheLastMoney(bar);
    }

    [Fact]
    public void WarningsShowOnceAndAgainAfterMoreThanThreeSecondsAway() {
        StartRound();
        List<string> moneyWarnings = scene.animationControl.lowMoneyText.played;
        // At £0.90 the low-money warning plays; the 50p coin then lifts money to £1.40.
        SetField("myMoney", 0.9f);
        Tap(WaitFor("Coin"));
        Assert.Single(moneyWarnings);

        Engine.Run(2);
        // Back at £0.90 after two seconds above it, too short a time away, so no second warning.
        SetField("myMoney", 0.9f);
        Engine.Run(0.1f);
        Assert.Single(moneyWarnings);

        // 4.5 seconds at £1.50 is more than three seconds away, so dropping to £0.90 warns again.
        SetField("myMoney", 1.5f);
        Engine.Run(4.5f);
        SetField("myMoney", 0.9f);
        Engine.Run(0.1f);
        Assert.Equal(2, moneyWarnings.Count);

        // The low-time warning keeps the same rule: 9 seconds warns, 30 for 4.5 seconds resets it,
        // and 9 again warns a second time.
        SetField("timeRemaining", 9);
        Engine.Run(0.1f);
        SetField("timeRemaining", 30);
        Engine.Run(4.5f);
        SetField("timeRemaining", 9);
        Engine.Run(0.1f);
        Assert.Equal(2, scene.animationControl.lowTimeText.played.Count);
    }

    [Fact]
    public void ObjectsBelowTheScreenAndEndedPopupsAreDestroyed() {
        StartRound();
        GameObject bar = WaitFor("Freddo");
        Tap(bar);
        GameObject popup = Popup();
        // The popup still exists at 0.9 seconds and is gone by 1.1.
        Engine.Run(0.9f);
        Assert.Contains(popup, Engine.SceneObjects());
        Engine.Run(0.2f);
        Assert.DoesNotContain(popup, Engine.SceneObjects());

        // Six more seconds let the bought bar fall away; every remaining object must be above y
        // -19.5.
        Engine.Run(6);
        Assert.DoesNotContain(bar, Engine.SceneObjects());
        Assert.All(Engine.SceneObjects(), obj => Assert.True(obj.transform.position.y > -19.5f));
    }
}
