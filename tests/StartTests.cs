using System.IO;
using Xunit;
using ZendaRa;

/// <summary>
/// Jobs 1 and 25: the game starts on the home menu with the saved profile, and what the player
/// changes is still there after a restart on the same data folder.
/// </summary>
public class StartTests
{
    [Fact]
    public void StartShowsTheHomeMenuWithTheProfile()
    {
        string screen = Play.Boot().Run("show");
        ProfileData profile = GameData.Instance.profileData;

        Assert.Contains("scene: HomeScene", screen);
        Assert.Contains("HomeSceneMainMenuView/gold/Text: \"" + profile.Gold + "\"", screen);
        Assert.Contains("cosplaybutton/live/Text: \"" + profile.Lives + "\"", screen);
        Assert.Contains("detal/lv/lv: \"LV.1\"", screen);
        Assert.Contains("detal/currentHp/value: \"100\"", screen);
        Assert.Contains("fighter player" + profile.CurrentCharacterId + "(Clone) (Player)", screen);
        Assert.Contains("music: sound/music/bg0.mp3", screen);
    }

    [Fact]
    public void GoldLivesAndBoughtItemsSurviveARestart()
    {
        string dataDir = Play.NewDataDir();
        GameHost host = Play.Boot(dataDir);
        host.Do("click bg/cancel", "click bg/cosplaybutton/live", "click bg_down/button_coin",
            "click bg/cosplaybutton/gun", "click right_arrow", "wait 1", "click bg_down/button_coin", "wait 0.5");
        Assert.Contains("gold/Text: \"100\"", host.Run("show"));

        // Saved rows whose ids have no template are skipped, and the rest still loads.
        DbAccess save = new DbAccess(Path.Combine(dataDir, "game.db"));
        save.InsertIntoSpecific("character", new[] { "id", "exp", "own" }, new[] { "99", "0", "1" }).Close();
        save.InsertIntoSpecific("equipment", new[] { "id", "type", "own" }, new[] { "99", "1", "1" }).Close();
        save.InsertIntoSpecific("equipment", new[] { "id", "type", "own" }, new[] { "99", "2", "1" }).Close();

        string screen = Play.Boot(dataDir).Run("show");
        Assert.Contains("gold/Text: \"100\"", screen);
        Assert.Contains("cosplaybutton/live/Text: \"6\"", screen);
        // The gun had no saved row, so its purchase was inserted and is read back on start.
        Assert.True(GameData.Instance.gunDataDictionary["2"].Own);
    }
}
