using UnityEngine;
using Xunit;

/// <summary>The engine stand-in driving the game's own MonoBehaviours through the frame loop.</summary>
public class EngineTests
{
    [Fact]
    public void LogoFadesOutAndDestroysItself()
    {
        Fresh.Run(() =>
        {
            GameObject logo = new GameObject("Logo");
            UITexture texture = logo.AddComponent<UITexture>();
            logo.AddComponent<Logo>();
            FrameLoop.Step(Host.FRAME);
            Assert.True(texture.color.a < 1f && texture.color.a > 0.9f);
            for (int i = 0; i < 20; i++)
            {
                FrameLoop.Step(Host.FRAME);
            }
            Assert.True(logo == null);
        });
    }
}
