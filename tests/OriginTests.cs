/*
 * Checks the OriginSDK component across a fresh run: granting before it starts, while it runs and
 * after it is destroyed. Also checks how an achievement's XML event lists are padded, and how
 * Report treats one-off and herostat achievements.
 */
using System.Collections;
using System.Reflection;
using System.Xml.Linq;
using UnityEngine;
using Xunit;

public class OriginTests
{
    [Fact]
    public void OriginSDKStartsUpdatesGrantsAndShutsDown()
    {
        Game.Reset();
        // Before any OriginSDK component exists, the static grant logs that it is not initialized.
        OriginSDK.GrantAchievement("7");
        Assert.Contains("Origin is not initialized.", Game.Log.ToString());
        GameObject go = new GameObject("Origin");
        go.AddComponent<OriginSDK>();
        Assert.False(SystemAchievementManager.Instance.SystemReady());
        // The platform reports ready after the component has run a frame, not before.
        PlayerLoop.Frame();
        Assert.True(SystemAchievementManager.Instance.SystemReady());
        Origin.SDK sdk = OriginSDK.Instance;
        bool answered = false;
        sdk.GrantAchievement(sdk.DefaultUser, sdk.DefaultPersona, "9", "set", 1, 15000, (a, e) => answered = a.Id == "9");
        // By the end of a frame pressing X, the callback has run for achievement 9.
        PlayerLoop.Frame(0.02f, KeyCode.X);
        Assert.True(answered);
        PlayerLoop.Frame();
        PlayerLoop.Frame(0.02f, KeyCode.X);
        OriginSDK.GrantAchievement("7");
        // The list is compared in order: 9 from the direct grant comes first, and the static grant
        // of 7 comes last.
        Assert.Equal(new[] { "9", "1", "2", "7" }, sdk.GrantedAchievements);

        Object.Destroy(go);
        PlayerLoop.Frame();
        Assert.Contains("Origin SDK Shutting Down.", Game.Log.ToString());
        // After shutdown, a direct grant returns NotStarted and the static grant of 8 adds
        // nothing, which leaves four entries.
        Assert.Equal(Origin.Data.OriginErrorT.NotStarted, sdk.GrantAchievement(1, 1, "8", "set", 1, 15000, (a, e) => { }));
        OriginSDK.GrantAchievement("8");
        Assert.Equal(4, sdk.GrantedAchievements.Count);
    }

    [Fact]
    public void EventParametersArePaddedToTheLongestList()
    {
        XElement element = XElement.Parse("<a id='5' eventName='E' fieldName='a,b' eventType='int' eventValue='1,2,3'/>");
        IList list = (IList)typeof(OriginAchievement).GetField("eventParamList", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(new OriginAchievement("k", element));
        // Lists of 2, 1 and 3 values are padded to the longest, 3. Missing entries are null, so
        // only the first entry has a type.
        Assert.Equal(3, list.Count);
        OriginAchievement.EventParams last = (OriginAchievement.EventParams)list[2];
        Assert.Equal(new[] { null, null, "3" }, new[] { last.name, last.type, last.value });
        OriginAchievement.EventParams first = (OriginAchievement.EventParams)list[0];
        Assert.Equal(new[] { "a", "int", "1" }, new[] { first.name, first.type, first.value });
    }

    [Fact]
    public void ReportGrantsOnceUnlessHeroStat()
    {
        Game.Reset();
        new GameObject("Origin").AddComponent<OriginSDK>();
        PlayerLoop.Frame();
        OriginAchievement once = new OriginAchievement("k", XElement.Parse("<a id='5' eventName='E'/>"));
        OriginAchievement hero = new OriginAchievement("h", XElement.Parse("<a id='6' eventName='H' herostat='x'/>"));
        once.Report();
        once.Report(3f);
        hero.Report();
        hero.Report(2f);
        hero.Report("a", "b");
        Assert.True(once.isCompleted);
        // The one-off achievement completes on its first report; the second report, with 3,
        // changes neither count nor value.
        Assert.Equal(1, once.reportCount);
        Assert.Equal(0, once.reportedValue);
        Assert.False(hero.isCompleted);
        // The herostat achievement stays incomplete and keeps the reported value and strings; only
        // 5 reaches the SDK.
        Assert.Equal(new object[] { 1, 2f, "b" }, new object[] { hero.reportCount, hero.reportedValue, hero.reportedStrings[1] });
        Assert.Equal(new[] { "5" }, OriginSDK.Instance.GrantedAchievements);

        once.ResetAchievement();
        hero.FillAchievement(100);
        hero.CompleteAchievement();
        // Reset clears completion and count; Fill sets the count to 100 before Complete marks it
        // done.
        Assert.Equal(new object[] { false, 0, true, 100 }, new object[] { once.isCompleted, once.reportCount, hero.isCompleted, hero.reportCount });
    }
}
