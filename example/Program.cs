// The host's part: builds in code the scenes that the engine would load, steps frames, presses the
// mouse or calls the UI events that the scenes wire, and prints what the scripts in src/ do.
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

// Each section starts from a Scenes builder, which calls Host.Reset first; here the progress
// string goes unchanged into Userdata.singleplayer_level before the level select wakes and steps
// its first frame.
Console.WriteLine("== World map: progress 1.1.1 1.1.2 1.1.3");
Scenes.LevelSelect("1.1.1 1.1.2 1.1.3");
Scenes.PrintWorld();
Console.WriteLine("-- click 1.3, then start");
// Level looks up the button whose level is "1.3", which only world 1 has, and First throws if no
// loaded button matches. Click then presses at that button's pixel and steps one frame.
Scenes.Click(Scenes.Level("1.3").transform);
// The static current is read once, and every later call in this section goes through this same
// instance.
LevelSelectCamera select = LevelSelectCamera.current;
// These are the Image and Text nodes that LevelSelect assigned. activeSelf reports each object's
// own flag, not whether its parent is active.
Console.WriteLine($"panel: '{select.enemy_name.text}' image {select.enemy_image.gameObject.activeSelf} start button {select.start_button.gameObject.activeSelf}");
// FindSelector searches the scene again on each call, and both reads reach the same selector
// renderer.
Console.WriteLine($"selector shown {FindSelector().enabled} at {FindSelector().transform.position}");
// This is called directly, the way the start button's event would call it.
select.PlaySingleplayer();
Console.WriteLine("-- the 3D start button");
// LevelSelect puts the 3D start button at (0, -4, 0) with a BoxCollider, below both rows of level
// buttons at y 2 and -2.
Scenes.Click(Object.FindObjectOfType<ButtonStart>().transform);
select.closeEnemy();
// The panel's state is read through enemy_name's parent, the "enemy panel" node that holds the
// image, the name and the text.
Console.WriteLine($"closed: panel {select.enemy_name.transform.parent.gameObject.activeSelf} selector {FindSelector().enabled}");
Console.WriteLine("-- click the next-world button");
// In world 1 the next-world MapButton lists 1.3 and 2.2 as requiredForNextWorld, the last point of
// each path.
Scenes.Click(SingleplayerManager.current.nextButton);
Scenes.PrintWorld();
select.returnToMenu();
// The step gives a scene change time to take effect, since SceneManager.LoadScene completes on a
// later frame, before the active scene is read.
Host.Step();
Console.WriteLine($"scene '{SceneManager.GetActiveScene().name}', {Object.FindObjectsOfType<LevelButton>().Length} level buttons left");

Console.WriteLine();
Console.WriteLine("== Board: 3 seats, loadMapForPlayers(2)");
Scenes.Board();
// Two players are asked for although the board has three seats, and six steps follow before the
// first print.
MapController.current.loadMapForPlayers(2);
Host.Steps(6);
Scenes.PrintBoard();
Console.WriteLine("-- the server syncs its built tiles");
foreach (Vector2 built in new[] { new Vector2(2, 1), new Vector2(4, 1), new Vector2(3, 2) })
{
    // These three tiles are the same ones that Board already marks isBuilt, so this print shows
    // what re-sending their built state changes.
    MapController.current.Rpc_syncPlatform(built, true, true);
}
Scenes.PrintBoard();
Console.WriteLine("-- build (3,0), destroy (4,1)");
// (3,0) is unbuilt and in no seat's column, while (4,1) is built and holds seat 1's unit.
MapController.current.buildPlatform(new Vector2(3, 0));
MapController.current.destroyPlatform(new Vector2(4, 1));
Host.Steps(10);
// This reads the height of (3,0) ten steps after it was built, and 110 more steps follow before
// the board is printed again.
Console.WriteLine($"rising (3,0) at y {MapManager.current.map_layout[new Vector2(3, 0)].transform.localPosition.y:0.##}");
Host.Steps(110);
Scenes.PrintBoard();
Console.WriteLine("-- summon plates for seat 0, movable units");
// The plates come from the summoningPlatform prefab, whose node carries SummonParticle, so
// searching for SummonParticle finds the plates.
MapController.current.spawnSummonPlates();
MapController.current.showMoveableMonsters();
Host.Step();
// Each plate's tile is the Platform found among its parents.
Console.WriteLine("plates on " + string.Join(" ", Object.FindObjectsOfType<SummonParticle>().Select(s => s.GetComponentInParent<Platform>().position)));
// A unit counts as movable only when its moveableMarker is active. Board creates every marker
// inactive and gives a canMoveIn of 2 only to the unit on (1,1).
Console.WriteLine("movable: " + string.Join(" ", Object.FindObjectsOfType<PlayerUnit>().Where(u => u.moveableMarker.activeSelf).Select(u => u.position)));
MapController.current.deleteSummonPlates();
MapController.current.hideMoveableMonsters();
// Object.Destroy takes effect at the end of a frame, so this step lets any destroyed plates drop
// out of the search.
Host.Step();
Console.WriteLine($"after delete/hide: {Object.FindObjectsOfType<SummonParticle>().Length} plates, {Object.FindObjectsOfType<PlayerUnit>().Count(u => u.moveableMarker.activeSelf)} movable");
Console.WriteLine("-- click tile (2,0) with the game panel shown, then hidden");
// The same tile is clicked once with game_panel active and once with it inactive, and the packet
// count shows how many clicks reached the socket.
Scenes.Click(MapManager.current.map_layout[new Vector2(2, 0)].transform);
GameMenuController.current.game_panel.SetActive(false);
Scenes.Click(MapManager.current.map_layout[new Vector2(2, 0)].transform);
Console.WriteLine($"packets sent: {NetworkController.current.gamesocket.sent.Count}");

Console.WriteLine();
Console.WriteLine("== Map preview");
// Without map text, MapPreview reads Maps/preview.json beside the executable.
DisplayMapLoader loader = Scenes.MapPreview();
Host.Steps(6);
Mesh mesh = loader.GetComponentInChildren<MeshFilter>().mesh;
// LowPolyTerrain gives w*h vertices and (w-1)*(h-1)*2 triangles, so a 4x4 height map yields 16 and
// 18. The first four heights are the bottom row's first four pixels.
Console.WriteLine($"terrain: {mesh.vertices.Length} vertices, {mesh.triangles.Length / 3} triangles, heights {string.Join(" ", mesh.vertices.Take(4).Select(v => v.y.ToString("0.##")))}, first colour {mesh.colors[0]}");
// This lists each MeshRenderer under the loader, the loader's own included, with its place, turn
// and material colour.
foreach (MeshRenderer spawned in loader.GetComponentsInChildren<MeshRenderer>())
{
    Console.WriteLine($"spawned {spawned.gameObject.name} at {spawned.transform.position} turned {spawned.transform.rotation.eulerAngles} tint {spawned.material.color}");
}
Console.WriteLine("-- editor preview nodes");
// EditorPreview puts seven nodes at x 0 to 18, with the editor's buttons at -3 and 21.
Scenes.EditorPreview();
foreach (PrevieLevelButton node in Object.FindObjectsOfType<PrevieLevelButton>())
{
    LineRenderer line = node.GetComponent<LineRenderer>();
    // GetComponentInChildren skips inactive objects, so "picture" is false if the enemy sprite
    // node was turned off or removed. Each line point is read through GetPosition, and an empty
    // line prints nothing.
    Console.WriteLine($"'{node.GetComponentInChildren<TextMesh>().text}' picture {node.GetComponentInChildren<SpriteRenderer>() != null} line {string.Join(" -> ", Enumerable.Range(0, line.positionCount).Select(line.GetPosition))}");
}

Console.WriteLine();
Console.WriteLine("== Settings");
SettingsPanel panel = Scenes.Settings();
// The resolution dropdown is created with no options, so any listed here were added by the panel
// when it woke.
Console.WriteLine($"shown: music {panel.slider_music.value} ui scale {panel.slider_ui_scale.value} of {panel.slider_ui_scale.maxValue} resolutions {string.Join(" ", panel.resolution_dropdown.options.Select(o => o.text))} selected {panel.resolution_dropdown.value} window mode {panel.fullscreen_mode_dropdown.value}");
// Each control's value is set first, and its handler is then called with that control, as a wired
// UI event would do.
panel.slider_music.value = 40;
panel.setMusicVolume(panel.slider_music);
panel.slider_health_scale.value = 3;
panel.setHealthBarSize(panel.slider_health_scale);
panel.slider_zoom_speed.value = 1.2345f;
panel.setCamZoomSpeed(panel.slider_zoom_speed);
panel.slider_ui_scale.value = 1.2f;
panel.setUiScale(panel.slider_ui_scale);
// Quality 2 equals DepthTexture.minimumQuality, the lowest level at which UpdateQuality gives the
// main camera a depth texture.
panel.quality_dropdown.value = 2;
panel.updateQualitySettings();
// Index 1 picks from whatever options the panel listed, and the screen list holds 1920x1080 twice.
panel.resolution_dropdown.value = 1;
panel.updateResolutionSettings();
// Option 0 is "Fullscreen".
panel.fullscreen_mode_dropdown.value = 0;
panel.updateFullscreenSettings();
Console.WriteLine($"Userdata: music {Userdata.current.volume_music} health bar {Userdata.current.healthBarSize} zoom {Userdata.current.camZoomSpeed} ui {Userdata.current.uiScale}");
// AudioController divides the 0-100 volume by 100, so music 40 becomes 0.4 once updateSound runs.
// The source read here is simply the first one found.
Console.WriteLine($"music source {Object.FindObjectsOfType<AudioSource>()[0].volume} health bar {Object.FindObjectOfType<PlayerUnit>().healthBar.localScale} canvas {Object.FindObjectOfType<Canvas>().scaleFactor} {Object.FindObjectOfType<CanvasScaler>().uiScaleMode}");
Console.WriteLine($"quality {QualitySettings.GetQualityLevel()} depth {Camera.main.depthTextureMode} screen {Screen.width}x{Screen.height} {Screen.fullScreenMode} ui limit {panel.slider_ui_scale.maxValue} resolution editable {panel.resolution_dropdown.interactable}");

Console.WriteLine();
Console.WriteLine("== Menu pieces");
// The scaling title comes first in the array and the sliding menu bar second.
Transform[] tweened = Scenes.Tweens();
// Three reads ten steps apart sample both tweens during their one-second run.
for (int i = 0; i < 3; i++)
{
    Console.WriteLine($"scale {tweened[0].localScale} position {tweened[1].position}");
    Host.Steps(10);
}
// Turning the title off and on runs Unity's OnDisable and OnEnable on it, and the read that
// follows shows whether its scale starts over.
tweened[0].gameObject.SetActive(false);
tweened[0].gameObject.SetActive(true);
Console.WriteLine($"re-enabled: scale {tweened[0].localScale}");
// Seed 7 makes the random draws repeatable. A null entry is a tile destroyed while waking, because
// a destroyed Unity object compares equal to null.
SpawnRandomUnit[] tiles = Scenes.MenuTiles(7);
Console.WriteLine($"decoration: {tiles.Count(t => t == null)} tiles gone, units {string.Join(" ", Object.FindObjectsOfType<PlayerUnit>().Select(u => u.unit_id))}");
Button[] links = Scenes.Links();
// Only the first link has a target URL, and invoking onClick runs whatever listeners the button
// holds.
links[0].onClick.Invoke();
Console.WriteLine($"link without URL keeps URLLinker: {links[1].GetComponent<URLLinker>() != null}");
UnityMainThreadDispatcher dispatcher = Scenes.Dispatchers();
// The main thread's id is kept so the queued action can compare against it.
int mainThread = Environment.CurrentManagedThreadId;
// Enqueue runs on a pool thread, and Wait returns once the action is queued; the action itself
// prints only during a later step.
Task.Run(() => dispatcher.Enqueue(() => Console.WriteLine($"queued work ran on the main thread: {Environment.CurrentManagedThreadId == mainThread}"))).Wait();
Host.Step();
// Two dispatchers were woken, and this counts how many remain.
Console.WriteLine($"dispatchers left: {Object.FindObjectsOfType<UnityMainThreadDispatcher>().Length}");

// The selector is the MeshRenderer node that LevelSelect gave to ButtonConnector on the
// singleplayer node.
static MeshRenderer FindSelector() => Object.FindObjectOfType<ButtonConnector>().selector.GetComponent<MeshRenderer>();

/// <summary>
/// The scenes as the engine would load them, built in code with only their own content.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// This makes a square sprite from a blank texture of the given width, with its pivot at the
    /// centre.
    /// </summary>
    static Sprite Art(int width) => Sprite.Create(new Texture2D(width, width), new Rect(0, 0, width, width), new Vector2(0.5f, 0.5f));

    /// <summary>
    /// A new set is made on each call, so no two scenes share Card objects or sprites. Ids 1 to 3
    /// are what CampaignPoint.monster and display_card refer to.
    /// </summary>
    static Card[] Cards() => new[]
    {
        new Card { id = 1, CardName = "Goblin", MonsterImage = Art(64) },
        new Card { id = 2, CardName = "Troll", MonsterImage = Art(64) },
        new Card { id = 3, CardName = "Dragon", MonsterImage = Art(64) },
    };

    /// <summary>A scene root, inactive until the scene is woken.</summary>
    static GameObject Root(string name)
    {
        GameObject root = new GameObject(name);
        // Unity does not run Awake on components under an inactive object, so the builders can
        // fill every field before Load wakes the scene.
        root.SetActive(false);
        return root;
    }

    /// <summary>
    /// The new object is parented under parent and gets the components in the given order; under an
    /// inactive root it waits to wake.
    /// </summary>
    static GameObject Node(string name, GameObject parent, params Type[] components)
    {
        GameObject node = new GameObject(name);
        node.transform.parent = parent.transform;
        foreach (Type type in components)
        {
            node.AddComponent(type);
        }
        return node;
    }

    /// <summary>
    /// This returns the child node, not the prefab root that Host.MakePrefab receives.
    /// </summary>
    static GameObject Prefab(string name, params Type[] components) => Node(name, Host.MakePrefab(new GameObject(name + " prefab")), components);

    /// <summary>Wakes the scene and steps its first frame.</summary>
    static void Load(GameObject root)
    {
        root.SetActive(true);
        Host.Step();
    }

    public static void Click(Transform target)
    {
        // Viewport coordinates run from 0 to 1 across the camera, so scaling by the screen size
        // turns them into pixels; a target at the view's centre is pressed at (width/2, height/2).
        Vector3 viewport = Camera.main.WorldToViewportPoint(target.position);
        Host.Press(new Vector3(viewport.x * Screen.width, viewport.y * Screen.height, 0));
        Host.Step();
    }

    public static LevelButton Level(string level) => Object.FindObjectsOfType<LevelButton>().First(b => b.level == level);

    public static void PrintWorld()
    {
        // currentWorld counts from 0 and is printed from 1.
        Console.WriteLine($"world {SingleplayerManager.current.currentWorld + 1}, zoom {Camera.main.orthographicSize}, map buttons {string.Join(" ", Object.FindObjectsOfType<MapButton>().Select(b => b.direction))}");
        foreach (LevelButton b in Object.FindObjectsOfType<LevelButton>())
        {
            Console.WriteLine($"  {b.level}: done {b.unlocked} playable {b.playable} boss {b.isBoss} label '{b.GetComponentInChildren<TextMesh>().text}' line points {b.GetComponent<LineRenderer>().positionCount}");
        }
    }

    /// <summary>Two worlds; world 1 has paths 1 (boss 1.3) and 2 (boss 2.2), world 2 one path.</summary>
    public static void LevelSelect(string progress, string savedGame = "")
    {
        Host.Reset();
        // Userdata is set before the root wakes, so scripts that read it in Awake or Start see
        // this progress.
        Userdata.current = new Userdata { singleplayer_level = progress };
        GameObject root = Root("level select");
        Node("network", root, typeof(NetworkController));
        Node("cards", root).AddComponent<CardManager>().cards = Cards();
        GameObject cameraObject = Node("camera", root, typeof(Camera));
        // With its default rotation the camera at z -10 looks along +z toward the level rows on z
        // 0.
        cameraObject.transform.localPosition = new Vector3(0, 0, -10);
        LevelSelectCamera select = cameraObject.AddComponent<LevelSelectCamera>();
        GameObject panel = Node("enemy panel", root);
        select.enemy_image = Node("enemy image", panel, typeof(Image)).GetComponent<Image>();
        select.enemy_name = Node("enemy name", panel, typeof(Text)).GetComponent<Text>();
        select.enemy_text = Node("enemy text", panel, typeof(Text)).GetComponent<Text>();
        select.start_button = Node("start", root, typeof(Button)).GetComponent<Button>();
        Node("3D start", root, typeof(BoxCollider), typeof(ButtonStart)).transform.localPosition = new Vector3(0, -4, 0);

        SingleplayerManager manager = Node("singleplayer", root).AddComponent<SingleplayerManager>();
        manager.gameObject.AddComponent<ButtonConnector>().selector = Node("selector", root, typeof(MeshRenderer));
        // This is empty by default, and any other value is handed to the manager as the saved
        // game's identifier.
        manager.loadStateIdentifier = savedGame;
        // Every point gets the same deck and intelligence, so only the level, monster and map
        // differ.
        CampaignData.CampaignPoint Point(string level, int monster, string map = "") =>
            new CampaignData.CampaignPoint { level = level, deck = "1 1 2", map = map, monster = monster, intelligence = 10 };
        // World 1's five points and world 2's two points match the buttons that WorldMap builds;
        // only "forest" has an entry in campaignMaps.
        manager.campaignData = new CampaignData
        {
            campaignWorlds = new[]
            {
                new CampaignData.CampaignWorld { campaignPoints = new[] { Point("1.1", 1, "forest"), Point("1.2", 2, "swamp"), Point("1.3", 3), Point("2.1", 1), Point("2.2", 2) } },
                new CampaignData.CampaignWorld { campaignPoints = new[] { Point("1.1", 2), Point("1.2", 3, "forest") } },
            },
            campaignMaps = new[] { new CampaignData.CampaignMap { name = "forest", map = "maps/forest_1" } },
        };
        // Every level button shares this one boss material.
        Material boss = new Material("boss");
        // Each world prefab gets a previous-world button at x -6, one level button per point, and
        // a next-world button at x 6.
        GameObject WorldMap(string name, (string level, int card)[] levels)
        {
            GameObject map = Host.MakePrefab(new GameObject(name));
            MapButton previous = Node("previous world", map, typeof(BoxCollider), typeof(MapButton)).GetComponent<MapButton>();
            (previous.direction, previous.transform.localPosition) = (-1, new Vector3(-6, 0, 0));
            LevelButton[] buttons = levels.Select(l =>
            {
                GameObject node = Node(l.level, map, typeof(MeshRenderer), typeof(LineRenderer), typeof(BoxCollider), typeof(LevelButton));
                Node("label", node, typeof(TextMesh));
                Node("enemy", node, typeof(SpriteRenderer));
                string[] parts = l.level.Split('.');
                // x is point*3-6, and y is 2 on path 1 and -2 otherwise, so "1.3" lands at (3, 2)
                // and "2.2" at (0, -2).
                node.transform.localPosition = new Vector3(int.Parse(parts[1]) * 3 - 6, parts[0] == "1" ? 2 : -2, 0);
                LevelButton button = node.GetComponent<LevelButton>();
                (button.level, button.display_card, button.bossMaterial) = (l.level, l.card, boss);
                return button;
            }).ToArray();
            MapButton next = Node("next world", map, typeof(BoxCollider), typeof(MapButton)).GetComponent<MapButton>();
            next.transform.localPosition = new Vector3(6, 0, 0);
            // GroupBy keeps the order of first appearance, so this takes each path's last button:
            // 1.3 and 2.2 in world 1, and 1.2 in world 2.
            next.requiredForNextWorld = buttons.GroupBy(b => b.level.Split('.')[0]).Select(path => path.Last()).ToArray();
            return map;
        }
        manager.worldMaps = new[]
        {
            WorldMap("world 1", new[] { ("1.1", -1), ("1.2", -1), ("1.3", 3), ("2.1", -1), ("2.2", 2) }),
            WorldMap("world 2", new[] { ("1.1", -1), ("1.2", 3) }),
        };
        Load(root);
    }

    /// <summary>
    /// A 6x3 board, x 0 to 5, y 0 to 2, and three seats on its middle row: seat 2 at x 0, seat 0 at
    /// x 1, seat 1 at x 5, each with its column as additional platforms. Built on the server: the
    /// bases, (2,1), (4,1) and (3,2), which seat 0 captured. Units: seat 0's on (1,1) and (2,1),
    /// seat 1's on (4,1). Seat 0 is this client's, in its plan phase.
    /// </summary>
    public static void Board()
    {
        Host.Reset();
        // The seat is set before waking. currentPlayerNum keeps its default of 0, so
        // ClientController.isMyTurn holds for seat 0.
        ClientController.myPlayerNum = 0;
        GameObject root = Root("board");
        Node("network", root, typeof(NetworkController));
        GameMenuController menu = Node("game menu", root).AddComponent<GameMenuController>();
        menu.game_panel = Node("game panel", root);
        menu.currentPlayerPhase = Phases.PLAN_PHASE_1;
        Node("board camera", root, typeof(Camera), typeof(CameraController));
        Node("angle circle", root, typeof(AngleCircle));
        Node("map controller", root, typeof(MapController));
        MapManager manager = Node("map", root).AddComponent<MapManager>();
        // Colours are indexed by seat: seat 0 is red, seat 1 blue and seat 2 green.
        manager.team_colors = new[] { new Color(1, 0, 0), new Color(0, 0, 1), new Color(0, 1, 0) };
        manager.mini_map_image = Node("minimap", root, typeof(Image)).GetComponent<Image>();
        manager.summoningPlatform = Prefab("summoning plate", typeof(SummonParticle));
        Material tile = new Material("tile"), wired = new Material("wired");
        Platform[,] grid = new Platform[6, 3];
        for (int x = 0; x < 6; x++)
        {
            for (int y = 0; y < 3; y++)
            {
                Platform platform = grid[x, y] = Node($"platform {x} {y}", manager.gameObject, typeof(MeshRenderer), typeof(BoxCollider), typeof(Platform)).GetComponent<Platform>();
                // Each tile's grid index equals its position, and board y becomes local z.
                platform.transform.localPosition = new Vector3(x, 0, y);
                (platform.position, platform.tileMaterial, platform.wiredMaterial) = (new Vector2(x, y), tile, wired);
                platform.player_base = y == 1 && (x < 2 || x == 5);
                platform.isBuilt = platform.player_base || (x, y) is (2, 1) or (4, 1) or (3, 2);
            }
        }
        grid[3, 2].captured_by_player = 0;
        PlayerStart Seat(int x)
        {
            PlayerStart seat = Node("seat", manager.gameObject, typeof(PlayerStart)).GetComponent<PlayerStart>();
            seat.playerPlatforms = new[] { grid[x, 1] };
            seat.additionalPlatforms = new[] { grid[x, 0], grid[x, 2] };
            seat.camMount = Node("camera mount", seat.gameObject).transform;
            seat.camMount.localPosition = new Vector3(2.5f, 0, -10);
            return seat;
        }
        // The array order sets the seat numbers: index 0 is the column at x 1, index 1 is x 5, and
        // index 2 is x 0.
        manager.players = new[] { Seat(1), Seat(5), Seat(0) };
        PlayerUnit Unit(int owner, int x, int canMoveIn)
        {
            // Units hang under the root, not under their tiles, so only position ties a unit to a
            // tile.
            PlayerUnit unit = Node("unit", root, typeof(PlayerUnit)).GetComponent<PlayerUnit>();
            (unit.owning_player, unit.position, unit.canMoveIn) = (owner, new Vector2(x, 1), canMoveIn);
            unit.moveableMarker = Node("movable marker", unit.gameObject);
            unit.moveableMarker.SetActive(false);
            unit.healthBar = Node("health bar", unit.gameObject).transform;
            return unit;
        }
        Unit(0, 1, 2);
        Unit(0, 2, 0);
        Unit(1, 4, 0);
        Load(root);
    }

    /// <summary>The minimap from top to bottom: a unit's tile is its team's letter, a captured or base tile the lower-case letter, built #, unbuilt ., gap blank.</summary>
    public static string[] MiniMap()
    {
        Texture2D map = MapManager.current.mini_map;
        // dull moves each channel halfway toward 0.5, so red (1,0,0) becomes (0.75,0.25,0.25).
        Color dull(Color c) => new Color((c.r + 0.5f) / 2, (c.g + 0.5f) / 2, (c.b + 0.5f) / 2);
        char cell(Color c)
        {
            // Team colours are tried before grey and black, first the full colour and then the
            // dulled one.
            for (int i = 0; i < MapManager.current.team_colors.Length; i++)
            {
                if (c == MapManager.current.team_colors[i]) { return "RBG"[i]; }
                if (c == dull(MapManager.current.team_colors[i])) { return "rbg"[i]; }
            }
            // A three-argument Color has alpha 1, so only a transparent pixel prints as a blank.
            return c == Color.gray ? '#' : c == new Color(0, 0, 0) ? '.' : c.a == 0 ? ' ' : '?';
        }
        // Texture rows count up from the bottom, so y runs down from height-1 to print the top row
        // first.
        return Enumerable.Range(0, map.height).Reverse().Select(y => new string(Enumerable.Range(0, map.width).Select(x => cell(map.GetPixel(x, y))).ToArray())).ToArray();
    }

    public static void PrintBoard()
    {
        string Tiles(Func<Platform, bool> which) => string.Join(" ", MapManager.current.map_layout.Values.Where(which).Select(p => p.position));
        Console.WriteLine("usable: " + Tiles(p => p.useable));
        // A tile counts as shown only when its renderer is enabled and its material equals the
        // named one.
        Console.WriteLine("shown as tiles: " + Tiles(p => p.GetComponent<MeshRenderer>().enabled && p.GetComponent<MeshRenderer>().material == p.tileMaterial));
        Console.WriteLine("shown wired: " + Tiles(p => p.GetComponent<MeshRenderer>().enabled && p.GetComponent<MeshRenderer>().material == p.wiredMaterial));
        Console.WriteLine($"camera at {Object.FindObjectOfType<CameraController>().transform.position}, minimap:");
        foreach (string row in MiniMap())
        {
            Console.WriteLine("  |" + row + "|");
        }
    }

    /// <summary>The map file shipped with the game, or the given map text.</summary>
    public static DisplayMapLoader MapPreview(string mapText = null)
    {
        Host.Reset();
        GameObject root = Root("map preview");
        // Thing makes a prefab whose MeshRenderer gets a new material in the given colour.
        GameObject Thing(string name, Color color)
        {
            GameObject thing = Prefab(name, typeof(MeshRenderer));
            thing.GetComponent<MeshRenderer>().material = new Material(name) { color = color };
            return thing;
        }
        Node("map objects", root, typeof(MapObjects)).GetComponent<MapObjects>().objects = new[] { Thing("tree", new Color(0, 1, 0)), Thing("rock", new Color(0.5f, 0.5f, 0.5f)) };
        DisplayMapLoader loader = Node("preview", root, typeof(DisplayMapLoader)).GetComponent<DisplayMapLoader>();
        // The loader sits at (10, 0, 0), so anything placed under it is offset from the origin.
        loader.transform.localPosition = new Vector3(10, 0, 0);
        loader.mapFile = new TextAsset(mapText ?? File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Maps", "preview.json")));
        Node("terrain", loader.gameObject, typeof(LowPolyTerrain));
        Load(root);
        return loader;
    }

    /// <summary>Points 1.1 to 1.6 of a path and an empty one, with the editor's map buttons.</summary>
    public static void EditorPreview()
    {
        Host.Reset();
        GameObject root = Root("map editor");
        Node("cards", root).AddComponent<CardManager>().cards = Cards();
        MapEditorController editor = Node("editor", root).AddComponent<MapEditorController>();
        editor.previousButton = Node("previous", root);
        editor.previousButton.transform.localPosition = new Vector3(-3, 0, 0);
        editor.nextButton = Node("next", root);
        // The nodes lie at x 0 to 18 in steps of 3, and the two editor buttons flank them 3 units
        // out.
        editor.nextButton.transform.localPosition = new Vector3(21, 0, 0);
        string[] levels = { "1.1", "1.2", "1.3", "1.4", "1.5", "1.6", "" };
        for (int i = 0; i < levels.Length; i++)
        {
            string level = levels[i];
            GameObject node = Node("node " + level, root, typeof(LineRenderer));
            Node("label", node, typeof(TextMesh));
            Node("enemy", node, typeof(SpriteRenderer));
            node.transform.localPosition = new Vector3(i * 3, 0, 0);
            PrevieLevelButton button = node.AddComponent<PrevieLevelButton>();
            button.level = level;
            // Only 1.6 gets a display card, and the empty last level gets -1 like the others.
            button.display_card = level == "1.6" ? 3 : -1;
        }
        Load(root);
    }

    /// <summary>
    /// The screen is 1366x768, windowed, with 1920x1080 listed twice; the UI-scale slider runs to 2.
    /// </summary>
    public static SettingsPanel Settings()
    {
        Host.Reset();
        // Every setting starts from a known value, so the panel's first read is predictable.
        Userdata.current = new Userdata { volume_music = 80, volume_sound = 60, healthBarSize = 1, camMovementSpeed = 1, camZoomSpeed = 1, uiScale = 1 };
        (Screen.width, Screen.height, Screen.fullScreenMode) = (1366, 768, FullScreenMode.Windowed);
        Screen.resolutions = new[] { new Resolution(800, 600), new Resolution(1920, 1080), new Resolution(1920, 1080) };
        QualitySettings.SetQualityLevel(1);
        GameObject root = Root("settings");
        Node("camera", root, typeof(Camera));
        // The scaler starts in ScaleWithScreenSize, and the final print shows its mode after
        // setUiScale.
        Node("canvas", root, typeof(Canvas), typeof(CanvasScaler)).GetComponent<CanvasScaler>().uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;
        // The music flag marks this controller as the music one, while the sound controller keeps
        // the default of false.
        Node("music", root, typeof(AudioController)).GetComponent<AudioController>().music = true;
        Node("sound", root, typeof(AudioController));
        PlayerUnit unit = Node("unit", root, typeof(PlayerUnit)).GetComponent<PlayerUnit>();
        unit.healthBar = Node("health bar", unit.gameObject).transform;
        SettingsPanel panel = Node("settings panel", root, typeof(SettingsPanel)).GetComponent<SettingsPanel>();
        // Each slider gets only its maximum; its minimum stays at the Slider default.
        Slider MakeSlider(float max) { Slider s = Node("slider", root, typeof(Slider)).GetComponent<Slider>(); s.maxValue = max; return s; }
        (panel.slider_sound, panel.slider_music, panel.slider_health_scale) = (MakeSlider(100), MakeSlider(100), MakeSlider(5));
        (panel.slider_movement_speed, panel.slider_zoom_speed, panel.slider_ui_scale) = (MakeSlider(5), MakeSlider(5), MakeSlider(2));
        // Options are added in the given order, so index i is the i-th string.
        Dropdown MakeDropdown(params string[] options)
        {
            Dropdown d = Node("dropdown", root, typeof(Dropdown)).GetComponent<Dropdown>();
            d.options.AddRange(options.Select(o => new Dropdown.OptionData(o)));
            return d;
        }
        panel.quality_dropdown = MakeDropdown("Low", "Medium", "High");
        panel.fullscreen_mode_dropdown = MakeDropdown("Fullscreen", "Borderless", "Windowed");
        panel.resolution_dropdown = MakeDropdown();
        Load(root);
        return panel;
    }

    /// <summary>A SCALE tween on an object of scale 2 and a MOVE tween from 3 below (0, 1, 0), over a second.</summary>
    public static Transform[] Tweens()
    {
        Host.Reset();
        GameObject root = Root("menu");
        // grow keeps the wrapper's default animation type.
        LeanTweenWrapper grow = Node("title", root, typeof(LeanTweenWrapper)).GetComponent<LeanTweenWrapper>();
        grow.transform.localScale = new Vector3(2, 2, 2);
        LeanTweenWrapper slide = Node("menu bar", root, typeof(LeanTweenWrapper)).GetComponent<LeanTweenWrapper>();
        slide.transform.localPosition = new Vector3(0, 1, 0);
        (slide.animationType, slide.move_offset) = (LeanTweenWrapper.Type.MOVE, new Vector2(0, -3));
        Load(root);
        return new[] { grow.transform, slide.transform };
    }

    /// <summary>14 decoration tiles, the first two bases, started with the given random seed.</summary>
    public static SpawnRandomUnit[] MenuTiles(int seed)
    {
        Host.Reset();
        // Seeding before waking makes the random draws taken while waking repeat for the same
        // seed.
        UnityEngine.Random.InitState(seed);
        GameObject root = Root("menu");
        Node("cards", root).AddComponent<CardManager>().cards = Cards();
        Node("main menu", root).AddComponent<MainMenuController>().playerUnitPrefab = Prefab("unit", typeof(PlayerUnit));
        SpawnRandomUnit[] tiles = Enumerable.Range(0, 14).Select(i => Node("tile", root, typeof(SpawnRandomUnit)).GetComponent<SpawnRandomUnit>()).ToArray();
        tiles[0].is_base = tiles[1].is_base = true;
        Load(root);
        return tiles;
    }

    /// <summary>A link button with a URL and one without.</summary>
    public static Button[] Links()
    {
        Host.Reset();
        GameObject root = Root("links");
        GameObject link = Node("link", root, typeof(URLLinker));
        link.GetComponent<URLLinker>().target_url = "https://example.org/rules";
        GameObject empty = Node("empty link", root, typeof(URLLinker));
        Load(root);
        // Only URLLinker is added to these nodes, and the Button is read from the same objects.
        return new[] { link.GetComponent<Button>(), empty.GetComponent<Button>() };
    }

    /// <summary>Two dispatchers, each its own scene root; the first one to wake stays.</summary>
    public static UnityMainThreadDispatcher Dispatchers()
    {
        Host.Reset();
        GameObject first = Root("dispatcher");
        // Each root is still inactive when its dispatcher is added, so neither wakes before its
        // own SetActive.
        first.AddComponent<UnityMainThreadDispatcher>();
        GameObject second = Root("dispatcher 2");
        second.AddComponent<UnityMainThreadDispatcher>();
        // The first root is activated first, so its dispatcher wakes first.
        first.SetActive(true);
        second.SetActive(true);
        Host.Step();
        return UnityMainThreadDispatcher.Instance();
    }
}
