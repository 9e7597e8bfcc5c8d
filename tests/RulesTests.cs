/*
 * Calls the rule methods of Script_Game_BaseLogic and the PlayerPrefs wrapper directly, with no
 * host commands. Random outputs are checked over many values or many calls.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using SolutionType = Script_TippingScaleBase.TippingScaleSolutionType;

public class RulesTests
{
    static Script_Game_BaseLogic Logic()
    {
        Engine.Reset();
        return new GameObject("Logic").AddComponent<Script_Game_BaseLogic>();
    }

    [Fact]
    public void EachOperationShowsAnExpressionOfTheNumber()
    {
        var logic = Logic();
        foreach (Operation operation in System.Enum.GetValues(typeof(Operation)))
            for (int n = 1; n <= 60; n++)
                Assert.Equal(n, Session.Evaluate(logic.GetEquationOfInteger(n, operation)));
        // 53 is prime, so multiplication shows it as the bare number. 46 becomes a product.
        Assert.Equal("53", logic.GetEquationOfInteger(53, Operation.Multiplication));
        Assert.Contains(" x ", logic.GetEquationOfInteger(46, Operation.Multiplication));
    }

    [Fact]
    public void CreateNumbersOrdersThePairByTheSolutionType()
    {
        var logic = Logic();
        // CreateNumbers is called 50 times per type because its results vary from call to call.
        for (int i = 0; i < 50; i++)
        {
            List<int> greater = logic.CreateNumbers(SolutionType.Greater, 1, 10, 5);
            List<int> lower = logic.CreateNumbers(SolutionType.Lower, 1, 10, 5);
            List<int> equal = logic.CreateNumbers(SolutionType.Equal, 1, 10, 5);
            Assert.True(greater[0] > greater[1]);
            Assert.True(lower[0] < lower[1]);
            Assert.Equal(equal[0], equal[1]);
        }
    }

    [Fact]
    public void AHighScoreIsKeptOnlyWhenBeaten()
    {
        using var session = new Session(null);
        var prefs = Script_PlayerPrefs.getInstance();
        // A new Session has cleared the prefs, so 500 is the first score stored. 300 does not
        // replace it, but 700 does.
        prefs.setupPlayerPrefsScore(SceneType.Game_Swipe, 500);
        prefs.setupPlayerPrefsScore(SceneType.Game_Swipe, 300);
        Assert.Equal(500, prefs.getPlayerPrefs(SceneType.Game_Swipe, PrefsType.HighScore));
        prefs.setupPlayerPrefsScore(SceneType.Game_Swipe, 700);
        Assert.Equal(700, prefs.getPlayerPrefs(SceneType.Game_Swipe, PrefsType.HighScore));
        Assert.Equal(0, prefs.getPlayerPrefs(SceneType.Game_Measurement, PrefsType.HighScore));
    }
}
