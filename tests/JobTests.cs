using Xunit;

public class JobTests
{
    [Fact]
    public void StartAndResume()
    {
        using (Play play = new Play())
        {
            Assert.Equal(GameController.GameState.MainScreen, play.game.gameState);
            Assert.Equal("Notice", play.Label("notice_root/notice_title"));
            Assert.Equal("00000100", play.Label("uiMain/label_coins"));
        }
    }
}
