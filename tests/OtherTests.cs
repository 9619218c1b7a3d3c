/*
 * Tests of scenes outside the board, each built by a Scenes helper. They cover the map-file
 * preview and its decorations, the map editor's preview nodes, the settings panel writing Userdata
 * and applying screen, quality and audio settings, enable-time tweens, menu tiles, link buttons
 * and UnityMainThreadDispatcher. Spawned decorations, tweens and queued dispatcher work appear
 * only after Host.Steps advances the host.
 */
using System;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class OtherTests
{
    [Fact]
    public void PreviewsAMapFile()
    {
        DisplayMapLoader loader = Scenes.MapPreview();
        Mesh mesh = loader.GetComponentInChildren<MeshFilter>().mesh;
        // Mesh.triangles holds three indices per triangle, so 36 indices make twelve triangles
        // over twelve vertices.
        Assert.Equal((12, 36), (mesh.vertices.Length, mesh.triangles.Length));
        Assert.Equal(new Vector3(3, 1, 0), mesh.vertices[3]);
        Assert.Equal(new Color(200 / 255f, 190 / 255f, 120 / 255f), mesh.colors[0]);
        Assert.Equal(2, loader.GetComponentsInChildren<MeshRenderer>().Length);
        Host.Steps(4);
        // Each spawned renderer is described by name, world position, Euler rotation and green
        // channel to two places, so the three differ in place, turn and shade.
        string[] spawned = loader.GetComponentsInChildren<MeshRenderer>().Select(r => $"{r.gameObject.name} {r.transform.position} {r.transform.rotation.eulerAngles} {r.material.color.g:0.##}").ToArray();
        Assert.Equal(new[] { "tree (10.5, 0, 1.5) (0, 90, 0) 0.49", "rock (12.5, 0.25, 1) (0, 0, 15) 1", "tree (13, 0, 0.5) (0, 180, 0) 0.37" }, spawned);

        // A file cut down to its map string alone still gives one colour per vertex, twelve in
        // all.
        loader = Scenes.MapPreview("{\"map\": \"" + new JSONObject(loader.mapFile.text).GetField("map").str + "\"}");
        Assert.Equal(12, loader.GetComponentInChildren<MeshFilter>().mesh.colors.Length);
    }

    [Fact]
    public void PreviewNodesOfTheMapEditor()
    {
        Scenes.EditorPreview();
        PrevieLevelButton[] nodes = Object.FindObjectsOfType<PrevieLevelButton>();
        Assert.Equal(new[] { "1.1", "1.2", "1.3", "1.4", "1.5", "1.6", "???" }, nodes.Select(n => n.GetComponentInChildren<TextMesh>().text));
        // Only the sixth node, labelled 1.6, carries a SpriteRenderer.
        Assert.Equal(new[] { false, false, false, false, false, true, false }, nodes.Select(n => n.GetComponentInChildren<SpriteRenderer>() != null));
        LineRenderer Line(int i) => nodes[i].GetComponent<LineRenderer>();
        Assert.Equal(new Vector3(-3, -0.2f, 0), Line(0).GetPosition(0));
        Assert.Equal((2, new Vector3(3, -0.4f, 0.8f)), (Line(2).positionCount, Line(2).GetPosition(0)));
        Assert.Equal((3, new Vector3(12, -0.4f, 0.8f), new Vector3(21, -0.2f, 0)), (Line(5).positionCount, Line(5).GetPosition(0), Line(5).GetPosition(2)));
        Assert.Equal(0, Line(6).positionCount);

        // Setting the level to "0" and rerunning DoUpdate relabels the node "0" and clears its
        // line.
        nodes[5].level = "0";
        nodes[5].DoUpdate();
        Assert.Equal(("0", 0), (nodes[5].GetComponentInChildren<TextMesh>().text, Line(5).positionCount));
    }

    [Fact]
    public void SettingsShowAndWriteUserdata()
    {
        SettingsPanel panel = Scenes.Settings();
        // The slider maximum of 768/720 fits the selected resolution at index 2, 1366x768.
        Assert.Equal((80f, 768 / 720f), (panel.slider_music.value, panel.slider_ui_scale.maxValue));
        Assert.Equal(new[] { "800x600", "1920x1080", "1366x768" }, panel.resolution_dropdown.options.Select(o => o.text));
        Assert.Equal((2, 2, true), (panel.resolution_dropdown.value, panel.fullscreen_mode_dropdown.value, panel.resolution_dropdown.interactable));

        panel.slider_music.value = 40;
        panel.setMusicVolume(panel.slider_music);
        // One of the two audio sources takes 40/100 = 0.4 from the slider; the other reads 0.6.
        Assert.Equal(new[] { 0.4f, 0.6f }, Object.FindObjectsOfType<AudioSource>().Select(a => a.volume));
        panel.slider_health_scale.value = 3;
        panel.setHealthBarSize(panel.slider_health_scale);
        Assert.Equal(new Vector3(3, 3, 3), Object.FindObjectOfType<PlayerUnit>().healthBar.localScale);
        panel.slider_zoom_speed.value = 1.2345f;
        panel.setCamZoomSpeed(panel.slider_zoom_speed);
        panel.slider_ui_scale.value = 0.8f;
        panel.setUiScale(panel.slider_ui_scale);
        // The zoom speed is stored rounded to two places: 1.2345 becomes 1.23.
        Assert.Equal((40, 3, 1.23f, 0.8f), (Userdata.current.volume_music, Userdata.current.healthBarSize, Userdata.current.camZoomSpeed, Userdata.current.uiScale));
        Assert.Equal((0.8f, CanvasScaler.ScaleMode.ConstantPixelSize), (Object.FindObjectOfType<Canvas>().scaleFactor, Object.FindObjectOfType<CanvasScaler>().uiScaleMode));

        panel.quality_dropdown.value = 2;
        panel.updateQualitySettings();
        Assert.Equal(DepthTextureMode.Depth, Camera.main.depthTextureMode);
        panel.resolution_dropdown.value = 1;
        panel.updateResolutionSettings();
        // After switching to 1920x1080, both the maximum and the value of the UI scale slider are
        // 1.5, so the 0.8 set earlier is not kept.
        Assert.Equal((1920, 1080, 1.5f, 1.5f), (Screen.width, Screen.height, panel.slider_ui_scale.maxValue, panel.slider_ui_scale.value));
        panel.fullscreen_mode_dropdown.value = 0;
        panel.updateFullscreenSettings();
        // Exclusive fullscreen locks the resolution dropdown; windowed mode, option 2, unlocks it
        // again.
        Assert.Equal((FullScreenMode.ExclusiveFullScreen, false), (Screen.fullScreenMode, panel.resolution_dropdown.interactable));
        panel.fullscreen_mode_dropdown.value = 2;
        panel.updateFullscreenSettings();
        Assert.Equal((FullScreenMode.Windowed, true), (Screen.fullScreenMode, panel.resolution_dropdown.interactable));

        Assert.Equal(new[] { 1.5f, 0.625f, 0.4f }, new[] { (1920, 1080), (800, 600), (400, 200) }.Select(r => SettingsPanel.GetMaxFactorForResolution(r.Item1, r.Item2)));
    }

    [Fact]
    public void TweensShowTheObjectEachTimeItIsEnabled()
    {
        Transform[] tweened = Scenes.Tweens();
        // Both tweens start from their enabled-time pose, scale 0.01 and y of -2, and reach scale
        // 2 and y of 1 within twenty steps.
        Assert.Equal((new Vector3(0.01f, 0.01f, 0.01f), new Vector3(0, -2, 0)), (tweened[0].localScale, tweened[1].position));
        Host.Steps(20);
        Assert.Equal((new Vector3(2, 2, 2), new Vector3(0, 1, 0)), (tweened[0].localScale, tweened[1].position));
        // Disabling and enabling again restarts the scale tween from 0.01 at once, before any
        // step.
        tweened[0].gameObject.SetActive(false);
        tweened[0].gameObject.SetActive(true);
        Assert.Equal(0.01f, tweened[0].localScale.x);
        Host.Steps(20);
        Assert.Equal(2, tweened[0].localScale.x);
    }

    [Fact]
    public void MenuTilesGetAMonsterOrGo()
    {
        SpawnRandomUnit[] tiles = Scenes.MenuTiles(7);
        PlayerUnit[] units = Object.FindObjectsOfType<PlayerUnit>();
        Assert.NotEmpty(units);
        // Every unit has an id found in the card catalogue and sits 0.5 above its tile's origin.
        Assert.All(units, u => Assert.True(CardManager.current.all_cards.ContainsKey(u.unit_id) && u.transform.localPosition == new Vector3(0, 0.5f, 0)));
        // Destroyed Unity objects compare equal to null, so some tiles were removed, while the
        // first two still pass Unity's bool conversion.
        Assert.Contains(tiles, t => t == null);
        Assert.True(tiles[0] && tiles[1]);
    }

    [Fact]
    public void LinkButtonsOpenTheirURL()
    {
        Button[] links = Scenes.Links();
        links[0].onClick.Invoke();
        Assert.Equal("https://example.org/rules", Application.openedURLs.Last());
        Assert.Null(links[1].GetComponent<URLLinker>());
    }

    [Fact]
    public void DispatcherRunsWorkOnTheMainThread()
    {
        Host.Reset();
        // With the host reset no dispatcher exists, and Instance() throws.
        Assert.Throws<Exception>(() => UnityMainThreadDispatcher.Instance());
        UnityMainThreadDispatcher dispatcher = Scenes.Dispatchers();
        Assert.Single(Object.FindObjectsOfType<UnityMainThreadDispatcher>());
        int ranOn = 0;
        // Work enqueued from another thread does not run there. ranOn stays 0, which no managed
        // thread id equals, until the next host step runs the work on the test thread.
        Thread worker = new Thread(() => dispatcher.Enqueue(() => ranOn = Environment.CurrentManagedThreadId));
        worker.Start();
        worker.Join();
        Assert.Equal(0, ranOn);
        Host.Step();
        Assert.Equal(Environment.CurrentManagedThreadId, ranOn);
    }
}
