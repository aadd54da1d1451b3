/*
 * Drives the game end to end through the Game helper, one Fact for each thing a player does. Each
 * test builds a game in one of two ways: from an optional save (made with Game.SaveXml) plus a
 * preferences string, or already inside a run through Game.Run. It then feeds scripted input
 * through Do and checks visibility, sprites, text, Screen output and the save. Every test first
 * calls Fresh.Run() and returns at once when that yields true. Until polls a condition, with an
 * optional limit as its second argument, and several tests pass it a lambda that also gives input
 * while it waits.
 */
using System.IO;
using Assets.scripts.com.sellelio.pk.cache;
using Assets.scripts.com.sellelio.pk.thread;
using UnityEngine;
using Xunit;

/// <summary>
/// One test a job, played from the start program's host as a player would.
/// </summary>
public class JobTests
{
    [Fact]
    public void BootShowsOpeningAnimationThenMenu()
    {
        // When Fresh.Run() returns true, the test ends here without building a game or asserting
        // anything.
        if (Fresh.Run()) return;
        // Both arguments are null, so there is no save and no preferences. The menu's Begin button
        // is already showing, and the BeginDongHua object is not visible by the first check.
        Game game = new Game(null, null);
        Assert.True(game.Visible("StartScene(Clone)/Begin"));
        Assert.False(game.Visible("BeginDongHua(Clone)"));
    }

    [Fact]
    public void MainMenuPanelsTogglesRankAndExitDialog()
    {
        if (Fresh.Run()) return;
        // GuidanceOFF=0 in the preferences skips the tutorial. TutorialStepsThroughToTheNormalGame
        // shows the game writing that same entry once the tutorial is finished.
        Game game = new Game(null, "GuidanceOFF=0").Do("click Install");
        Assert.True(game.Visible("InstallInner"));
        // The settings toggles show their state through the Background sprite. Guidance starts as
        // sz8, and clicking it turns it to sz7 and hides its mark. Sound goes the other way, to
        // sz8 with its mark shown.
        Assert.Equal("sz8", game.Sprite("IsGuidance/Background"));
        game.Do("click IsGuidance", "click Sound");
        Assert.Equal("sz7", game.Sprite("IsGuidance/Background"));
        Assert.False(game.Visible("IsGuidance/Sprite"));
        Assert.Equal("sz8", game.Sprite("Sound/Background"));
        Assert.True(game.Visible("Sound/Sprite"));
        // Opening Help hides the Install panel, so the two inner panels are not open together.
        game.Do("click Help");
        Assert.True(game.Visible("HelpInner") && !game.Visible("InstallInner"));
        game.Do("click HelpInner/OkButton", "click Install", "click About");
        Assert.True(game.Visible("AboutInner"));
        game.Do("click AboutInner/OkButton", "click Rank");
        Assert.True(game.Visible("RankInner/List"));
        // ReturnBack closes the rank list. Escape opens the exit dialog and No dismisses it, so
        // neither RankInner nor IsExitGame stays visible.
        game.Do("click ReturnBack", "key escape", "click No");
        Assert.False(game.Visible("RankInner") || game.Visible("IsExitGame"));
        // Confirming the exit dialog with Yes sets Engine.QuitRequested.
        game.Do("key escape", "click Yes");
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void HonourScreenShowsProgressFromTheSave()
    {
        if (Fresh.Run()) return;
        // The save holds KillEnemyAll=7 and the honours Honour0 and Honour7. item0 and item7 read
        // 1/1, and item0 carries the Complete marker. item8 shows the kill counter against its
        // goal as 7/100, with no marker.
        Game game = new Game(Game.SaveXml("test0002", "KillEnemyAll=7", "Honour0=1", "BeKillByEnemy_AattA=1", "Honour7=1"), "GuidanceOFF=0").Do("click Honour");
        Assert.Equal("1/1", game.Text("item0/Completeness"));
        Assert.Contains(" Complete\n", game.Screen("item0"));
        Assert.Equal("7/100", game.Text("item8/Completeness"));
        Assert.DoesNotContain(" Complete\n", game.Screen("item8"));
        Assert.Equal("1/1", game.Text("item7/Completeness"));
        game.Do("click ReturnBack");
        // ReturnBack from the honour screen goes back to the start menu and removes the
        // HonourScene clone.
        Assert.True(game.Visible("StartScene(Clone)") && !game.Visible("HonourScene(Clone)"));
    }

    [Fact]
    public void ShopBuysWithGoldAndRefusesWithoutIt()
    {
        if (Fresh.Run()) return;
        // With 9000 gold, the first item0 upgrade costs 1800 (9000 to 7200). It lights star level0
        // with the xing sprite and raises the next price to 3600.
        Game game = new Game(Game.SaveXml("test0002", "Money=9000"), "GuidanceOFF=0").Do("click Update");
        Assert.Equal("9000", game.Text("UpdateScene(Clone)/Label"));
        game.Do("click item0/UpdateLevel");
        Assert.Equal("7200", game.Text("UpdateScene(Clone)/Label"));
        Assert.Equal("xing", game.Sprite("item0/Level/level0"));
        Assert.Equal("3600", game.Text("item0/Money/Label"));
        // item3 under SelectRole costs all 7200 left, so the balance reaches 0. Buying it selects
        // it and hides its upgrade button.
        game.Do("click SelectRole", "click item3/UpdateLevel");
        Assert.Equal("0", game.Text("UpdateScene(Clone)/Label"));
        Assert.True(game.Visible("SpriteSelect") && !game.Visible("item3/UpdateLevel"));
        // With 0 gold, the next item0 upgrade at 3600 is refused with the BuyFail dialog.
        game.Do("click item0/UpdateLevel");
        Assert.True(game.Visible("BuyFail"));
        game.Do("click YesButton", "click Item2");
        Assert.True(game.Visible("BuyMoneyScene"));
        // The Prop tab shows a count of 3 for item0, the starting count when the save has no props
        // bought.
        game.Do("click CloseBuyMoneyScene", "click Prop");
        Assert.Equal("3", game.Text("item0/ShowPropNum/Label"));
        // Leaving the shop writes its changes to the save: money 0, Ability0 at level 1, RoleType3
        // owned and DefaultRole set to 4.
        game.Do("click ReturnBack");
        Assert.True(game.Visible("StartScene(Clone)"));
        Assert.Equal("0", game.Saved("ROLE/Money"));
        Assert.Equal("1", game.Saved("ROLE/Ability0"));
        Assert.Equal("1", game.Saved("ROLE/RoleType3"));
        Assert.Equal("4", game.Saved("ROLE/DefaultRole"));
        // A run can start straight from the shop. BeginGame followed by two seconds of waiting
        // shows the score display.
        game.Do("click Update", "click BeginGame", "wait 2");
        Assert.True(game.Visible("UI_Display/Score"));
    }

    [Fact]
    public void RunKillsEnemiesDiesAndEndsInGameOver()
    {
        if (Fresh.Run()) return;
        // Game.Run() yields a game already in a run. Road and middle backdrop pieces are shown,
        // and the score is above zero from the start.
        Game game = Game.Run();
        Assert.True(game.Visible("RoadNode/Road_") && game.Visible("MidBg/MidBg_"));
        Assert.True(game.Number("UI_Display/Score/Label") > 0);
        Assert.True(game.Until(g => g.Visible("EnemyNode/enemy_10")));
        game.Do("touch enemy_10");
        Assert.Equal(1, game.Number("UI_Display/KillNumber/Label"));
        // A tap starts the jump, shown by a tiaoyue sprite, and landing on road ends it.
        game.Do("tap");
        Assert.StartsWith("tiaoyue", game.Sprite("Player/player"));
        game.Do("land road");
        // Once the camera has passed x 2900, swipe up lifts the player above y 0. Landing on a
        // downCol collider brings back the paodong sprite, and swipe down switches to a xia
        // sprite.
        Assert.True(game.Until(g => Camera.main.transform.localPosition.x > 2900));
        game.Do("swipe up", "wait 0.3");
        Assert.True(game.Host.Find("Player").transform.localPosition.y > 0);
        game.Do("land downCol");
        Assert.StartsWith("paodong", game.Sprite("Player/player"));
        game.Do("swipe down");
        Assert.StartsWith("xia", game.Sprite("Player/player"));
        game.Do("land road");
        Assert.True(game.Until(g => g.Visible("EnemyNode/enemy_11")));
        // Touching enemy_11 kills the player. The RedSceen flash shows first, and one second later
        // it gives way to the Resurgence offer.
        game.Do("touch enemy_11");
        Assert.True(game.Visible("RedSceen"));
        game.Do("wait 1");
        Assert.True(game.Visible("Prop/Resurgence") && !game.Visible("RedSceen"));
        game.Do("click CancleButton", "wait 3");
        int score = game.Number("ThisGrade/Score/Label");
        // Cancelling the revive ends the run. The reward is the score divided by 80 with integer
        // division, so a score of 1000 gives 12. The same score becomes the best grade and Rank0
        // in the save.
        Assert.Equal(score * 1 / 80, game.Number("ThisGrade/Reward/Label"));
        Assert.Equal(score.ToString(), game.Text("BestGrade/Score"));
        Assert.Equal(score.ToString(), game.Saved("RANK/Rank0/Score"));
        // PlayAgain resets the kill counter to 0. Dying again and choosing Exit returns to the
        // start menu with GamePanel and TransparentScene gone.
        game.Do("click PlayAgain", "wait 2");
        Assert.Equal("0", game.Text("UI_Display/KillNumber/Label"));
        Assert.True(game.Until(g => g.Visible("EnemyNode/enemy_11")));
        game.Do("touch enemy_11", "wait 1", "click CancleButton", "click Exit", "wait 1");
        Assert.True(game.Visible("StartScene(Clone)") && !game.Visible("GamePanel") && !game.Visible("TransparentScene"));
    }

    [Fact]
    public void SkillsUseThePowerGauge()
    {
        if (Fresh.Run()) return;
        // FullEnergy shows EffectSkillJZZ on the player, the same effect a power value of 60
        // brings in SkillThresholds. The skill button then starts updateJTC and PoSui, and both
        // are gone after six seconds.
        Game game = Game.Run().Do("click FullEnergy", "wait 0.5");
        Assert.True(game.Visible("Player/EffectSkillJZZ(Clone)"));
        game.Do("click SkillButton");
        Assert.True(game.Visible("Player/updateJTC") && game.Visible("PoSui"));
        game.Do("wait 6");
        Assert.False(game.Visible("Player/updateJTC") || game.Visible("Player/EffectSkillJZZ(Clone)"));
        // The icon returns to jineng1 within a limit of 30. Pressing it then fires FullSceenAttack
        // and switches the icon to jineng.
        Assert.True(game.Until(g => g.Sprite("SkillIcon") == "jineng1", 30));
        game.Do("click SkillButton");
        Assert.True(game.Visible("FullSceenAttack"));
        Assert.Equal("jineng", game.Sprite("SkillIcon"));
    }

    [Fact]
    public void BoostsAtTheStartOfARun()
    {
        if (Fresh.Run()) return;
        // Sprint starts updateJTC and sets the icon to jineng02. Both used boost buttons
        // disappear, and the unused FullEnergy button goes away on its own, which Until waits for.
        Game game = Game.Run().Do("click Sprint", "click DoubleReward");
        Assert.True(game.Visible("Player/updateJTC"));
        Assert.Equal("jineng02", game.Sprite("SkillIcon"));
        Assert.False(game.Visible("Prop/Sprint") || game.Visible("Prop/DoubleReward"));
        Assert.True(game.Until(g => !g.Visible("Prop/FullEnergy")));
        Assert.True(game.Until(g => g.Visible("EnemyNode/enemy_11")));
        // While sprinting, touching enemy_11 kills the enemy instead of the player: the kill count
        // is 1 and no RedSceen flash shows.
        game.Do("touch enemy_11");
        Assert.Equal(1, game.Number("KillNumber/Label"));
        Assert.False(game.Visible("RedSceen"));
        // Leaving through pause writes the boost counts. Each used boost is spent once, so Prop0
        // and Prop2 read 2, and Prop1 stays at its starting 3.
        game.Do("click PauseButton", "click BackButton");
        Assert.Equal("2", game.Saved("ROLE/Prop0"));
        Assert.Equal("3", game.Saved("ROLE/Prop1"));
        Assert.Equal("2", game.Saved("ROLE/Prop2"));
    }

    [Fact]
    public void FullPowerGaugeSwitchesToTheSkyAndBack()
    {
        if (Fresh.Run()) return;
        Game game = Game.Run();
        // On every poll where enemy_10 is visible it is killed, until a sky enemy appears. The
        // limit is raised to 400.
        Assert.True(game.Until(g =>
        {
            if (g.Visible("EnemyNode/enemy_10")) g.Do("touch enemy_10");
            return g.Visible("sky/sky_enemy/enemy_");
        }, 400));
        // In the sky the ground GamePanel is hidden and sky roads show. Within a limit of 15
        // GamePanel comes back and Panel/sky is hidden.
        Assert.False(game.Visible("GamePanel"));
        Assert.True(game.Visible("sky_road/Road_3_"));
        Assert.True(game.Until(g => g.Visible("GamePanel"), 15));
        Assert.False(game.Visible("Panel/sky"));
    }

    [Fact]
    public void PauseResumeExitDialogAndBackToMenu()
    {
        if (Fresh.Run()) return;
        // Foreground at the start of a run does not open StopScene. While paused, the score stays
        // the same across two seconds, and after resume it grows again.
        Game game = Game.Run().Do("foreground");
        Assert.False(game.Visible("StopScene"));
        game.Do("click PauseButton");
        Assert.True(game.Visible("StopScene"));
        int score = game.Number("Score/Label");
        game.Do("wait 2");
        Assert.Equal(score, game.Number("Score/Label"));
        game.Do("click ResumeButton", "wait 1");
        Assert.True(game.Number("Score/Label") > score);
        // The escape exit dialog also freezes the score, and No lets it run again.
        game.Do("key escape", "wait 1");
        score = game.Number("Score/Label");
        Assert.True(game.Visible("IsExitGame"));
        game.Do("wait 1");
        Assert.Equal(score, game.Number("Score/Label"));
        game.Do("click No", "wait 1");
        Assert.True(game.Number("Score/Label") > score);
        // Going to the background pauses on its own, showing StopScene with the transparent
        // overlay. After foreground, BackButton returns to the menu with no panel left.
        game.Do("background");
        Assert.True(game.Visible("StopScene") && game.Visible("Panel/TransparentScene"));
        game.Do("foreground", "click BackButton", "wait 1");
        Assert.True(game.Visible("StartScene(Clone)") && !game.Visible("Panel") && !game.Visible("TransparentScene"));
    }

    [Fact]
    public void TutorialStepsThroughToTheNormalGame()
    {
        if (Fresh.Run()) return;
        // With no preferences the tutorial runs. Its step is read from the Guidance sprite, and
        // the taps, landings, swipes and waits here move it from jc1 through jc3, jc5 and jc6.
        Game game = new Game().Do("click Begin", "wait 2");
        Assert.Equal("jc1", game.Sprite("Guidance/Sprite"));
        game.Do("tap", "land road", "tap", "tap", "land road");
        Assert.Equal("jc3", game.Sprite("Guidance/Sprite"));
        game.Do("wait 7", "swipe up", "wait 0.5", "land downCol");
        Assert.Equal("jc5", game.Sprite("Guidance/Sprite"));
        game.Do("swipe down", "wait 0.5", "land road");
        Assert.Equal("jc6", game.Sprite("Guidance/Sprite"));
        // Landing on road on every poll keeps the player going until SkillButton appears, within a
        // limit of 20. The step then reads jc8, pressing the button gives jc7, and three seconds
        // later the guidance is gone.
        Assert.True(game.Until(g =>
        {
            g.Do("land road");
            return g.Visible("SkillButton");
        }, 20));
        Assert.Equal("jc8", game.Sprite("Guidance/Sprite"));
        game.Do("click SkillButton", "wait 1");
        Assert.Equal("jc7", game.Sprite("Guidance/Sprite"));
        game.Do("wait 3");
        Assert.False(game.Visible("Guidance"));
        Assert.True(game.Visible("UI_Display/Score") && game.Visible("PauseButton"));
        // Finishing the tutorial writes GuidanceOFF=0 to PlayerPrefs.txt under game.Data.
        Assert.Contains("GuidanceOFF=0", File.ReadAllText(Path.Combine(game.Data, "PlayerPrefs.txt")));
    }

    [Fact]
    public void HonoursAwardedInPlayWithTheTitleBanner()
    {
        if (Fresh.Run()) return;
        Game game = Game.Run();
        Assert.True(game.Until(g => g.Visible("EnemyNode/enemy_10")));
        game.Do("touch enemy_10");
        // The first kill awards Honour0. Its title from Share.HonourTitle shows in the HonourTitle
        // banner, and the banner hides within two seconds.
        Assert.True(game.Visible("HonourTitle"));
        Assert.Equal(Share.HonourTitle[0], game.Text("HonourTitle/Label"));
        game.Do("wait 2");
        Assert.False(game.Visible("HonourTitle"));
        game.Do("click PauseButton", "click BackButton");
        Assert.Equal("1", game.Saved("HONOUR/Honour0"));
        // The saved money is the starting 2000 plus Honour0's value plus the run reward
        // Share.mReward, so honour gold and run gold add up.
        Assert.Equal((2000 + Share.HonourValue[0] + Share.mReward).ToString(), game.Saved("ROLE/Money"));
    }

    [Fact]
    public void SaveFileCreatedReadAndWritten()
    {
        if (Fresh.Run()) return;
        // With no save given, one is created with FILEID test0002, 2000 gold and 30 honour
        // entries.
        Game game = new Game(null, "GuidanceOFF=0");
        Assert.Equal("test0002", game.Saved("FILEID"));
        Assert.Equal("2000", game.Saved("ROLE/Money"));
        Assert.Equal(30, game.Save().SelectSingleNode("DATA/HONOUR").ChildNodes.Count);
        // Buying item2 on the Prop tab costs 400 (2000 to 1600) and raises Prop2 from 3 to 4. Both
        // are already in the save while the shop is still open.
        game.Do("click Update", "click Prop", "click item2/UpdateLevel");
        Assert.Equal("1600", game.Saved("ROLE/Money"));
        Assert.Equal("4", game.Saved("ROLE/Prop2"));
    }

    [Fact]
    public void SoundOffStopsTheMusicAndIsKept()
    {
        if (Fresh.Run()) return;
        Game game = new Game(null, "GuidanceOFF=0");
        // While sound is on, the Camera line of Screen carries a ~ mark with bgm1. After sound is
        // switched off and a run is started, no ~ remains, and xxXK_Sounds_State=0 is kept in
        // PlayerPrefs.txt.
        Assert.Contains("Camera ~bgm1", game.Screen("Camera"));
        game.Do("click Install", "click Sound", "click Exit", "click Begin", "wait 2");
        Assert.DoesNotContain("~", game.Screen("Camera"));
        Assert.Contains("xxXK_Sounds_State=0", File.ReadAllText(Path.Combine(game.Data, "PlayerPrefs.txt")));
    }

    [Fact]
    public void DecorationsLeavesAndTheDartAlert()
    {
        if (Fresh.Run()) return;
        Game game = new Game(null, "GuidanceOFF=0");
        // Leaves show on the menu, and a front decoration sprite and the middle backdrop show in a
        // run. An AlertPoint appears within a limit of 90, and enemy_110 is visible once it does.
        Assert.True(game.Visible("YeziManager/Yezi(Clone)"));
        game.Do("click Begin", "wait 2");
        Assert.NotEmpty(game.Sprite("FrontDecNode/Dec0/Sprite"));
        Assert.True(game.Visible("MidBg/MidBg_"));
        Assert.True(game.Until(g => g.Visible("AlertAnchor/AlertPoint(Clone)"), 90));
        Assert.True(game.Visible("enemy_110"));
    }

    [Fact]
    public void LoginDataIsReadAndLogged()
    {
        if (Fresh.Run()) return;
        Game game = new Game(null, "GuidanceOFF=0");
        string json = Path.Combine(game.Data, "login.json");
        File.WriteAllText(json, "{\"gold\":120,\"diamond\":7,\"power\":30,\"items\":{\"item1\":1,\"item2\":2,\"item3\":3,\"item4\":4,\"item5\":5,\"item6\":6},"
            + "\"challengeMission\":{\"mission\":11,\"status\":1},\"dailyMission\":{\"mission\":12,\"status\":0},\"loginRewardsDays\":3}");
        int start = game.Output.GetStringBuilder().Length;
        game.Do("login file://" + json);
        string[] logged = game.Output.ToString().Substring(start).Trim().Split('\n');
        Assert.Equal(new[] { "120", "7", "30", "1", "2", "3", "4", "5", "6", "11", "1", "12", "0", "69" }, logged[1..^1]);
    }

    [Fact]
    public void PurchaseResultRevivesThePlayer()
    {
        if (Fresh.Run()) return;
        Game game = Game.Run();
        Assert.True(game.Until(g => g.Visible("EnemyNode/enemy_11")));
        // After dying to enemy_11, pressing R_btn leaves the Resurgence offer up.
        game.Do("touch enemy_11", "wait 1", "click R_btn");
        Assert.True(game.Visible("Prop/Resurgence"));
        // OnBuySuccess("PAY01") revives the player. Half a second later the offer and overlay are
        // gone, xishou shows on the player and the score rises again.
        ResourceCache.getInstance().GlobalObject.GetComponent<Global>().OnBuySuccess("PAY01");
        game.Do("wait 0.5");
        Assert.False(game.Visible("Prop/Resurgence") || game.Visible("Panel/TransparentScene"));
        Assert.True(game.Visible("Player/xishou"));
        int score = game.Number("Score/Label");
        game.Do("wait 1");
        Assert.True(game.Number("Score/Label") > score);
    }
}
