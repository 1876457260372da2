/*
 * Runs a save past the first stage through one pause and resume, and checks in the printed log
 * that leaving schedules the come-back notifications and that resuming cancels them and schedules
 * them again.
 */
using Xunit;

public class NotificationTests
{
    [Fact]
    public void LeavingSchedulesThemAndComingBackClearsThem()
    {
        string save = GameRun.NewSave("Finish_One_Stage", 3, 5000, "Doge1_3", "Doge1_3");
        string output = GameRun.Run(save, "wait 1", "pause", "resume", "quit");
        int paused = output.IndexOf("paused"), resumed = output.IndexOf("resumed");
        Assert.Matches(@"Notification scheduled: .+ #[02]: .+ in 86400 s", output);
        // Notification #1 waits two days (172800 s), while #0 and #2 wait one day; all are logged
        // before the pause.
        Assert.InRange(output.IndexOf(" #1: Come back and race your pets! in 172800 s"), 0, paused);
        Assert.InRange(output.IndexOf("Notifications cancelled: 2"), paused, resumed);
        Assert.True(output.LastIndexOf("#1: Come back") > resumed);
    }
}
