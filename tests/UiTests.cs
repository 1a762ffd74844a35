/*
 * Checks the pooled floating UI messages and the banner ad tuner by stepping frames and reading
 * text, colour, position and the log. A message tween rises and fades over time, then goes back to
 * its pool deactivated with its colour reset. DestroyAllTweens takes back only the tweens the
 * helper still tracks.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class UiTests : GameTest
{
    [Fact]
    public void MessageRisesFadesAndGoesBackToItsPoolAndOutOfTheList()
    {
        Start();
        TweenPoolableUI tween = TweenPoolableHelper.CreateTween("Well done");
        Assert.Equal("Well done", tween.tweenText.text);
        float y = tween.transform.position.y;
        // Halfway through its life, a tween has risen 50 units and its alpha is at half.
        Frames(25);
        Assert.Equal(y + 50, tween.transform.position.y, 1);
        Assert.Equal(0.5f, tween.tweenText.color.a, 2);
        // By 55 frames the tween has ended, and its pooled object is inactive again with full
        // white colour for reuse.
        Frames(30);
        Assert.False(tween.gameObject.activeSelf);
        Assert.Equal(Color.white, tween.tweenText.color);
        // Handed out again outside the helper, it is no longer the helper's to take back.
        Assert.Same(tween.gameObject, SmartPool.Spawn("Pool_TweenMessage"));
        TweenPoolableHelper.DestroyAllTweens();
        Assert.True(tween.gameObject.activeSelf);
    }

    [Fact]
    public void HitPointAndCoinTextsCarryTheirSignAndDestroyAllTweensTakesThemAllBack()
    {
        Start();
        Vector3 centre = Camera.main.transform.position;
        TweenPoolableHelper.CreateHitPointTween(5, centre + new Vector3(1, 0));
        TweenPoolableHelper.CreateHitPointTween(-3, centre);
        TweenPoolableHelper.CreateHitPointTween(0, centre);
        TweenPoolableHelper.CreateCoinTween(4, centre);
        TweenPoolableHelper.CreateCoinTween(0, centre);
        GameObject canvas = Object.FindObjectOfType<Canvas>().gameObject;
        Text[] texts = canvas.GetComponentsInChildren<TweenPoolableUI>().Select(t => t.tweenText).ToArray();
        // Five calls yield only four texts, so one of the zero calls creates no text, while the
        // other creates an empty one.
        Assert.Equal(new[] { "+5", "-3", "+4", "" }, texts.Select(t => t.text));
        // Positive hit points are green and negative ones stay white.
        Assert.Equal(Color.green, texts[0].color);
        Assert.Equal(Color.white, texts[1].color);
        // One unit right of the screen's centre, at 1920 pixels for 12 units.
        Assert.Equal(160, texts[0].transform.localPosition.x, 1);
        TweenPoolableHelper.DestroyAllTweens();
        Assert.Empty(canvas.GetComponentsInChildren<TweenPoolableUI>());
    }

    [Theory]
    [InlineData(true, "Ads: banner YOUR_ADMOB_BANNER_ID shown at Bottom")]
    [InlineData(false, "Ads: banner YOUR_ADMOB_BANNER_ID hidden")]
    public void BannerIsShownOrHiddenAsTheTunerIsSet(bool show, string line)
    {
        Scene.Load();
        Object.FindObjectOfType<BannerAdTuner>().showBannerAd = show;
        Frames(1);
        // Exactly one banner log line is expected, whichever way the flag is set.
        Assert.Single(Log.Split('\n'), l => l.Contains("Ads: banner"));
        Assert.Contains(line, Log);
    }
}
