/*
 * Checks the title timing: the start button appears only after the intro, and a double click still
 * opens a single world.
 */
using UnityEngine;
using Xunit;

public class TitleTests
{
    [Fact]
    public void StartButtonShowsAfterTheIntroAndOpensTheWorldOnce()
    {
        TestGame.Start();
        // At 3.5 seconds the intro is still playing, so neither the button nor the mask exists
        // yet.
        Engine.Advance(3.5f);
        Assert.Null(GameObject.Find("Scene_Title/StartButton"));
        Assert.Null(GameObject.Find("Scene_Title/BlackMask"));
        Assert.Equal("StartIntro=true", GameObject.Find("Scene_Title/IntroAni").GetComponent<Animator>().State);

        Engine.Advance(1.5f);
        GameObject start = GameObject.Find("Scene_Title/StartButton");
        Assert.NotNull(start);
        Engine.Click(start, Vector2.zero);
        // The second click must not start another scene change, as the single Scene_World below
        // shows.
        Engine.Click(start, Vector2.zero);
        Engine.Advance(0.5f);

        Assert.Null(GameObject.Find("Scene_Title"));
        Assert.Single(Object.FindObjectsOfType<Scene_World>());
        Assert.Equal(eScene.World, App.Instance.CurrentScene);
    }

}
