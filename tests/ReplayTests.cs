/*
 * Checks recording and playback of a moving, glowing ball. Record runs a fixed session through
 * SHReplaysManager. One test reads the keyframes it left, and the other starts playback and
 * samples the mimic at chosen times.
 */
using System.Linq;
using SHReplays;
using UnityEngine;
using Xunit;

public class ReplayTests
{
    /// <summary>
    /// Shader property id shared by the material timeline, the glow writes and the playback reads.
    /// </summary>
    const int Glow = 42;
    SHReplaysManager replays;
    LanridorThis recorded;
    Material glow;

    // Records a ball that appears at 1.0, rests until 1.5, moves at 1.75 and 2.0 while its glow
    // (material slot 1) rises, and is still when recording stops at 2.25.
    void Record()
    {
        Game.Reset();
        replays = new GameObject("Replays").AddComponent<SHReplaysManager>();
        replays.StartRecording();
        // One second passes before the ball exists, so its path starts with a hidden keyframe at
        // 0.
        PlayerLoop.Frames(4, 0.25f);
        GameObject ball = Game.Inactive("Ball");
        glow = new Material("Glow");
        ball.AddComponent<Renderer>().materials = new[] { new Material("Body"), glow };
        recorded = ball.AddComponent<LanridorThis>();
        ball.SetActive(true);
        // Added after activation, so it sits at Timelines[1], behind the transform timeline that
        // the tests read at index 0.
        recorded.Timelines.Add(new SHMaterialPropertyTimeline(() => new SHMaterialPropertyKeyFrame(), 1, Glow));
        PlayerLoop.Frames(3, 0.25f);
        ball.transform.position = new Vector3(2, 0, 0);
        glow.SetFloat(Glow, 1);
        PlayerLoop.Frame(0.25f);
        ball.transform.position = new Vector3(4, 0, 0);
        PlayerLoop.Frame(0.25f);
        replays.StopRecording();
    }

    [Fact]
    public void RecordingCollapsesEqualFramesAndHidesBeforeAndAfter()
    {
        Record();
        SHTimeline path = recorded.Timelines[0];
        // The unchanged frame at 1.25 is dropped, while hidden keys at 0 and 2.25 bound the
        // visible span.
        Assert.Equal(new[] { 0, 1, 1.5f, 1.75f, 2, 2.25f }, path.Timeline.Select(k => k.Time));
        Assert.Equal(new[] { false, true, true, true, true, false }, path.Timeline.Select(k => k.Visible));
        Assert.Equal(new float[] { 0, 0, 0, 2, 4, 4 }, path.Timeline.Select(k => ((SHTransformKeyFrame)k).Position.x));
        Assert.Equal(new float[] { 0, 0, 0, 1, 1, 1 }, recorded.Timelines[1].Timeline.Select(k => ((SHMaterialPropertyKeyFrame)k).Value));
        Assert.Equal(new[] { 1, Glow }, new[] { recorded.CurrentMaterialIndex, recorded.CurrentMaterialPropertyID });
    }

    [Fact]
    public void PlaybackFollowsThePathAtAndBetweenKeyframes()
    {
        Record();
        SHTimeline path = recorded.Timelines[0];
        replays.StartPlayback();
        SHMimicObject mimic = replays.Mimics.Single();
        // Starting playback moves the six keyframes out of Timeline into TimelineForPlayback.
        Assert.Empty(path.Timeline);
        Assert.Equal(6, path.TimelineForPlayback.Length);
        Assert.False(mimic.gameObject.activeSelf);
        PlayerLoop.Frames(9, 0.25f);
        Assert.True(mimic.gameObject.activeSelf);
        Assert.Equal(new Vector3(4, 0, 0), mimic.transform.position);
        Material playedGlow = mimic.GetComponent<Renderer>().materials[1];
        Assert.Equal(1, playedGlow.GetFloat(Glow));

        // 1.875 lies halfway from x = 2 at 1.75 to x = 4 at 2.0, giving 3; 1.625 gives 1.
        // Visibility follows the earlier key, so 2.1 stays shown and 0.5 stays hidden. Hidden
        // samples leave x at 4.
        float[] times = { 1.875f, 1.625f, 1, 2.1f, 0.5f, 3, -1 };
        float[] xs = { 3, 1, 0, 4, 4, 4, 4 };
        bool[] shown = { true, true, true, true, false, false, false };
        for (int i = 0; i < times.Length; i++)
        {
            foreach (SHTimeline timeline in mimic.Timelines)
                timeline.UpdateMimicObject(mimic, times[i]);
            Assert.Equal(shown[i], mimic.gameObject.activeSelf);
            Assert.Equal(xs[i], mimic.transform.position.x, 3);
        }
        foreach (SHTimeline timeline in mimic.Timelines)
            timeline.UpdateMimicObject(mimic, 1.7f);
        // 1.7 is 0.2 of the 0.25 s from glow 0 at 1.5 to glow 1 at 1.75, giving 0.8.
        Assert.Equal(0.8f, playedGlow.GetFloat(Glow), 3);
    }
}
