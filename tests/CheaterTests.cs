/*
 * Checks that two taps on the cheat money image raise the money to 999999999999999999, shown
 * through the game's own four-digit money format, with no exception.
 */
using Xunit;

public class CheaterTests
{
    [Fact]
    public void CheaterImageAddsMoneyUpToTheCap()
    {
        string save = GameRun.NewSave("Finish_One_Stage", 3, 5000, "Doge1_3", "Doge1_3");
        string output = GameRun.Run(save, "wait 1", "tap GameObjectImageCheaterMoney", "tap GameObjectImageCheaterMoney", "wait 1", "screen", "quit");
        Assert.Contains("Canvas/ValueSystem/TextMoney: " + UsefullMethod.MoneyString4Digit(999999999999999999), output);
        Assert.DoesNotContain("Exception", output);
    }
}
