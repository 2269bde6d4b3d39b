using System.Collections.Generic;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The level rules the win screen and the fighters' health rest on, over a two-step exp table.
/// </summary>
public class CharacterLevelTests
{
    static CharacterData Character(int exp)
    {
        GameData.Instance = ScriptableObject.CreateInstance<GameData>();
        GameData.Instance.expDataDictionary = new Dictionary<string, ExpData>
        {
            { "e", new ExpData { id = "e", expRewardList = new List<int> { 100, 200 } } }
        };
        var character = new CharacterData { expId = "e" };
        character.SetChangeableData(exp, true);
        return character;
    }

    [Fact]
    public void LevelCountsTheStepsTheExpFullyCovers()
    {
        Assert.Equal(0, Character(99).ExpToLevel());
        Assert.Equal(1, Character(250).ExpToLevel());
        Assert.Equal(2, Character(300).ExpToLevel());
        // The level of a given exp stops at the last step.
        Assert.Equal(1, Character(0).ExpToLevel(400));
    }

    [Fact]
    public void RemainAndPercentAreWithinTheCurrentLevel()
    {
        CharacterData character = Character(0);
        Assert.Equal(50, character.GetRemainExp(150));
        Assert.Equal(200, character.GetRemainExp(400));
        Assert.Equal(0.25f, character.GetPercentByExp(150, false));
        Assert.Equal(0f, character.GetPercentByExp(400, false));
        Assert.Equal(300, character.GetTotalExp());
    }
}
