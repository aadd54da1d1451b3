/*
 * Checks the rules that the player jobs depend on, grouping related cases in each test. Like
 * JobTests, each test begins with Fresh.Run() and builds a Game. Many then reach into the game's
 * singletons and shared fields directly: they set values such as Share.mScore, SkillPowerValue, a
 * sprite fill or a camera position, call into the managers, and read the effect back through the
 * screen, the save or the managers' own lists.
 */
using System.IO;
using System.Linq;
using System.Xml;
using Assets.scripts.com.sellelio.pk.cache;
using Assets.scripts.com.sellelio.pk.core;
using Assets.scripts.com.sellelio.pk.manager;
using Assets.scripts.com.sellelio.pk.service;
using Assets.scripts.com.sellelio.pk.thread;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules that the jobs rest on, related cases together.
/// </summary>
public class RuleTests
{
    [Fact]
    public void SaveUpgradesTheOldLayoutAndRoutesWrites()
    {
        if (Fresh.Run()) return;
        // An old save with FILEID test0001 is upgraded to test0002. Its Money and Honour3 are
        // kept, the ten role counters below are added as 0 (UseSkill3 is not), and HONOUR is
        // filled out to 30 entries.
        Game game = new Game(Game.SaveXml("test0001", "Money=777", "Honour3=1"), "GuidanceOFF=0");
        Assert.Equal("test0002", game.Saved("FILEID"));
        Assert.Equal("777", game.Saved("ROLE/Money"));
        Assert.Equal("1", game.Saved("HONOUR/Honour3"));
        foreach (string key in new[] { "UseSkill0", "UseSkill1", "UseSkill2", "KillEnemyLayer2", "KillEnemyLayer3", "KillEnemyAll", "BeKillByEnemy_AattA", "BeKillByEnemy_AattB", "BeKillByEnemy_AattC", "BeKillByAll" })
        {
            Assert.Equal("0", game.Saved("ROLE/" + key));
        }
        Assert.Null(game.Save().SelectSingleNode("DATA/ROLE/UseSkill3"));
        Assert.Equal(30, game.Save().SelectSingleNode("DATA/HONOUR").ChildNodes.Count);
        // OnCheckHonour and OnCheckRole return "0" for a key the save lacks and add it to the save
        // with that value, each in its own section. That is why Honour30 appears under HONOUR but
        // not under ROLE.
        Assert.Equal("0", GameServer.OnCheckHonour("Honour30"));
        Assert.Equal("0", GameServer.OnCheckRole("Extra"));
        Assert.Equal("0", game.Saved("HONOUR/Honour30"));
        Assert.Equal("0", game.Saved("ROLE/Extra"));
        Assert.Null(game.Save().SelectSingleNode("DATA/ROLE/Honour30"));
    }

    [Fact]
    public void RankIsOrderedByScoreAndKeptToTen()
    {
        if (Fresh.Run()) return;
        Game game = new Game(null, "GuidanceOFF=0");
        // Twelve scores go through UpdateRank, each with a kill count of score / 100. The rank
        // keeps the ten highest in descending order: 1000 leads, and one of the two 100s and the
        // 50 fall off.
        int[] scores = { 300, 100, 900, 500, 100, 700, 200, 800, 50, 600, 400, 1000 };
        foreach (int score in scores)
        {
            Share.mScore = score;
            Share.mKillNumber = score / 100;
            GameServer.UpdateRank();
        }
        XmlNode rank = game.Save().SelectSingleNode("DATA/RANK");
        Assert.Equal(10, rank.ChildNodes.Count);
        int[] saved = Enumerable.Range(0, 10).Select(i => int.Parse(rank.SelectSingleNode("Rank" + i + "/Score").InnerText)).ToArray();
        Assert.Equal(scores.OrderByDescending(s => s).Take(10), saved);
        // The rank screen gives the first row the paihang1 sprite, and exactly three rows carry a
        // paihang sprite.
        game.Do("click Rank");
        Assert.Equal("paihang1", game.Sprite("List/Rank(Clone)/Sprite"));
        Assert.Contains("Score \"1000\"", game.Screen("List"));
        Assert.Equal(3, game.Screen("List").Split('\n').Count(line => line.Contains("[paihang")));
    }

    [Fact]
    public void LevelDataLoopsFromThePastEntryAndFillsTheSkyMaps()
    {
        if (Fresh.Run()) return;
        Game game = Game.Run();
        // For config 3, the loop start index points at the first enemy entry past x 72000, and the
        // building loop start follows the same rule.
        EnemyNode[] enemies = EnemyManager.getInstance().EnemyNodeList[3];
        int loop = EnemyManager.getInstance().EnemyLoopStartID[3];
        Assert.True(enemies[loop].X > 72000 && enemies[loop - 1].X <= 72000);
        BuildNode[] buildings = BuildingManager.getInstance().BuildNodeList[3];
        int buildLoop = BuildingManager.getInstance().BuildLoopStartID[3];
        Assert.True(buildings[buildLoop].X > 72000 && buildings[buildLoop - 1].X <= 72000);

        // With the config index on the last enemy and the camera at its x, one
        // EnemyThread.execute() sets EnemyOutLength to 18000. It also queues the loop-start enemy
        // again, shifted by that length to enemies[loop].X + 18000.
        ResourceCache.getInstance().EnemyConfigID = enemies.Length - 1;
        Camera.main.transform.localPosition = new Vector3(enemies[^1].X, 0, 0);
        EnemyThread.execute();
        Assert.Equal(18000, ResourceCache.getInstance().EnemyOutLength);
        Assert.Contains(EnemyManager.getInstance().EnemyQueue.ToArray(), e => ((Enemy)e).getLocalPosition().x == enemies[loop].X + 18000);

        // The sky map holds two blocks. Every sky enemy has type 100 to 102 or 110 to 112, and
        // every sky road has type 1.
        Assert.Equal(2, SkyManager.getInstance().EnemyNodeMap.Count);
        foreach (int block in new[] { 0, 1 })
        {
            var sky = (System.Collections.Generic.List<EnemyNode>)SkyManager.getInstance().EnemyNodeMap[block];
            Assert.All(sky, n => Assert.Contains(n.Type, new[] { 100, 101, 102, 110, 111, 112 }));
            var roads = (System.Collections.Generic.List<RoadNode>)SkyManager.getInstance().RoadNodeMap[block];
            Assert.All(roads, n => Assert.Equal(1, n.Type));
        }
    }

    [Fact]
    public void ShopFourthLevelHidesTheButtonAndPropsAreConsumables()
    {
        if (Fresh.Run()) return;
        // With Ability2 at 3, the price shows 7200. Buying the fourth level hides both the upgrade
        // button and the price, and all four stars show xing.
        Game game = new Game(Game.SaveXml("test0002", "Money=10000", "Ability2=3"), "GuidanceOFF=0").Do("click Update");
        Assert.Equal("7200", game.Text("item2/Money/Label"));
        game.Do("click item2/UpdateLevel");
        Assert.False(game.Visible("item2/UpdateLevel") || game.Visible("item2/Money"));
        Assert.Equal(4, Enumerable.Range(0, 4).Count(j => game.Sprite("item2/Level/level" + j) == "xing"));
        Assert.Equal("4", game.Saved("ROLE/Ability2"));
        // Props can be bought again and again. item1 rises to 4, its button stays, and the
        // BuySucceed notice is gone after 0.6 seconds. Gold ends at 2200, which is 10000 - 7200 -
        // 600 for the prop.
        game.Do("click Prop", "click item1/UpdateLevel");
        Assert.Equal("4", game.Text("item1/ShowPropNum/Label"));
        Assert.True(game.Visible("BuySucceed") && game.Visible("item1/UpdateLevel"));
        Assert.False(game.Visible("item3"));
        game.Do("wait 0.6");
        Assert.False(game.Visible("BuySucceed"));
        Assert.Equal("2200", game.Saved("ROLE/Money"));
    }

    [Fact]
    public void DeathHonoursByAttackerAndKillMilestonesQueueTheirTitles()
    {
        if (Fresh.Run()) return;
        // With KillEnemyAll=99 the first kill reaches 100 and also earns Honour0. The two titles
        // are queued: HonourTitle[8] shows first, and HonourTitle[0] shows 1.6 seconds later.
        Game game = Game.Run(Game.SaveXml("test0002", "KillEnemyAll=99"));
        Assert.True(game.Until(g => g.Visible("EnemyNode/enemy_10")));
        game.Do("touch enemy_10");
        Assert.Equal(Share.HonourTitle[8], game.Text("HonourTitle/Label"));
        game.Do("wait 1.6");
        Assert.Equal(Share.HonourTitle[0], game.Text("HonourTitle/Label"));
        foreach (int type in new[] { 110, 111, 112 })
        {
            int x = (int)Camera.main.transform.localPosition.x + 300;
            game.Do("wait 2.2");
            // Each pass places an enemy of type 110, 111 or 112 at y -160, 300 ahead of the
            // camera. The player dies to it and is revived with PAY01.
            EnemyManager.getInstance().AddEnemyToGuideScene(type, x, -160);
            game.Do("touch enemy_" + type, "wait 1");
            Assert.True(game.Visible("Prop/Resurgence"));
            ResourceCache.getInstance().GlobalObject.GetComponent<Global>().OnBuySuccess("PAY01");
        }
        game.Do("wait 2.2", "click PauseButton", "click BackButton");
        // One death to each of the three types sets BeKillByAll to 3, one of them is counted in
        // BeKillByEnemy_AattB, and honours 0, 8, 7, 5 and 2 are all won. The kill counter ends at
        // 100.
        foreach (string honour in new[] { "Honour0", "Honour8", "Honour7", "Honour5", "Honour2" })
        {
            Assert.Equal("1", game.Saved("HONOUR/" + honour));
        }
        Assert.Equal("1", game.Saved("ROLE/BeKillByEnemy_AattB"));
        Assert.Equal("3", game.Saved("ROLE/BeKillByAll"));
        Assert.Equal("100", game.Saved("ROLE/KillEnemyAll"));
    }

    [Fact]
    public void ScoreAndRewardWithAbilityAndDoubleReward()
    {
        if (Fresh.Run()) return;
        Game game = Game.Run(Game.SaveXml("test0002", "Ability1=10"));
        Assert.True(game.Until(g => g.Visible("EnemyNode/enemy_10")));
        game.Do("touch enemy_10", "click DoubleReward", "wait 0.3");
        // Distance is camera x / 48 minus 5, and the score must lie within 20 below distance * 10
        // + 50. For camera x 4800 that gives a distance of 95 and a window of 930 to 950.
        int distance = (int)(Camera.main.transform.localPosition.x / 48f) - 5;
        Assert.InRange(game.Number("Score/Label"), distance * 10 + 50 - 20, distance * 10 + 50);
        game.Do("click PauseButton");
        int score = game.Number("Score/Label");
        game.Do("click BackButton");
        // With Ability1 at 10 and DoubleReward, the reward is (int)(score * 1.5 / 80) * 2, so a
        // score of 800 gives 15, doubled to 30. The saved money is that reward plus 2000 and
        // Honour0's value.
        int reward = (int)(score * 1.5f / 80) * 2;
        Assert.Equal(reward, Share.mReward);
        Assert.Equal((2000 + Share.HonourValue[0] + reward).ToString(), game.Saved("ROLE/Money"));
    }

    [Fact]
    public void DyingInTheSkyEndsTheRunWithoutTheSky()
    {
        if (Fresh.Run()) return;
        Game game = Game.Run();
        Assert.True(game.Until(g => g.Visible("EnemyNode/enemy_10")));
        // A power fill of 0.995 makes the next kill enough to switch to the sky, where enemy_11
        // appears within a limit of 5.
        game.Host.Find("Power/Value").GetComponent<UISprite>().fillAmount = 0.995f;
        game.Do("touch enemy_10");
        Assert.True(game.Until(g => g.Visible("sky_enemy/enemy_11"), 5));
        game.Do("touch sky_enemy/enemy_11", "wait 1");
        Assert.True(game.Visible("Prop/Resurgence"));
        // After a death in the sky the score stays the same for six seconds and the sky panel
        // stays up. Cancelling and playing again starts the next run on the ground.
        int score = game.Number("Score/Label");
        game.Do("wait 6");
        Assert.True(game.Visible("Panel/sky") && !game.Visible("GamePanel"));
        Assert.Equal(score, game.Number("Score/Label"));
        game.Do("click CancleButton", "click PlayAgain", "wait 2");
        Assert.True(game.Visible("GamePanel") && !game.Visible("Panel/sky"));
    }

    [Fact]
    public void ABackdropThatStoppedMovesAgainInTheNextRun()
    {
        if (Fresh.Run()) return;
        Game game = Game.Run();
        Transform backdrop = game.Host.Find("Panel/BackgroundNode").transform;
        // A backdrop placed at -2399.5 sits at -2400 after one second, checked to 0 decimal
        // places. Starting the next run puts it back between -100 and -10.
        backdrop.localPosition = new Vector3(-2399.5f, 0, 2);
        game.Do("wait 1");
        Assert.Equal(-2400, backdrop.localPosition.x, 0);
        game.Do("click PauseButton", "click BackButton", "click Begin", "wait 2");
        Assert.InRange(backdrop.localPosition.x, -100, -10);
    }

    [Fact]
    public void SwipingDownFromTheTopFloorPassesAOneFloorBuildingInRange()
    {
        if (Fresh.Run()) return;
        Game game = Game.Run();
        int x = (int)Camera.main.transform.localPosition.x;
        // A type 121 building 300 behind the camera and a type 122 building 200 behind are queued.
        // The player lands on an upCol and is placed at y 290.
        Building low = BuildingManager.getInstance().AddBuildToGuideScene(121, x - 300);
        Building high = BuildingManager.getInstance().AddBuildToGuideScene(122, x - 200);
        BuildingManager.getInstance().BuildingQueue.Enqueue(low);
        BuildingManager.getInstance().BuildingQueue.Enqueue(high);
        game.Do("land upCol");
        game.Host.Find("Player").transform.localPosition = new Vector3(0, 290, 0);
        // Swipe down makes the higher building's upper collider a trigger and switches the player
        // to a xia sprite.
        game.Do("swipe down");
        Assert.True(high.UpCollider.isTrigger);
        Assert.StartsWith("xia", game.Sprite("Player/player"));
    }

    [Fact]
    public void SkillThresholds()
    {
        if (Fresh.Run()) return;
        Game game = Game.Run();
        Player player = PlayerCache.getInstance().Player;
        // At power 19 no skill fires. At 20 the full-screen attack fires and leaves 0 to 1. At 45
        // updateJTC fires, leaves 5 to 6 and is gone after six seconds. At 60, EffectSkillJZZ
        // shows within 0.1 seconds.
        player.SkillPowerValue = 19;
        game.Do("click SkillButton");
        Assert.False(game.Visible("FullSceenAttack") || game.Visible("Player/updateJTC"));
        player.SkillPowerValue = 20;
        game.Do("click SkillButton");
        Assert.True(game.Visible("FullSceenAttack"));
        Assert.InRange(player.SkillPowerValue, 0, 1);
        player.SkillPowerValue = 45;
        game.Do("click SkillButton");
        Assert.True(game.Visible("Player/updateJTC"));
        Assert.InRange(player.SkillPowerValue, 5, 6);
        game.Do("wait 6");
        Assert.False(game.Visible("Player/updateJTC"));
        player.SkillPowerValue = 60;
        game.Do("wait 0.1");
        Assert.True(game.Visible("Player/EffectSkillJZZ(Clone)"));
        // Reaching the three skills leaves each of UseSkill0, UseSkill1 and UseSkill2 at 1 in
        // ReadWriteData.RoleInfo.
        Assert.Equal("1", ReadWriteData.RoleInfo["UseSkill0"]);
        Assert.Equal("1", ReadWriteData.RoleInfo["UseSkill1"]);
        Assert.Equal("1", ReadWriteData.RoleInfo["UseSkill2"]);
    }

    [Fact]
    public void BoostsPaidInGoldOrGreyedOut()
    {
        if (Fresh.Run()) return;
        // With no props and 700 gold, Sprint shows goumai and is paid in gold. Money becomes 700 -
        // 600 plus Honour3's value, and FullEnergy then leaves the money unchanged with its button
        // still up.
        Game game = Game.Run(Game.SaveXml("test0002", "Money=700", "Prop0=0", "Prop1=0", "Prop2=0"));
        Assert.Equal("goumai", game.Sprite("Prop/Sprint/Show"));
        Assert.Equal("0003", game.Sprite("Prop/DoubleReward/Sprite"));
        game.Do("click Sprint");
        Assert.True(game.Visible("Player/updateJTC"));
        Assert.Equal(700 - 600 + Share.HonourValue[3], Share.mMoney);
        game.Do("click FullEnergy");
        Assert.True(game.Visible("Prop/FullEnergy"));
        Assert.Equal(700 - 600 + Share.HonourValue[3], Share.mMoney);
        // In the next run DoubleReward shows huigoumai, and clicking it does nothing: the button
        // stays and Share.flag_dr stays false. The skill gauge fill also starts under 0.1.
        game.Do("click PauseButton", "click BackButton", "wait 10", "click Begin", "wait 2");
        Assert.Equal("huigoumai", game.Sprite("Prop/DoubleReward/Show"));
        Assert.True(game.Host.Find("SkillButton/FrontGround").GetComponent<UISprite>().fillAmount < 0.1f);
        game.Do("click DoubleReward");
        Assert.True(game.Visible("Prop/DoubleReward"));
        Assert.False(Share.flag_dr);
    }

    [Fact]
    public void SoundPoolsGrowWithOverlapAndTheOffSwitchSilences()
    {
        if (Fresh.Run()) return;
        Game game = new Game(null, "GuidanceOFF=0");
        GameObject camera = GameObject.Find("Camera");
        // Two overlapping jump sounds add one AudioSource to Camera, and both play jump. After 2.5
        // seconds two more reuse the pool without a new source. Sound off then drops bgm1 and
        // mutes every jump source.
        int sources = camera.GetComponents<AudioSource>().Length;
        SoundsManager.getInstance().PlayRoleJumpSound();
        SoundsManager.getInstance().PlayRoleJumpSound();
        Assert.Equal(sources + 1, camera.GetComponents<AudioSource>().Length);
        Assert.Equal(2, camera.GetComponents<AudioSource>().Count(a => a.clip.name == "jump" && a.isPlaying));
        game.Do("wait 2.5");
        SoundsManager.getInstance().PlayRoleJumpSound();
        SoundsManager.getInstance().PlayRoleJumpSound();
        Assert.Equal(sources + 1, camera.GetComponents<AudioSource>().Length);
        game.Do("click Install", "click Sound");
        Assert.DoesNotContain("~bgm1", game.Screen("Camera"));
        Assert.All(camera.GetComponents<AudioSource>().Where(a => a.clip.name == "jump"), a => Assert.True(a.mute));
    }

    [Fact]
    public void SoundOffAtStartShowsTheMarkAndPlaysNothing()
    {
        if (Fresh.Run()) return;
        // Preferences holding xxXK_Sounds_State=0 start with sound off. The Sound toggle shows sz8
        // with its mark, Camera carries no ~ mark, and clicking Sound brings bgm1 back.
        Game game = new Game(null, "GuidanceOFF=0\nxxXK_Sounds_State=0").Do("click Install");
        Assert.Equal("sz8", game.Sprite("Sound/Background"));
        Assert.True(game.Visible("Sound/Sprite"));
        Assert.DoesNotContain("~", game.Screen("Camera"));
        game.Do("click Sound");
        Assert.Contains("~bgm1", game.Screen("Camera"));
    }

    [Fact]
    public void PurchaseResultsAddGold()
    {
        if (Fresh.Run()) return;
        Game game = new Game(null, "GuidanceOFF=0").Do("click Update");
        Global global = ResourceCache.getInstance().GlobalObject.GetComponent<Global>();
        // Starting from 2000 gold, PAY02 raises it to 7000. PAY03 and PAY04 together add 35000,
        // reaching 42000, and PAY09 leaves the saved money unchanged.
        global.OnBuySuccess("PAY02");
        Assert.Equal("7000", game.Text("UpdateScene(Clone)/Label"));
        global.OnBuySuccess("PAY03");
        global.OnBuySuccess("PAY04");
        Assert.Equal("42000", game.Text("UpdateScene(Clone)/Label"));
        global.OnBuySuccess("PAY09");
        Assert.Equal("42000", ReadWriteData.RoleInfo["Money"]);
    }

    [Fact]
    public void LoginErrorIsLoggedAndDataPathXmlKeepsItsCopy()
    {
        if (Fresh.Run()) return;
        // A login URL pointing at a file that does not exist logs a line containing "error is :".
        Game game = new Game(null, "GuidanceOFF=0").Do("login file://" + Path.Combine(Path.GetTempPath(), "none.json"));
        Assert.Contains("error is :", game.Output.ToString());

        // With an empty XML folder under game.Data, loadDataPathXML still returns a document whose
        // root is CONFIG_INFO. Once that file is replaced with 600 copies of a non-ASCII
        // character, loadDataPathXML returns that text intact, while loadXML still reads the
        // CONFIG_INFO document.
        Directory.CreateDirectory(Path.Combine(game.Data, "XML"));
        Assert.Equal("CONFIG_INFO", XMLManager.loadDataPathXML("XML/worldData.xml").DocumentElement.Name);
        File.WriteAllText(Path.Combine(game.Data, "XML/worldData.xml"), "<EDITED>" + new string('\u6C49', 600) + "</EDITED>");
        Assert.Equal(new string('\u6C49', 600), XMLManager.loadDataPathXML("XML/worldData.xml").DocumentElement.InnerText);
        Assert.Equal("CONFIG_INFO", XMLManager.loadXML("XML/worldData.xml").DocumentElement.Name);
    }
}
