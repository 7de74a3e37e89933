using Xunit;

public class StartupTests : GameTest
{
    [Fact]
    public void StartGoesFromInitThroughLoadingToTheMainMenu()
    {
        Program.Start();
        Program.Frames(1);
        Assert.Equal("INIT_SCENE", Run("scene").Trim());
        RunUntil(() => Scene == "MAIN_MENU_SCENE", 900);
        Program.Frames(5);
        string texts = Run("texts");
        Assert.Contains("HMS ROYAL SOVEREIGN", texts);
        Run("click MainMenuSceneController.OnWorkShopTriggered", "frames 120");
        Assert.Equal("WORK_SHOP_SCENE", Run("scene").Trim());
    }
}
