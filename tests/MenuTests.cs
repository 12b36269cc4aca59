/*
 * Drives the horse and vehicle menus through Play. Each test builds a fresh scene, clicks or
 * waits, and reads the menu script's fields and the stub's flags. Clicks pass through Play.Click,
 * so a button that is inactive or not interactable drops them, which the end-of-range tests rely
 * on. GlobalData is static and outlives a Play, so tests that read its flags set them first.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    /// <summary>
    /// Compares each axis to three decimal places, leaving room for float error in the stepped
    /// positions.
    /// </summary>
    internal static void Near(Vector3 expected, Vector3 actual)
    {
        Assert.Equal(expected.x, actual.x, 3);
        Assert.Equal(expected.y, actual.y, 3);
        Assert.Equal(expected.z, actual.z, 3);
    }

    static bool Clickable(GameObject button) => button.GetComponent<Button>().interactable;

    [Fact]
    public void HorseMenuBrowsesToEachCubeWithTheButtonsSwitchedAtTheEnds()
    {
        GlobalData.isSound = true;
        var play = new Play("horses");
        Assert.False(Clickable(play.horses.PrevButtton));
        play.Do("Next");
        var before = play.horses.transform.position;
        play.Do("Next");
        Assert.Equal(2, play.horses.moveIndx);
        // Each click runs one frame, in which the menu is expected to cover an eighth of the way
        // to (19, 4, -20.5). From the origin that is (2.375, 0.5, -2.5625).
        Near(before + (new Vector3(19, 4, -20.5f) - before) * 0.125f, play.horses.transform.position);
        Assert.True(play.horses.BtnSound.isPlaying);
        play.Do("Next");
        Assert.False(Clickable(play.horses.NextButtton));
        Assert.True(Clickable(play.horses.PrevButtton));
    }

    [Fact]
    public void HorseMenuSelectLoadsTheRaceWithTheChosenHorse()
    {
        var play = new Play("horses");
        play.Do("Next");
        play.Do("OnSelect");
        // The loading object is read through the script's field, since loading level 1 removed it
        // from the scene.
        Assert.True(play.horses.loading.activeSelf);
        Assert.Equal(2, GlobalData.HorseSelect);
        Assert.Equal(1, Application.loadedLevel);
    }

    [Fact]
    public void SwitchedOffButtonsIgnoreClicksAtEitherEnd()
    {
        var play = new Play("horses");
        // At index 0 Prev is not interactable, so Play.Click drops the click. The fourth Next is
        // dropped at index 3 in the same way.
        play.Do("prev");
        Assert.Equal(0, play.horses.moveIndx);
        foreach (var click in new[] { "Next", "Next", "Next", "Next" }) play.Do(click);
        Assert.Equal(3, play.horses.moveIndx);

        play = new Play("vehicles");
        play.Do("OnPrevious");
        Assert.True(play.vehicles.H1Speed.activeSelf);
        foreach (var click in new[] { "OnNext", "OnNext", "OnNext", "OnNext" }) play.Do(click);
        Assert.True(play.vehicles.H4Speed.activeSelf);
    }

    [Fact]
    public void VehicleMenuOpensWithSavedScoresMusicAndIdleVehicles()
    {
        GlobalData.isSound = true;
        GlobalData.LateAdd = false;
        // The 12.9 saved under CS is expected to show as "12", its whole part.
        var play = new Play("vehicles", "CS=12.9", "HS=40");
        var menu = play.vehicles;
        Assert.Equal("12", menu.countCoinText.text);
        Assert.Equal("40", menu.HighScoreText.text);
        Assert.True(menu.LS_BG.isPlaying && menu.LS_BGRun.isPlaying);
        Assert.Same(menu.imgSoundOn, menu.btnSound.GetComponent<Image>().sprite);
        // Play switched these flags on, so false shows the menu turned them off.
        Assert.All(Object.FindObjectsOfType<RCCCarControllerV2>(), car => Assert.False(car.canControl || car.runEngineAtAwake || car.engineRunning));
        Assert.False(Clickable(menu.prev));
        Assert.True(Clickable(menu.next));
        Assert.False(menu.loading.activeSelf);
        Assert.True(GlobalData.LateAdd);

        // The second Play replaces the scene. With sound off, the music stays silent and the off
        // sprite shows.
        GlobalData.isSound = false;
        menu = new Play("vehicles").vehicles;
        Assert.False(menu.LS_BG.isPlaying || menu.LS_BGRun.isPlaying);
        Assert.Same(menu.imgSoundOff, menu.btnSound.GetComponent<Image>().sprite);
    }

    [Fact]
    public void VehicleMenuBrowsesWithTheCameraAndSpeedPanel()
    {
        var play = new Play("vehicles");
        var camera = Camera.main.transform;
        var before = camera.position;
        play.Do("OnNext");
        // One frame moves the camera Frame·5, or 1/12, of the way to (10, 3, -5).
        Near(before + (new Vector3(10, 3, -5) - before) * (Play.Frame * 5), camera.position);
        var panels = new[] { play.vehicles.H1Speed, play.vehicles.H2Speed, play.vehicles.H3Speed, play.vehicles.H4Speed };
        Assert.Equal(new[] { false, true, false, false }, panels.Select(p => p.activeSelf));
        play.Do("OnPrevious");
        Assert.Equal(new[] { true, false, false, false }, panels.Select(p => p.activeSelf));
        Assert.False(Clickable(play.vehicles.prev));
    }

    [Fact]
    public void VehicleMenuSoundButtonFlipsMusicAndSprite()
    {
        GlobalData.isSound = true;
        var play = new Play("vehicles");
        var menu = play.vehicles;
        play.Do("OnSound");
        Assert.False(GlobalData.isSound || menu.LS_BG.isPlaying || menu.LS_BGRun.isPlaying);
        Assert.Same(menu.imgSoundOff, menu.btnSound.GetComponent<Image>().sprite);
        play.Do("OnSound");
        Assert.True(GlobalData.isSound && menu.LS_BG.isPlaying && menu.LS_BGRun.isPlaying);
        Assert.Same(menu.imgSoundOn, menu.btnSound.GetComponent<Image>().sprite);
    }

    [Fact]
    public void VehicleMenuLikeOpensTheStorePage()
    {
        // openedURL is static and kept between tests, so it is reset first.
        Application.openedURL = null;
        new Play("vehicles").Do("OnLike");
        Assert.Equal("https://play.google.com/store/apps/details?id=com.example.racinggame", Application.openedURL);
    }

    [Fact]
    public void VehicleMenuSelectStopsMusicAndLoadsTheRace()
    {
        GlobalData.isSound = true;
        var play = new Play("vehicles");
        play.Do("OnNext");
        play.Do("OnSelect");
        Assert.True(play.vehicles.loading.activeSelf);
        Assert.False(play.vehicles.LS_BG.isPlaying || play.vehicles.LS_BGRun.isPlaying);
        Assert.Equal(1, GlobalData.HorseNo);
        Assert.Equal(1, Application.loadedLevel);
    }
}
