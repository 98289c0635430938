/*
 * Drives the menu scene with clicks, taps and pointer moves, and checks the shared static
 * selection in GlobalProperties. The car and track arrows step the index and swap the preview
 * texture. The arrow at either end of the range is hidden. Values written out of range are clamped
 * on the next frame. Play loads the race scene, Exit sets the quit flag, and a lifted finger
 * disables later mouse clicks. One test loads the race scene instead, to check that the settings
 * object applies its time scale and orientation and clears the flag.
 */
using UnityEngine;
using Xunit;

public class MenuTests
{
    [Fact]
    public void TheRightArrowStepsToTheNextCarAndHidesAtTheLast()
    {
        Host.Load(0);
        // Cars run from 0 to 3. One step from 0 gives 1, so both arrows are shown and the right
        // one, under the pointer, is white.
        Host.Run("click CarRight");
        Assert.Equal(1, GlobalProperties.currentCar);
        Assert.Equal("car1", Host.Texture(Host.Obj("CarPreview")));
        Assert.True(Host.Obj("CarLeft").activeSelf);
        Assert.Equal(Color.white, Host.Get<TextMesh>("CarRight").color);
        // Two more steps reach car 3, the last one, where the right arrow is hidden.
        Host.Run("click CarRight", "click CarRight");
        Assert.Equal(3, GlobalProperties.currentCar);
        Assert.False(Host.Obj("CarRight").activeSelf);
        Host.Run("click CarLeft");
        Assert.Equal(2, GlobalProperties.currentCar);
    }

    [Fact]
    public void TheTrackArrowsStepThroughTheTracks()
    {
        Host.Load(0);
        // Track 1 is the last track, so a single step hides the right arrow.
        Host.Run("click TrackRight");
        Assert.Equal(1, GlobalProperties.currentTrack);
        Assert.Equal("track1", Host.Texture(Host.Obj("TrackPreview")));
        Assert.False(Host.Obj("TrackRight").activeSelf);
        Assert.True(Host.Obj("TrackLeft").activeSelf);
    }

    [Fact]
    public void OutOfRangeChoicesAreClampedToTheTextures()
    {
        Host.Load(0);
        // Written directly, these are clamped on the next frame: 9 becomes 3 (texture car3) and -4
        // becomes 0, which also hides the left track arrow.
        GlobalProperties.currentCar = 9;
        GlobalProperties.currentTrack = -4;
        Host.Run("wait 0.02");
        Assert.Equal(3, GlobalProperties.currentCar);
        Assert.Equal("car3", Host.Texture(Host.Obj("CarPreview")));
        Assert.Equal(0, GlobalProperties.currentTrack);
        Assert.False(Host.Obj("TrackLeft").activeSelf);
    }

    [Fact]
    public void PlayIsWhiteUnderThePointerAndLoadsTheRace()
    {
        Host.Load(0);
        // Places the pointer over Play by projecting its world position through the main camera.
        Input.mousePosition = Camera.main.WorldToScreenPoint(Host.Obj("Play").transform.position);
        Host.Run("wait 0.02");
        Assert.Equal(Color.white, Host.Get<TextMesh>("Play").color);
        Host.Run("click Play");
        Assert.Equal(1, Application.loadedLevel);
        Assert.NotNull(Host.Obj("Race"));
    }

    [Fact]
    public void ExitQuitsAndIsWhiteUnderThePointer()
    {
        Host.Load(0);
        Host.Run("click Exit");
        Assert.True(Engine.quit);
        Assert.Equal(Color.white, Host.Get<TextMesh>("Exit").color);
    }

    [Fact]
    public void SharedSettingsTakeTheTimeScaleSetPortraitAndClearTheFlag()
    {
        Host.Load(1);
        // The value is set on the instance before the frame runs, and that frame copies it into
        // Time.timeScale.
        Host.Get<GlobalProperties>("GlobalProperties").timeScaleArg = 2;
        GlobalProperties.showFlag = true;
        Host.Run("wait 0.02");
        Assert.Equal(2, Time.timeScale);
        Assert.Equal(ScreenOrientation.Portrait, Screen.orientation);
        Assert.False(GlobalProperties.showFlag);
    }

    [Fact]
    public void AFingerLiftedOverAnArrowChoosesAndTurnsTheMouseOff()
    {
        Host.Load(0);
        // After a tap the mouse counts as off, so the following click on the same arrow leaves the
        // choice at 1.
        Host.Run("tap CarRight");
        Assert.Equal(1, GlobalProperties.currentCar);
        Host.Run("click CarRight");
        Assert.Equal(1, GlobalProperties.currentCar);
    }
}
