// Stand-ins for TextMesh Pro and the file browser: src/SettingsPanel.cs names their namespaces and
// uses nothing of them.
namespace TMPro { }
namespace SimpleFileBrowser { }
