/*
 * Drives fights through the host the way a player would, and checks what each screen shows and
 * what the profile saves. Open boots and picks a mode. Begin clears the start pop-up and the
 * countdown. Shoot, Struck and Die then play out hits. The fighters stay inactive until the
 * countdown ends, so a fight needs Open and then Begin before anything can shoot or be hit. Player
 * and Enemy read the shared game data on each access, so they name the fighters of the fight
 * opened last. Count and WaitFor let facts check objects on screen across every scene root.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Plays fights through the host as a player would: the starting man with the Pistol (attack 20)
/// and 110 health (100 and the hat's 10). The quick duel's enemy is drawn at random; stage 1's is
/// fixed: player101 with the Pistol and 80 health.
/// </summary>
static class Fight
{
    /// <summary>
    /// Read from the shared game data on each access, so after a new Open it names the newly booted
    /// fight's player, not one from an earlier fight.
    /// </summary>
    public static PlayerController Player { get { return GameData.Instance.dataUnion.playerController; } }

    public static PlayerController Enemy { get { return GameData.Instance.dataUnion.enemyController; } }

    /// <summary>
    /// Boots the game, closes the rate-us popup and chooses the mode; stops at its start pop-up.
    /// </summary>
    public static GameHost Open(string mode, string dataDir = null)
    {
        // A data directory makes the fight run on that saved profile, so a later boot can read
        // back what it saved; null is passed on to Boot as it is.
        GameHost host = Play.Boot(dataDir);
        // The waits give the mode list time to open and the fight scene time to load before the
        // start pop-up is read.
        host.Do("click bg/cancel", "click bg/strat", "wait 1", "click bg/" + mode, "wait 3");
        return host;
    }

    /// <summary>
    /// Taps the start pop-up away and waits out the countdown until the fighters are let go.
    /// </summary>
    public static GameHost Begin(this GameHost host)
    {
        // The countdown shows 3 right after the tap and is gone five seconds later, when both
        // fighters turn active.
        host.Do("press 900 400", "release", "wait 5");
        return host;
    }

    /// <summary>
    /// Holds the trigger until the player's next shot leaves, then reports that bullet hitting
    /// the part (an enemy body part, bottle, bird or knife).
    /// </summary>
    public static string Shoot(this GameHost host, string part)
    {
        // A shot has left only once the magazine count drops, so the count before pressing is kept
        // to compare against.
        int before = Player.frontArmController.BulletCount;
        string output = host.Run("press 900 400");
        // Holds in 0.01 second steps for at most 120 steps, about 1.2 seconds of play; if no shot
        // leaves in that time, the loop ends and the hit is reported anyway.
        for (int i = 0; i < 120 && Player.frontArmController.BulletCount == before; i++)
        {
            output += host.Run("hold 0.01");
        }
        // The hit is reported while the trigger is still held and then released; the returned text
        // joins the output of every command, so callers can search it.
        return output + host.Do("hit " + part, "release");
    }

    /// <summary>
    /// Waits for an enemy projectile in flight and reports it hitting the player's part.
    /// </summary>
    public static string Struck(this GameHost host, string part)
    {
        // Up to 100 tries with 0.1 seconds between them, about ten seconds, gives the enemy time
        // to fire; while nothing is flying the host answers "no projectile".
        for (int i = 0; i < 100; i++)
        {
            string output = host.Run("hit-player " + part);
            if (!output.Contains("no projectile"))
            {
                return output;
            }
            host.Run("wait 0.1");
        }
        // An empty string means no projectile came in time; callers judge the outcome from later
        // screens, not from this text.
        return "";
    }

    /// <summary>
    /// Takes enemy shots in the head until the player dies, then waits for the lose screen.
    /// </summary>
    public static string Die(this GameHost host)
    {
        // The cap of 50 strikes keeps the loop finite if the enemy stops shooting; IsDead is
        // checked before each strike, so nothing follows the fatal one.
        for (int i = 0; i < 50 && !Player.IsDead; i++)
        {
            host.Struck("head");
        }
        // Three seconds lets the end screen replace the fight view before it is printed.
        return host.Do("wait 3", "show");
    }

    /// <summary>
    /// Counts components of type T on objects active in the hierarchy under every scene root,
    /// narrowed by which when given and counting all when it is null. Knives are told apart by
    /// parent: one still in a hand has a parent, a thrown one has none.
    /// </summary>
    public static int Count<T>(Func<T, bool> which = null) where T : Component
    {
        return Engine.Roots.SelectMany(r => r.GetComponentsInChildren<T>()).Count(c => c.gameObject.activeInHierarchy && (which == null || which(c)));
    }

    /// <summary>
    /// Waits in steps of 0.05 seconds, for up to 10 seconds, until the condition holds.
    /// </summary>
    public static void WaitFor(this GameHost host, Func<bool> condition)
    {
        // After 200 steps, about ten seconds, the loop ends without failing; if the condition
        // never held, it is the caller's next assertion that fails.
        for (int i = 0; i < 200 && !condition(); i++)
        {
            host.Run("wait 0.05");
        }
    }
}

/// <summary>
/// Jobs 16 to 24: the fights, pause and end screens as the host plays them, then the rules the
/// fights rest on.
/// </summary>
public class FightJobTests
{
    [Fact]
    public void AFightStartsFromItsPopUpThroughTheCountdown()
    {
        GameHost host = Fight.Open("quickPlay");
        string popUp = host.Run("show");
        int health = (int)Fight.Enemy.MaxBloodCount;
        Assert.Contains("scene: FightScene  view: FightView", popUp);
        Assert.Contains("StartPopUp/FastLevel/Weapon: \"" + Fight.Enemy.GunData.gunName + "\"", popUp);
        Assert.Contains("StartPopUp/FastLevel/HP/Text: \"" + health + "\"", popUp);
        Assert.Contains("HealthBar/Enemy/Text: \"" + health + "/" + health + "\"", popUp);
        Assert.Contains("HealthBar/Player/Text: \"110/110\"", popUp);
        // The quick duel's enemy gets the player's health plus -10 to 20.
        Assert.InRange(health, 100, 130);
        // Neither fighter is active while the pop-up is up, so nothing can shoot before the
        // countdown.
        Assert.False(Fight.Player.Active || Fight.Enemy.Active);

        string countDown = host.Do("press 900 400", "release", "show");
        Assert.Contains("FightView/CoolDown: \"3\"", countDown);
        Assert.DoesNotContain("StartPopUp", countDown);
        Assert.Contains("FightView/CoolDown: \"1\"", host.Do("wait 2", "show"));

        string started = host.Do("wait 3", "show");
        Assert.DoesNotContain("CoolDown", started);
        Assert.True(Fight.Player.Active && Fight.Enemy.Active);
        // When the countdown is over, the enemy's ammo label no longer reads its gun's full
        // capacity, so the enemy is already firing.
        Assert.DoesNotContain("enemybullet/Text: \"" + Fight.Enemy.GunData.capasity + "\"", started);
    }

    [Fact]
    public void QuickDuelIsWonByHitsAndLostToTheEnemysHits()
    {
        GameHost host = Fight.Open("quickPlay").Begin();
        int health = (int)Fight.Enemy.MaxBloodCount;
        string screen = host.Shoot("head") + host.Run("show");
        // The Pistol's 20 attack counts double on the head, so one shot takes 40 off the enemy and
        // pays 10 coins, and the magazine label reads 5 after it.
        Assert.Contains("HealthBar/Enemy/Text: \"" + (health - 40) + "/" + health + "\"", screen);
        Assert.Contains("HealthBar/Enemy/damage: \"-40\"", screen);
        Assert.Contains("playerbullet/Text: \"5\"", screen);
        Assert.Contains("FightView/Coin/Text: \"10\"", screen);
        Assert.Contains("fightTipDisplay(Clone)/Text: \"Head Shot!\"", screen);
        Assert.Single(GameData.Instance.dataUnion.enemyHeadWoundList);

        screen = host.Shoot("trunk") + host.Run("show");
        // A trunk hit takes 30 more, 70 in all, and adds 5 coins for 15; head wounds and other
        // wounds go to separate lists.
        Assert.Contains("HealthBar/Enemy/Text: \"" + (health - 70) + "/" + health + "\"", screen);
        Assert.Contains("fightTipDisplay(Clone)/Text: \"Chest Shot!\"", screen);
        Assert.Contains("FightView/Coin/Text: \"15\"", screen);
        Assert.Single(GameData.Instance.dataUnion.enemyWoundList);

        // The enemy has 100 to 130 health and loses 40 per head shot, so this takes three or four
        // shots.
        while (!Fight.Enemy.IsDead)
        {
            host.Shoot("head");
        }
        Assert.Contains("view: WinView1", host.Do("wait 3", "show"));

        host = Fight.Open("quickPlay").Begin();
        host.Struck("head");
        // The enemy's head shot also counts double, so with a 20-attack gun the bar would read
        // 70/110.
        int left = 110 - 2 * Fight.Enemy.GunData.attackValue;
        Assert.Contains("HealthBar/Player/Text: \"" + left + "/110\"", host.Run("show"));
        Assert.Contains("view: LoseView1", host.Die());
    }

    [Fact]
    public void EndlessWinSavesTheNextRoundAndALifeReplaysIt()
    {
        // A fresh data directory, so the saved Round and Lives can be read back after a reboot.
        string dataDir = Play.NewDataDir();
        GameHost host = Fight.Open("stageMode", dataDir);
        Assert.Contains("StartPopUp/EndlessLevel/Text: \"Stage 1\"", host.Run("show"));
        host.Begin();
        // Stage 1's enemy has 80 health, so two 40-point head shots end the fight, pay +20 coins
        // and save Round 1.
        host.Shoot("head");
        host.Shoot("head");
        string won = host.Do("wait 3", "show");
        Assert.Contains("view: WinView2", won);
        Assert.Contains("WinView2/bg/addCoin/addCoinCount: \"+20\"", won);
        Assert.Equal(1, GameData.Instance.profileData.Round);

        // Retreat leads on to Stage 2, whose enemy starts at 100 health.
        string next = host.Do("click bg/retreat", "wait 3", "show");
        Assert.Contains("StartPopUp/EndlessLevel/Text: \"Stage 2\"", next);
        Assert.Contains("HealthBar/Enemy/Text: \"100/100\"", next);

        Assert.Contains("view: LoseView3", host.Begin().Die());
        // Using a life on the lose screen replays Stage 2 with the player back at full health.
        string replay = host.Do("click bg/useRelive", "wait 3", "show");
        Assert.Contains("StartPopUp/EndlessLevel/Text: \"Stage 2\"", replay);
        Assert.Contains("HealthBar/Player/Text: \"110/110\"", replay);

        // A reboot on the same data shows the round and the spent life were saved: Round 1, and 2
        // of the 3 starting lives.
        Play.Boot(dataDir);
        Assert.Equal(1, GameData.Instance.profileData.Round);
        Assert.Equal(2, GameData.Instance.profileData.Lives);
    }

    [Fact]
    public void BirdHuntIsWonByAHitBirdAndLostByTimeOrByShootingTheMan()
    {
        GameHost host = Fight.Open("birdsHunt");
        Assert.Contains("StartPopUp/ShootBird/bg/Image/Text (1): \"20\"", host.Run("show"));
        host.Begin();
        // Six birds fly, and each hit bird adds 20 coins, the figure the start pop-up shows.
        Assert.Equal(6, Fight.Count<Bird>());
        Assert.Contains("FightView/Coin/Text: \"20\"", host.Shoot("bird") + host.Run("show"));
        Assert.Contains("FightView/Coin/Text: \"40\"", host.Shoot("bird") + host.Run("show"));
        // With a bird hit, the win screen follows once the time runs out; with none hit, the same
        // wait ends on the lose screen.
        Assert.Contains("view: WinView1", host.Do("wait 10", "show"));

        Assert.Contains("view: LoseView2", Fight.Open("birdsHunt").Begin().Do("wait 10", "show"));

        host = Fight.Open("birdsHunt").Begin();
        // Hitting the man's trunk ends on the lose screen with 0 coins.
        string lost = host.Shoot("trunk") + host.Do("wait 3", "show");
        Assert.Contains("view: LoseView2", lost);
        Assert.Contains("FightView/Coin/Text: \"0\"", lost);
    }

    [Fact]
    public void KnifeShootingIsWonBySurvivingTheKnivesAndLostToOne()
    {
        GameHost host = Fight.Open("knifeShooting");
        Assert.Contains("StartPopUp/ShootKnife/bg/Image/Text (1): \"15\"", host.Run("show"));
        host.Begin();
        // Each shot stops a thrown knife that was still flying at the player.
        for (int thrown = 1; thrown <= 2; thrown++)
        {
            // Waits until at least that many knives have left the hand, so have no parent, before
            // shooting one.
            host.WaitFor(() => Fight.Count<Knife>(k => k.transform.parent == null) >= thrown);
            Assert.Contains("FightView/Coin/Text: \"" + 15 * thrown + "\"", host.Shoot("knife") + host.Run("show"));
            // A shot knife stays at x velocity 0, and the number stopped equals the number shot.
            Assert.Equal(thrown, Fight.Count<Knife>(k => k.transform.parent == null && k.RigidBody.velocity.x == 0));
        }
        // Surviving for 15 seconds wins, and six knives are active by then, counting any still in
        // the hand.
        Assert.Contains("view: WinView1", host.Do("wait 15", "show"));
        Assert.Equal(6, Fight.Count<Knife>());

        // A knife still in the hand can neither be shot nor strike.
        host = Fight.Open("knifeShooting").Begin();
        host.WaitFor(() => Fight.Count<Knife>() == 1);
        Assert.Equal(1, Fight.Count<Knife>(k => k.transform.parent != null));
        // A knife still in a hand is no target for the player's shot and no projectile for the
        // enemy's hit until it is thrown.
        Assert.Contains("nothing to hit: knife", host.Run("hit knife"));
        Assert.Contains("no projectile in flight", host.Run("hit-player trunk"));
        // Struck waits for the throw, and one knife in the trunk kills the player.
        host.Struck("trunk");
        Assert.True(Fight.Player.IsDead);
        Assert.Contains("view: LoseView2", host.Do("wait 3", "show"));
    }

    [Fact]
    public void ShakingBottleIsWonByBreakingAllSixAndLostByHittingHerOrRunningDry()
    {
        GameHost host = Fight.Open("shakingBottle");
        Assert.Contains("StartPopUp/ShootBottle/bg/Image/Text (1): \"15\"", host.Run("show"));
        host.Begin();
        // Six bottles at 15 coins each: breaking them all leaves none and pays 90.
        Assert.Equal(6, Fight.Count<Bottle>());
        for (int i = 0; i < 6; i++)
        {
            host.Shoot("bottle");
        }
        Assert.Equal(0, Fight.Count<Bottle>());
        string won = host.Do("wait 3", "show");
        Assert.Contains("FightView/Coin/Text: \"90\"", won);
        Assert.Contains("view: WinView1", won);

        host = Fight.Open("shakingBottle").Begin();
        // Hitting the woman's trunk loses, and the bottles still active turn into Dynamic bodies.
        host.Shoot("trunk");
        Assert.Contains("view: LoseView2", host.Do("wait 3", "show"));
        Assert.All(Engine.Roots.SelectMany(r => r.GetComponentsInChildren<Bottle>()).Where(b => b.gameObject.activeInHierarchy),
            b => Assert.Equal(RigidbodyType2D.Dynamic, b.Rigidbody.bodyType));

        host = Fight.Open("shakingBottle").Begin();
        // Holding the trigger for five seconds with no bottle hit runs the magazine dry, which
        // also loses.
        Assert.Contains("view: LoseView2", host.Do("press 900 400", "hold 5", "release", "wait 5", "show"));
    }

    [Fact]
    public void PauseStopsTimeTogglesSoundsAndLeavesTheFight()
    {
        GameHost host = Fight.Open("quickPlay").Begin();
        // Pause sets the time scale to 0, so the enemy's magazine count stays the same through two
        // more seconds.
        string paused = host.Do("click ButtonPause", "wait 2", "show");
        Assert.Contains("view: PauseView", paused);
        Assert.Equal(0f, Time.timeScale);
        int enemyAmmo = Fight.Enemy.frontArmController.BulletCount;
        string toggled = host.Do("wait 2", "click bg/music", "click bg/sound", "show");
        Assert.Equal(enemyAmmo, Fight.Enemy.frontArmController.BulletCount);
        Assert.Contains("PauseView/bg/music/Text: \"Music:OFF\"", toggled);
        Assert.Contains("PauseView/bg/sound/Text: \"Sound:OFF\"", toggled);

        // Closing the pause view restores time scale 1. Music stays off as toggled, no shot is
        // printed in those two seconds, and the enemy's count changes once time runs again.
        string resumed = host.Do("click bg/close", "wait 2", "show");
        Assert.Contains("view: FightView", resumed);
        Assert.False(ZendaRa.AudioManager.Instance.MusicStatus);
        Assert.DoesNotContain("shoot", resumed);
        Assert.Equal(1f, Time.timeScale);
        Assert.NotEqual(enemyAmmo, Fight.Enemy.frontArmController.BulletCount);

        // In a quick duel, exit goes straight home with no confirmation.
        string home = host.Do("click ButtonPause", "click bg/exit", "wait 3", "show");
        Assert.Contains("scene: HomeScene", home);
        Assert.Contains("GameModeView/bg/quickPlay [button]", home);

        host = Fight.Open("stageMode").Begin();
        host.Shoot("head");
        host.Shoot("head");
        // After winning Stage 1 and moving on, exit asks first. Round stays 1 until the exit is
        // confirmed, and cancel returns to the pause view.
        host.Do("wait 3", "click bg/retreat", "wait 3", "click ButtonPause", "click bg/exit");
        Assert.Equal(1, GameData.Instance.profileData.Round);
        Assert.Contains("view: PauseView", host.Do("click bg/cancel", "show"));
        string left = host.Do("click bg/exit", "click bg/confirm", "wait 3", "show");
        Assert.Contains("GameModeView/bg/quickPlay [button]", left);
        // Confirming the exit resets Round to 0 and the time scale to 1, and the mode list shows.
        Assert.Equal(0, GameData.Instance.profileData.Round);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void WinScreenSavesExpAndCoinsAndDoublesThemOnce()
    {
        string dataDir = Play.NewDataDir();
        GameHost host = Fight.Open("shakingBottle", dataDir).Begin();
        for (int i = 0; i < 6; i++)
        {
            host.Shoot("bottle");
        }
        string won = host.Do("wait 3", "show");
        // Six bottles give +60 exp and +90 coins; after five seconds the level reads LV2, and gold
        // is 590, the starting 500 plus 90.
        Assert.Contains("WinView1/bg/addExp: \"+60\"", won);
        Assert.Contains("WinView1/bg/addCoin/addCoinCount: \"+90\"", won);
        Assert.Contains("WinView1/bg/lv: \"LV2\"", host.Do("wait 5", "show"));
        Assert.Equal(590, GameData.Instance.profileData.Gold);

        // Doubling shows +270, three times 90, but adds 180 to the saved gold, from 590 to 770;
        // the button then disables itself, so a second click does nothing.
        string doubled = host.Do("click bg/doubleRewards", "show");
        Assert.Contains("WinView1/bg/addCoin/addCoinCount: \"+270\"", doubled);
        Assert.Contains("WinView1/bg/doubleRewards [button, disabled]", doubled);
        Assert.Contains("is disabled", host.Run("click bg/doubleRewards"));
        Assert.Equal(770, GameData.Instance.profileData.Gold);

        string home = host.Do("click bg/confirm", "wait 3", "show");
        Assert.Contains("HomeSceneMainMenuView/gold/Text: \"770\"", home);
        Assert.Contains("detal/lv/lv: \"LV.2\"", home);
        Assert.Contains("GameModeView/bg/quickPlay [button]", home);

        // A reboot reads back 770 gold and character 100's 60 exp.
        Play.Boot(dataDir);
        Assert.Equal(770, GameData.Instance.profileData.Gold);
        Assert.Equal(60, GameData.Instance.characterDataDictionary["100"].CurrentExp);
    }

    [Fact]
    public void EachLoseScreenButtonGoesWhereItSays()
    {
        // Each pair is a lose-screen button and a path its target shows: quit goes to the mode
        // list, and the others go to the shop tab they name.
        foreach (var (button, shown) in new[] { ("quit", "GameModeView/bg/quickPlay"), ("buyEquipment", "bg/detal_helmet/"), ("buyHero", "bg/detal_player/") })
        {
            GameHost host = Fight.Open("quickPlay").Begin();
            // Holding the trigger for five seconds in the quick duel ends on LoseView1.
            Assert.Contains("view: LoseView1", host.Do("press 900 400", "hold 5", "release", "wait 3", "show"));
            Assert.Contains(shown, host.Do("click bg/" + button, "wait 3", "show"));
        }
        foreach (var (button, shown) in new[] { ("quit", "GameModeView/bg/quickPlay"), ("replaceGun", "bg/detal_gun/") })
        {
            GameHost host = Fight.Open("birdsHunt").Begin();
            // Letting bird hunt's time run out gives LoseView2, which has its own buttons.
            Assert.Contains("view: LoseView2", host.Do("wait 10", "show"));
            Assert.Contains(shown, host.Do("click bg/" + button, "wait 3", "show"));
        }

        GameHost endless = Fight.Open("stageMode").Begin();
        endless.Die();
        // The first death and three relives use up all three starting lives; an unpaid buyRelive
        // adds none, so only buyRelive remains.
        for (int i = 0; i < 3; i++)
        {
            endless.Do("click bg/useRelive", "wait 3");
            endless.Begin().Die();
        }
        string noLives = endless.Do("click bg/buyRelive", "show");
        Assert.Equal(0, GameData.Instance.profileData.Lives);
        Assert.Contains("LoseView3/bg/buyRelive [button]", noLives);
        Assert.DoesNotContain("useRelive", noLives);
        // Quit on the endless lose screen asks first through QuitFightSceneView, and confirm goes
        // home.
        Assert.Contains("view: QuitFightSceneView", endless.Do("click bg/quit", "show"));
        Assert.Contains("GameModeView/bg/quickPlay [button]", endless.Do("click bg/confirm", "wait 3", "show"));
    }

    [Fact]
    public void DamageFollowsTheBodyPartAndTheHatTakesAShotForNothing()
    {
        GameHost host = Fight.Open("stageMode").Begin();
        // A hit on the gun hand uses up the enemy's projectile without damage, so none is left to
        // hit the trunk.
        host.Struck("front_gun");
        Assert.Contains("no projectile in flight", host.Run("hit-player trunk"));
        // Running health under the enemy's 20-attack Pistol: the hat takes nothing, the shank and
        // arm take 20 each, the head 40 and the trunk 30, ending at 0.
        foreach (var (part, health) in new[] { ("hat", 110), ("back_shank", 90), ("front_bigarm", 70), ("head", 30), ("trunk", 0) })
        {
            host.Struck(part);
            Assert.Contains("HealthBar/Player/Text: \"" + health + "/110\"", host.Run("show"));
        }
    }

    [Fact]
    public void HitReactionsChainFromAnAnimationToTheRagdoll()
    {
        // Before each follow-up hit, the animator still runs and the trunk stays kinematic; after
        // the last one, the animator is off and the trunk is dynamic, yet the player lives. So
        // trunk and head hits go to the ragdoll on the second hit, thigh hits on the third.
        foreach (var (first, then) in new[] { ("trunk", new[] { "trunk" }), ("head", new[] { "trunk" }), ("front_thigh", new[] { "front_thigh", "front_thigh" }) })
        {
            GameHost host = Fight.Open("stageMode").Begin();
            Animator animator = Fight.Player.transform.Find("skeleton").GetComponent<Animator>();
            Rigidbody2D trunk = Fight.Player.bodyComponent.Rgdbody2D;
            host.Struck(first);
            foreach (string part in then)
            {
                Assert.True(animator.enabled, first);
                Assert.Equal(RigidbodyType2D.Kinematic, trunk.bodyType);
                host.Struck(part);
            }
            Assert.False(animator.enabled, first);
            Assert.Equal(RigidbodyType2D.Dynamic, trunk.bodyType);
            Assert.False(Fight.Player.IsDead);
        }
    }

    [Fact]
    public void TheFightEndsOnceWhoeverDiesFirst()
    {
        GameHost host = Fight.Open("stageMode").Begin();
        // Two enemy head shots take the player to 30, two player head shots kill the 80-health
        // enemy, and a third enemy head shot then kills the player too.
        host.Struck("head");
        host.Struck("head");
        host.Shoot("head");
        host.Shoot("head");
        host.Struck("head");
        Assert.True(Fight.Enemy.IsDead && Fight.Player.IsDead);
        // The enemy died first, so the win screen shows, no lose screen follows and Round is saved
        // as 1.
        string end = host.Do("wait 3", "show");
        Assert.Contains("view: WinView2", end);
        Assert.DoesNotContain("LoseView3", end);
        Assert.Equal(1, GameData.Instance.profileData.Round);
    }

    [Fact]
    public void HitsPayOnlyInQuickAndEndlessAndOnlyOnTheEnemy()
    {
        GameHost host = Fight.Open("stageMode").Begin();
        // Cumulative pay: the head pays 10 coins and 10 exp, the upper arm nothing and the thigh
        // 3.
        foreach (var (part, pay) in new[] { ("head", 10), ("front_bigarm", 10), ("front_thigh", 13) })
        {
            host.Shoot(part);
            Assert.Equal(pay, GameData.Instance.dataUnion.CoinCache);
            Assert.Equal(pay, GameData.Instance.dataUnion.ExpCache);
        }
        // The enemy hitting the player pays nothing.
        host.Struck("trunk");
        Assert.Equal(13, GameData.Instance.dataUnion.CoinCache);
        // A floating text put at a local position jumps on from there, also on a pooled item.
        host.Run("wait 2.1");
        Transform view = GameObject.FindWithTag("UIRoot").transform.Find("FightView");
        FloatText.getInstance().Add("+1", view, new Vector3(100, 50, 0));
        Text floating = view.GetComponentsInChildren<Text>().First(t => t.text == "+1");
        host.Run("wait 1");
        // It started at local x 100 and one second later sits at 160, 60 further on.
        Assert.Equal(160, floating.transform.localPosition.x);

        host = Fight.Open("knifeShooting").Begin();
        // In knife shooting, a hit on the man pays nothing and ends on the lose screen.
        host.Shoot("head");
        Assert.Equal(0, GameData.Instance.dataUnion.CoinCache);
        Assert.Contains("view: LoseView2", host.Do("wait 3", "show"));
    }

    [Fact]
    public void ADuelIsLostOnlyWhenBothSidesRunDry()
    {
        GameHost host = Fight.Open("stageMode").Begin();
        // After five seconds the Stage 1 enemy's magazine is empty, yet the fight goes on while
        // the player still has shots; emptying his as well ends it on LoseView3.
        host.Run("wait 5");
        Assert.Equal(0, Fight.Enemy.frontArmController.BulletCount);
        Assert.Contains("view: FightView", host.Do("wait 3", "show"));
        Assert.Contains("view: LoseView3", host.Do("press 900 400", "hold 5", "release", "wait 3", "show"));
    }
}
