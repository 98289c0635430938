/*
 * Loads the podium scene with a given finish order and set of car types, then checks which car
 * texture each place shows and how its buttons leave. finishOrder maps each car slot to its place,
 * with -1 meaning none, and carTypes maps each slot to a texture index. Place p therefore shows
 * the carTypes entry of the slot whose finishOrder is p.
 */
using UnityEngine;
using Xunit;

public class PodiumTests
{
    /// <summary>
    /// The static values are set after loading and before the first wait, so the podium reads them
    /// on that frame.
    /// </summary>
    static void Podium(int[] finishOrder, int[] carTypes)
    {
        Host.Load(2);
        GlobalProperties.finishOrder = finishOrder;
        GlobalProperties.carTypes = carTypes;
        Host.Run("wait 0.02");
    }

    [Fact]
    public void EachPlaceShowsTheCarThatTookIt()
    {
        // Place1 is taken by slot 1 (finishOrder 0), whose type is 0, giving car0. Place4 is taken
        // by slot 0, whose type is 1, giving car1.
        Podium(new[] { 3, 0, 1, 2 }, new[] { 1, 0, 2, 3 });
        Assert.Equal("car0", Host.Texture(Host.Obj("Place1")));
        Assert.Equal("car2", Host.Texture(Host.Obj("Place2")));
        Assert.Equal("car3", Host.Texture(Host.Obj("Place3")));
        Assert.Equal("car1", Host.Texture(Host.Obj("Place4")));
    }

    [Fact]
    public void PlacesNobodyTookAreHidden()
    {
        // No slot has places 2 or 3, so Place3 and Place4 are hidden.
        Podium(new[] { 1, 0, -1, -1 }, new[] { 2, 0, 1, 3 });
        Assert.Equal("car0", Host.Texture(Host.Obj("Place1")));
        Assert.Equal("car2", Host.Texture(Host.Obj("Place2")));
        Assert.False(Host.Obj("Place3").activeSelf || Host.Obj("Place4").activeSelf);
    }

    [Fact]
    public void BothButtonsGoBackToTheMenuGoOnOnlyOnceTheFingerIsLifted()
    {
        Podium(new[] { 0, 1, 2, 3 }, new[] { 0, 1, 2, 3 });
        Host.Run("click IGotIt");
        Assert.Equal(0, Application.loadedLevel);
        Podium(new[] { 0, 1, 2, 3 }, new[] { 0, 1, 2, 3 });
        Host.Run("click GoOn");
        Assert.Equal(0, Application.loadedLevel);
        Host.Load(2);
        // A finger resting on GoOn without lifting keeps scene 2. The first tap afterwards still
        // keeps it, and only the second tap returns to the menu.
        Input.touches = new[] { new Touch { phase = TouchPhase.Stationary, position = Camera.main.WorldToScreenPoint(Host.Obj("GoOn").transform.position) } };
        Host.Run("wait 0.1");
        Assert.Equal(2, Application.loadedLevel);
        Host.Run("tap GoOn");
        Assert.Equal(2, Application.loadedLevel);
        Host.Run("tap GoOn");
        Assert.Equal(0, Application.loadedLevel);
    }
}
