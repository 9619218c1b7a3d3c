/*
 * Tests of the singleplayer world map, built by Scenes.LevelSelect from a space-separated list of
 * finished level ids. They check how each LevelButton reads that progress, the static unlock
 * rules, what a click selects, which packet starting a level sends, and switching worlds or
 * returning to the menu. The assembly attribute turns off parallel runs for the whole test
 * assembly, because the tests share singletons such as SingleplayerManager.current and static
 * flags such as TouchHelper.isOverMenuItem.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class WorldMapTests
{
    static object Sent() => NetworkController.current.gamesocket.sent.Last();
    /// <summary>
    /// The fields are unlocked, playable, boss, label text and number of line points,
    /// space-separated, as in "True False True Boss 2".
    /// </summary>
    static string State(LevelButton b) => $"{b.unlocked} {b.playable} {b.isBoss} {b.GetComponentInChildren<TextMesh>().text} {b.GetComponent<LineRenderer>().positionCount}";

    [Fact]
    public void ShowsAWorldFromTheProgress()
    {
        Scenes.LevelSelect("1.1.1 1.1.2 1.1.3");
        Assert.Equal("True False False 1 3", State(Scenes.Level("1.1")));
        Assert.Equal("True False True Boss 2", State(Scenes.Level("1.3")));
        // The boss node's line ends 0.2 below the next-world button.
        Assert.Equal(SingleplayerManager.current.nextButton.position + new Vector3(0, -0.2f, 0), Scenes.Level("1.3").GetComponent<LineRenderer>().GetPosition(1));
        Assert.Equal("False True False 1 2", State(Scenes.Level("2.1")));
        Assert.Equal("False False True Boss 0", State(Scenes.Level("2.2")));
        Assert.Equal(2, Object.FindObjectsOfType<MapButton>().Length);
        Assert.Equal(9, Camera.main.orthographicSize);

        Scenes.LevelSelect("");
        Assert.Equal(new[] { "1.1", "1.3", "2.1", "2.2" }, Object.FindObjectsOfType<LevelButton>().Select(b => b.level));
        Assert.Equal(new[] { -1 }, Object.FindObjectsOfType<MapButton>().Select(b => b.direction));

        GameObject world1 = SingleplayerManager.current.worldMaps[0];
        // A cloned button set to "tutorial" is picked up once the world is rebuilt by moving to
        // the next world and back. It shows as unlocked, labelled Tutorial, with no line.
        Object.Instantiate(world1.GetComponentInChildren<LevelButton>().gameObject, world1.transform).GetComponent<LevelButton>().level = "tutorial";
        SingleplayerManager.current.NextWorld();
        SingleplayerManager.current.PreviousWorld();
        Assert.Equal("True False False Tutorial 0", State(Scenes.Level("tutorial")));
    }

    [Fact]
    public void LevelRules()
    {
        Scenes.LevelSelect("1.1.1 1.2.1 1.2.2");
        bool Check(string id, out bool playable) => LevelButton.isUnlockedOrPlayable(id, out playable);
        // With 1.1.1, 1.2.1 and 1.2.2 finished, a finished level is unlocked but not playable, and
        // 1.1.2 after it is playable.
        Assert.True(Check("1.1.1", out bool playable) && !playable);
        Assert.True(!Check("1.1.2", out playable) && playable);
        Assert.True(!Check("1.1.3", out playable) && !playable);
        Assert.True(!Check("1.3.1", out playable) && playable);
        // 2.1.1 is playable though 1.1.3, one of its two previous levels, is not finished; the
        // other, 1.2.2, is.
        Assert.True(!Check("2.1.1", out playable) && playable);
        Assert.True(!Check("3.1.1", out playable) && !playable);
        Assert.True(Check("tutorial", out playable));
        Assert.Equal(new[] { "1.2.2" }, LevelButton.getPreviousLevel("1.2.3"));
        Assert.Equal(new[] { "1.1.3", "1.2.2" }, LevelButton.getPreviousLevel("2.1.1"));
        // An id with two parts has no previous levels and gives null.
        Assert.Null(LevelButton.getPreviousLevel("1.2"));
    }

    [Fact]
    public void SelectsALevelByClick()
    {
        Scenes.LevelSelect("1.1.1");
        LevelSelectCamera select = LevelSelectCamera.current;
        Scenes.Click(Scenes.Level("1.3").transform);
        // The boss node shows its enemy with a picture and hides the start button; the selector
        // sits 0.5 below the button and 1 further on z.
        Assert.Equal("1.1.3 Dragon", select.enemy_name.text);
        Assert.True(select.enemy_image.gameObject.activeSelf && select.enemy_name.transform.parent.gameObject.activeSelf);
        Assert.False(select.start_button.gameObject.activeSelf);
        MeshRenderer selector = Object.FindObjectOfType<ButtonConnector>().selector.GetComponent<MeshRenderer>();
        Assert.True(selector.enabled);
        Assert.Equal(Scenes.Level("1.3").transform.position + new Vector3(0, -0.5f, 1), selector.transform.position);

        Scenes.Click(Scenes.Level("1.1").transform);
        Assert.Equal("The First Steps", select.enemy_name.text);
        Assert.False(select.enemy_image.gameObject.activeSelf);
        Assert.True(select.start_button.gameObject.activeSelf);

        select.closeEnemy();
        Assert.False(select.enemy_name.transform.parent.gameObject.activeSelf || selector.enabled);

        // While the pointer counts as over a menu item, a click selects nothing and 1.1.1 stays
        // selected. The static flag is reset at once so later tests see false.
        TouchHelper.isOverMenuItem = true;
        Scenes.Click(Scenes.Level("1.2").transform);
        TouchHelper.isOverMenuItem = false;
        Assert.Equal("1.1.1", select.level_selected);
    }

    [Fact]
    public void StartsTheSelectedLevel()
    {
        Scenes.LevelSelect("1.1.1");
        Scenes.Click(Scenes.Level("1.1").transform);
        LevelSelectCamera.current.PlaySingleplayer();
        PlayCustomSingleplayerPacket packet = Assert.IsType<PlayCustomSingleplayerPacket>(Sent());
        // The custom packet carries level, deck, map path, monster and intelligence; for 1.1.2 the
        // map is empty.
        Assert.Equal(("1.1.1", "1 1 2", "maps/forest_1", 1, 10), (packet.level, packet.deck, packet.map, packet.monster, packet.intelligence));
        Scenes.Click(Scenes.Level("1.2").transform);
        LevelSelectCamera.current.PlaySingleplayer();
        Assert.Equal(("1.1.2", ""), (((PlayCustomSingleplayerPacket)Sent()).level, ((PlayCustomSingleplayerPacket)Sent()).map));

        Scenes.Click(Object.FindObjectOfType<ButtonStart>().transform);
        Assert.Equal("1.1.2", Assert.IsType<PlaySingleplayerPacket>(Sent()).level);

        // With a second argument to LevelSelect, PlaySingleplayer sends the plain
        // PlaySingleplayerPacket instead of the custom one.
        Scenes.LevelSelect("1.1.1", "saved game");
        Scenes.Click(Scenes.Level("1.2").transform);
        LevelSelectCamera.current.PlaySingleplayer();
        Assert.Equal("1.1.2", Assert.IsType<PlaySingleplayerPacket>(Sent()).level);
    }

    [Fact]
    public void ChangesWorldAndReturnsToMenu()
    {
        Scenes.LevelSelect("1.1.1 1.1.2 1.1.3");
        Scenes.Click(SingleplayerManager.current.nextButton);
        // World indexes start at 0, so 1 is the second world, whose buttons are labelled again
        // from 1.1.
        Assert.Equal(1, SingleplayerManager.current.currentWorld);
        Assert.Equal(new[] { "1.1", "1.2" }, Object.FindObjectsOfType<LevelButton>().Select(b => b.level));
        Assert.True(Scenes.Level("1.1").playable);
        Assert.Equal(new[] { -1 }, Object.FindObjectsOfType<MapButton>().Select(b => b.direction));

        Scenes.Click(SingleplayerManager.current.previousButton);
        Assert.Equal(5, Object.FindObjectsOfType<LevelButton>().Length);

        LevelSelectCamera.current.returnToMenu();
        // The scene change shows only after a host step.
        Host.Step();
        Assert.Equal("menu", SceneManager.GetActiveScene().name);
        Assert.Empty(Object.FindObjectsOfType<LevelButton>());
    }
}
