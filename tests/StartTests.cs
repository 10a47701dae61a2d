/*
 * Plays a fresh start end to end: the main menu opens the ready menu for stage 1, play loads the
 * stage with enemies, walking right finishes it, the next button returns to the map with stage 2
 * unlocked, and a restart opens the menu without the map.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests : Play
{
	[Fact]
	public void NewPlayerPlaysTheFirstStageToTheExitAndBack()
	{
		Assert.Equal("MainMenu", Engine.CurrentScene);
		Assert.Equal(3, PlayerInfo.instance.lives);
		Do("MainMenuController OnClickPlay");
		Assert.True(UILevelReadyMenu.instance.menu.activeSelf);
		Assert.Equal("Level_1_Stage_1", UILevelReadyMenu.instance.levelID);
		Do("UILevelReadyMenu OnClickPlay");
		// Five seconds cover the loading scene and the stage's setup.
		Do("wait 5");
		Assert.Equal("Level_1_Stage_1", Engine.CurrentScene);
		Assert.NotEmpty(Object.FindObjectsOfType<DestructableAICharacter>());
		Do("hold UIManager OnHoldRight 20");
		Assert.True(UIManager.instance.gameOver);
		Assert.True(UIManager.instance.canvasEnd.activeSelf);
		Do("GameManager OnClickNext");
		Do("wait 0.5");
		Assert.Equal("MainMenu", Engine.CurrentScene);
		var map = MapController.instance;
		// stageButtons[1] is stage 2.
		Assert.True(map.map.activeSelf && map.stageMenu.activeSelf && map.selectedLevel == 1 && !map.stageButtons[1].lockIcon.activeSelf);
		Start();
		Assert.False(MapController.instance.map.activeSelf);
	}
}
