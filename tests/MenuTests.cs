/*
 * Checks the menu scripts through the stub engine: the pause and game-over menus, shortcut keys on
 * buttons, the saved keyboard mode, the title and ending timers, and the buttons that load, quit
 * or reset prefs. Each test creates its objects with Add, fills the fields a scene would set, and
 * runs Engine.Frame once before any input.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class MenuTests : SceneTest
{
	OptionsManager Menu()
	{
		var menu = Add<OptionsManager>("Menu");
		menu.eventSystem = menu.gameObject.AddComponent<EventSystem>();
		menu.backdrop = new GameObject("Backdrop");
		menu.back = new GameObject("Back");
		menu.replay = new GameObject("Replay");
		menu.backdrop.SetActive(false);
		Engine.Frame();
		return menu;
	}

	[Fact]
	public void EscapeOpensThePauseMenuAndClosesIt()
	{
		var menu = Menu();
		Press(KeyCode.Escape);
		Assert.True(menu.isMenuOpen && menu.backdrop.activeSelf && menu.back.activeSelf);
		Assert.Same(menu.back, menu.eventSystem.currentSelectedGameObject);
		Assert.Equal(0, Time.timeScale);
		Press(KeyCode.Escape);
		Assert.False(menu.isMenuOpen || menu.backdrop.activeSelf);
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void GameOverMenuHasNoBackAndReplayLoadsTheStage()
	{
		var menu = Menu();
		bool built = false;
		// Registering a builder for level 2 lets the test see Replay load that index, since built
		// turns true only when level 2 is built.
		Engine.levels[2] = () => built = true;
		// OpenMenu(false) is the game-over form, and the frame after starting it must leave Back
		// hidden and Replay selected.
		menu.StartCoroutine(menu.OpenMenu(false));
		Engine.Frame();
		Assert.True(menu.isMenuOpen && !menu.back.activeSelf);
		Assert.Same(menu.replay, menu.eventSystem.currentSelectedGameObject);
		menu.Replay();
		Assert.True(built);
		Assert.Equal(2, Application.loadedLevel);
	}

	KeyboardShortcut Shortcut(InteractionType type)
	{
		var shortcut = Add<KeyboardShortcut>("Button");
		shortcut.buttonToInvoke = shortcut.gameObject.AddComponent<Button>();
		shortcut.eventSystem = shortcut.gameObject.AddComponent<EventSystem>();
		shortcut.eventSystem.SetSelectedGameObject(shortcut.gameObject);
		shortcut.shortcutKey = KeyCode.Return;
		shortcut.interactionType = type;
		Engine.Frame();
		return shortcut;
	}

	[Fact]
	public void ShortcutKeyClicksTheSelectedButtonAgainAfterRepeatTime()
	{
		int clicks = 0;
		var shortcut = Shortcut(InteractionType.keyHold);
		shortcut.buttonToInvoke.onClick.AddListener(() => clicks++);
		Input.held.Add(KeyCode.Return);
		// With Return held throughout, one click must have happened within 5 frames and the second
		// only by frame 15, so the repeat delay falls between those counts.
		Engine.Run(5);
		Assert.Equal(1, clicks);
		Engine.Run(10);
		Assert.Equal(2, clicks);
	}

	[Fact]
	public void ShortcutNeedsItsButtonSelectedAndInteractable()
	{
		int clicks = 0;
		var shortcut = Shortcut(InteractionType.keyDown);
		shortcut.buttonToInvoke.onClick.AddListener(() => clicks++);
		shortcut.buttonToInvoke.interactable = false;
		Press(KeyCode.Return);
		shortcut.buttonToInvoke.interactable = true;
		shortcut.eventSystem.SetSelectedGameObject(null);
		// Both presses must be ignored, the first because the button is not interactable and the
		// second because nothing is selected.
		Press(KeyCode.Return);
		Assert.Equal(0, clicks);
		shortcut.eventSystem.SetSelectedGameObject(shortcut.gameObject);
		Press(KeyCode.Return);
		Assert.Equal(1, clicks);
	}

	[Fact]
	public void KeyboardModeToggleShowsAndSavesThePref()
	{
		PlayerPrefs.SetInt("KeyboardMode", 1);
		var mode = Add<KeyboardMode>();
		mode.keyboardToggle = mode.gameObject.AddComponent<Toggle>();
		Engine.Frame();
		Assert.True(mode.keyboardToggle.isOn);
		mode.keyboardToggle.isOn = false;
		mode.SetKeyboardMode();
		Assert.Equal(0, PlayerPrefs.GetInt("KeyboardMode"));
		mode.LoadKeyboardMode();
		Assert.False(mode.keyboardToggle.isOn);
	}

	[Fact]
	public void TitleSkipsToTheMenuOnAnyKey()
	{
		Add<StartSkip>();
		Engine.Run(3);
		Assert.Equal(0, Application.loadedLevel);
		Press(KeyCode.Space);
		Assert.Equal(1, Application.loadedLevel);
	}

	[Fact]
	public void EndingGoesBackToTheMenuAfter35Seconds()
	{
		Add<FinalLoad>();
		// The level must stay at 0 through 1700 frames and change by 1800, which brackets the
		// delay the test name gives.
		Engine.Run(1700);
		Assert.Equal(0, Application.loadedLevel);
		Engine.Run(100);
		Assert.Equal(1, Application.loadedLevel);
	}

	[Fact]
	public void MenuButtonsLoadALevelAndQuit()
	{
		Add<LoadScene>().LoadLevel(3);
		Assert.Equal(3, Application.loadedLevel);
		PlayerPrefs.SetInt("AudioStart", 4);
		Add<QuitGame>().Quit();
		// Quit is expected to write the prefs file before quitting, so the stored pair shows up in
		// it as key=value.
		Assert.True(Engine.quit);
		Assert.Contains("AudioStart=4", System.IO.File.ReadAllText(PlayerPrefs.path));
	}

	[Fact]
	public void ResetRestoresTimeAndVDeletesThePrefs()
	{
		// A time scale of 0 is what a paused game leaves behind; one frame of the reset script is
		// expected to restore 1.
		Time.timeScale = 0;
		PlayerPrefs.SetInt("ScreenshotNumber", 3);
		Add<ResetPreferences>();
		Engine.Frame();
		Assert.Equal(1, Time.timeScale);
		Press(KeyCode.V);
		Assert.Equal(0, PlayerPrefs.GetInt("ScreenshotNumber"));
	}
}
