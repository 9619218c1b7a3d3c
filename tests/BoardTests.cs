/*
 * Tests of the two-player board, each starting from Board(), which loads the board scene, lays out
 * the map for two players, syncs three tiles as built and advances the host six steps. The tests
 * act through MapController.current and check tile usability, renderer state and material, the
 * camera, the minimap strings, summon plates, unit markers and click packets. Results that play
 * out over time, such as a tile rising after it is built, are checked only after Host.Steps has
 * advanced the host.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class BoardTests
{
    static MapController Controller => MapController.current;
    static Platform Tile(int x, int y) => MapManager.current.map_layout[new Vector2(x, y)];
    /// <summary>
    /// A tile counts as shown only when its renderer is enabled and its material name equals the
    /// given one, so a hidden tile with the right material fails.
    /// </summary>
    static bool Shown(int x, int y, string material) => Tile(x, y).GetComponent<MeshRenderer>().enabled && Tile(x, y).GetComponent<MeshRenderer>().material.name == material;

    /// <summary>The board of the start with two players, its built tiles synced.</summary>
    static void Board()
    {
        Scenes.Board();
        Controller.loadMapForPlayers(2);
        // The last argument is the built state: passing false leaves the tile not built, as
        // BuildsDestroysAndSyncsPlatforms shows.
        foreach ((int x, int y) in new[] { (2, 1), (4, 1), (3, 2) })
        {
            Controller.Rpc_syncPlatform(new Vector2(x, y), true, true);
        }
        Host.Steps(6);
    }

    [Fact]
    public void SetsUpTheBoardForTwoPlayers()
    {
        Board();
        Assert.False(Tile(0, 0).useable || Tile(0, 1).useable || Tile(0, 2).useable);
        Assert.True(Tile(1, 0).useable && Tile(5, 2).useable);
        Assert.True(Shown(1, 1, "tile") && Shown(5, 1, "tile") && Shown(3, 2, "tile"));
        // Tile (3,1) is usable, since it shows as a build option later, but it stays hidden until
        // the options are shown.
        Assert.False(Tile(0, 1).GetComponent<MeshRenderer>().enabled || Tile(3, 1).GetComponent<MeshRenderer>().enabled);
        Assert.Equal(new Vector3(2.5f, 0, -10), Object.FindObjectOfType<CameraController>().transform.position);
        Assert.True(Object.FindObjectOfType<CameraController>().forcePanningUpdate);
        Assert.Equal(new[] { "..r..", "RR.Bb", "....." }, Scenes.MiniMap());
    }

    [Fact]
    public void ShowsAndHidesBuildOptions()
    {
        Board();
        Controller.showAllPossiblePlatforms();
        Host.Steps(4);
        Assert.True(Shown(3, 1, "wired") && Shown(2, 0, "wired") && Shown(1, 0, "wired"));
        Assert.False(Tile(3, 0).GetComponent<MeshRenderer>().enabled);
        Assert.True(Shown(2, 1, "tile"));
        // Hiding takes effect without a host step, and built tiles keep the plain tile material.
        Controller.hideAllPossiblePlatforms();
        Assert.False(Tile(3, 1).GetComponent<MeshRenderer>().enabled);
        Assert.True(Shown(2, 1, "tile"));
    }

    [Fact]
    public void MinimapColoursAndGaps()
    {
        Board();
        // Against the setup strings, this shows how the minimap follows the tiles. The character
        // at index 2 follows tile x=3, and the last string holds y=0. An unusable tile becomes a
        // space, and a built tile a '#'.
        Tile(3, 0).isBuilt = true;
        Tile(3, 1).useable = false;
        Controller.generateMap();
        Host.Steps(4);
        Assert.Equal(new[] { "..r..", "RR Bb", "..#.." }, Scenes.MiniMap());
        Assert.Equal(FilterMode.Point, MapManager.current.mini_map.filterMode);
        Assert.Same(MapManager.current.mini_map, MapManager.current.mini_map_image.sprite.texture);
    }

    [Fact]
    public void BuildsDestroysAndSyncsPlatforms()
    {
        Board();
        Controller.buildPlatform(new Vector2(3, 0));
        Host.Steps(10);
        // Ten steps into the build the tile is still below its rest height, between -0.7 and 0;
        // forty steps in it has reached 0.
        Assert.True(Tile(3, 0).transform.localPosition.y < 0 && Tile(3, 0).transform.localPosition.y > -0.7f);
        Host.Steps(30);
        Assert.Equal(0, Tile(3, 0).transform.localPosition.y);
        Assert.True(Shown(3, 0, "tile") && Shown(3, 1, "wired"));
        Assert.Equal("..#..", Scenes.MiniMap()[2]);

        GameMenuController.current.currentPlayerNum = 1;
        Controller.destroyPlatform(new Vector2(3, 0));
        Host.Steps(40);
        // Destroying sinks the tile to -0.7 within forty steps while it still renders; its
        // renderer turns off only after seventy more.
        Assert.Equal(-0.7f, Tile(3, 0).transform.localPosition.y, 3);
        Assert.Equal(".....", Scenes.MiniMap()[2]);
        Assert.True(Shown(3, 0, "tile"));
        Host.Steps(70);
        Assert.False(Tile(3, 0).GetComponent<MeshRenderer>().enabled);

        // The sync applies at once, with no step, and the unbuilt tile stays shown.
        Controller.Rpc_syncPlatform(new Vector2(2, 1), true, false);
        Assert.False(Tile(2, 1).isBuilt);
        Assert.True(Shown(2, 1, "tile"));
    }

    [Fact]
    public void SummonAndMovableMarkers()
    {
        Board();
        // Lists the position of the platform above each summon particle, joined by spaces, or an
        // empty string when there are none.
        string Plates() => string.Join(" ", Object.FindObjectsOfType<SummonParticle>().Select(s => s.GetComponentInParent<Platform>().position));
        Controller.spawnSummonPlates();
        Host.Step();
        Assert.Equal("(3, 2)", Plates());
        // With a unit moved onto (3,2), the plate shows at (1,1), the tile that unit left.
        PlayerUnit.getByPos(new Vector2(1, 1)).position = new Vector2(3, 2);
        Controller.spawnSummonPlates();
        Host.Step();
        Assert.Equal("(1, 1)", Plates());
        Controller.deleteSummonPlates();
        Host.Step();
        Assert.Equal("", Plates());

        Controller.showMoveableMonsters();
        Assert.Equal(new[] { true, false }, new[] { 2, 4 }.Select(x => PlayerUnit.getByPos(new Vector2(x, 1)).moveableMarker.activeSelf));
        Controller.hideMoveableMonsters();
        Assert.DoesNotContain(Object.FindObjectsOfType<PlayerUnit>(), u => u.moveableMarker.activeSelf);
    }

    [Fact]
    public void ClickOnAPlatformGoesToTheServerWhileTheGameIsShown()
    {
        Board();
        Scenes.Click(Tile(2, 0).transform);
        Assert.Equal(new Vector2(2, 0), Assert.IsType<ClickedOnPlatformPacket>(Assert.Single(NetworkController.current.gamesocket.sent)).position);
        // Once the game panel is hidden, clicks send nothing: the socket still holds only the
        // first packet.
        GameMenuController.current.game_panel.SetActive(false);
        Scenes.Click(Tile(2, 0).transform);
        Assert.Single(NetworkController.current.gamesocket.sent);
    }
}
