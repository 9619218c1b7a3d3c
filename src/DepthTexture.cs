using UnityEngine;

public class DepthTexture : MonoBehaviour
{
    // The lowest quality level that renders a depth texture.
    public const int minimumQuality = 2;

    /// <summary>
    /// Sets the main camera's depth texture from the quality level.
    /// </summary>
    public static void UpdateQuality()
    {
        Camera.main.depthTextureMode = QualitySettings.GetQualityLevel() >= minimumQuality ? DepthTextureMode.Depth : DepthTextureMode.None;
    }
}
