/*
 * Checks small effect behaviours one at a time. Each test calls Game.Reset, builds only the
 * objects its behaviour needs, advances time with PlayerLoop.Frame or Frames, and asserts on
 * activity, transforms, audio values or the text captured in Game.Log. The tests share static
 * state such as the log, the text queue and Random, so every test begins with the reset, and
 * parallel runs are turned off in Game.cs.
 */
using System.Linq;
using Assets.Scripts;
using UnityEngine;
using Xunit;

public class EffectTests
{
    /// <summary>
    /// The empty method exists only to carry this attribute, which the last test reads back through
    /// reflection.
    /// </summary>
    [SHConsoleCommand(Alias = "god", Object = "Player", Autokill = true)]
    public void Marked() { }

    [Fact]
    public void CommentaryShowsAHeadshotPhraseOnlyWhenItMay()
    {
        Game.Reset();
        // Registered before any TextManager or CommentaryManager exists, so this call has no
        // component to receive it.
        CommentaryManager.RegisterAction(CommentedAction.headshot);
        new GameObject("Text").AddComponent<TextManager>();
        CommentaryManager commentary = new GameObject("Commentary").AddComponent<CommentaryManager>();
        PlayerLoop.Frame();
        // Picks the first seed from 0 to 99 whose first Random.value is at least 0.9; reseeding
        // with it makes the next draw repeat that value on every run.
        int seed = Enumerable.Range(0, 100).First(s => { Random.InitState(s); return Random.value >= 0.9f; });
        Random.InitState(seed);
        // A non-headshot action, cast from its raw value, meets that same high draw and is
        // expected to queue no text.
        CommentaryManager.RegisterAction((CommentedAction)1);
        Assert.True(TextManager.THIS.IsQueueEmpty());
        // Switching the component off for one registration and back on puts that call on the
        // disabled path.
        commentary.enabled = false;
        CommentaryManager.RegisterAction(CommentedAction.headshot);
        commentary.enabled = true;
        // Queues an uptitle first, so the next headshot is registered while the text queue is not
        // empty.
        TextManager.AddUptitleToSHGUIQueue("Busy");
        CommentaryManager.RegisterAction(CommentedAction.headshot);
        PlayerLoop.Frame();
        // Reseeding gives this registration the same high draw again, and after the frame above it
        // is expected to add text.
        Random.InitState(seed);
        CommentaryManager.RegisterAction(CommentedAction.headshot);
        Assert.False(TextManager.THIS.IsQueueEmpty());
        // Two hundred frames give the queue time to show what it holds before the log is read.
        PlayerLoop.Frames(200);
        // Counting the marker over the whole log shows that, of the five registrations and the
        // uptitle, exactly two texts reached the screen.
        Assert.Equal(2, Game.Log.ToString().Split("Text shown").Length - 1);
        Assert.Matches("Text shown: (HEAD SHOT|BOOM|MIND BLOWN|HEADS)", Game.Log.ToString());
        // Adding phrases for an existing key is expected to log the duplicate-key message and
        // return normally, because the test goes on to read the log.
        commentary.AddPhrases(CommentedAction.headshot, 1, new[] { "X" });
        Assert.Contains("adding same key for Commented Actions", Game.Log.ToString());
    }

    [Fact]
    public void ParticlesGoBackToThePoolWhenParticlesAndLightsAreDone()
    {
        Game.Reset();
        PoolerScript pooler = new GameObject("Pool").AddComponent<PoolerScript>();
        // Created inactive, so it is switched off when pooled; the activeSelf checks show that
        // GetPooledObject is what turns it on.
        GameObject effect = Game.Inactive("Spark");
        ParticlesControler particles = effect.AddComponent<ParticlesControler>();
        particles.Particles.Add(effect.AddComponent<ParticleSystem>());
        SimpleXulmAnimateLight light = effect.AddComponent<SimpleXulmAnimateLight>();
        light.target = effect.AddComponent<Light>();
        particles.Lights.Add(light);
        pooler.PoolObject(effect);
        Assert.Same(effect, pooler.GetPooledObject("Spark"));
        particles.Particles[0].Play();
        // After 4 frames of 0.1 s, the light has switched its Light off, but the effect stays
        // active while its particle system still plays.
        PlayerLoop.Frames(4, 0.1f);
        Assert.False(light.target.enabled);
        Assert.True(effect.activeSelf);
        particles.Particles[0].Stop();
        // One frame after the particles stop, with the light already done, the effect is
        // deactivated and goes back to the pool.
        PlayerLoop.Frame();
        Assert.False(effect.activeSelf);

        pooler.GetPooledObject("Spark");
        // With a 0.5 s custom lifetime the stopped particles no longer decide: at 4 × 0.1 = 0.4 s
        // the effect is still active, and the frame reaching 0.5 s deactivates it.
        particles.CustomLifeTime = true;
        particles.LifeTime = 0.5f;
        PlayerLoop.Frames(4, 0.1f);
        Assert.True(effect.activeSelf);
        PlayerLoop.Frame(0.1f);
        Assert.False(effect.activeSelf);

        // With no particles and no lights there is nothing to wait for, so the object is
        // deactivated on the first frame after leaving the pool.
        GameObject empty = Game.Inactive("Empty");
        empty.AddComponent<ParticlesControler>();
        pooler.PoolObject(empty);
        pooler.GetPooledObject("Empty");
        PlayerLoop.Frame();
        Assert.False(empty.activeSelf);
    }

    [Fact]
    public void MaterialChangerRestoresTheRecordedMaterialsOnEnable()
    {
        Game.Reset();
        GameObject go = Game.Inactive("Smoke");
        Renderer renderer = go.AddComponent<Renderer>();
        Material own = renderer.material = new Material("Own");
        ParticleMaterialChanger changer = go.AddComponent<ParticleMaterialChanger>();
        changer.rendererList.Add(renderer);
        // Activating here, while the renderer still holds own, is what makes own the material
        // restored later.
        go.SetActive(true);
        changer.MassChangeMaterialTo(new Material("Ghost"));
        Assert.Equal("Ghost", renderer.material.name);
        // Disabling and enabling again is expected to put back the same Material instance, not a
        // copy with the same name.
        go.SetActive(false);
        go.SetActive(true);
        Assert.Same(own, renderer.material);
    }

    [Fact]
    public void DistributorPlaysTransformersThatMoveToTheirEndPoseAndBack()
    {
        Game.Reset();
        GameObject root = new GameObject("Doors");
        ObjectTransformerDistributor distributor = root.AddComponent<ObjectTransformerDistributor>();
        ObjectTransformer[] doors = new ObjectTransformer[3];
        for (int i = 0; i < 3; i++)
        {
            GameObject door = new GameObject("Door");
            door.transform.parent = root.transform;
            doors[i] = new GameObject("Hinge").AddComponent<ObjectTransformer>();
            doors[i].transform.parent = door.transform;
            doors[i].EndPosition = new Vector3(0, 2, 0);
            doors[i].EndRotation = new Vector3(0, 90, 0);
            // The third list entry is a separate Wall with no transformer, so the third hinge
            // moves only under the nested calls. Those calls reach transformers below the
            // distributor's own object.
            distributor.connectedTransformers.Add(i < 2 ? door : new GameObject("Wall"));
        }
        doors[1].gameObject.SetActive(false);
        distributor.Play();
        // Two half-second frames bring the first hinge to its end pose; the third, not reached by
        // Play, stays at zero.
        PlayerLoop.Frames(2, 0.5f);
        Assert.Equal(new Vector3(0, 2, 0), doors[0].transform.localPosition);
        Assert.True(doors[0].transform.localRotation == Quaternion.Euler(0, 90, 0));
        Assert.Equal(Vector3.zero, doors[2].transform.localPosition);
        distributor.PlayReversed();
        // Half a second of reversed play takes y from 2 to 1, halfway back to the start.
        PlayerLoop.Frame(0.5f);
        Assert.Equal(new Vector3(0, 1, 0), doors[0].transform.localPosition);
        distributor.PlayAllNested();
        PlayerLoop.Frames(2, 0.5f);
        Assert.Equal(new Vector3(0, 2, 0), doors[2].transform.localPosition);
        distributor.PlayReversedAllNested();
        PlayerLoop.Frames(2, 0.5f);
        // The sum checks that both the first and the third hinge are back at the origin.
        Assert.Equal(Vector3.zero, doors[0].transform.localPosition + doors[2].transform.localPosition);
    }

    [Fact]
    public void FollowerMovesAtItsSpeedSnapsAndGoesWithItsTarget()
    {
        Game.Reset();
        GameObject target = new GameObject("Target");
        target.transform.position = new Vector3(3, 0, 0);
        ObjectFollower follower = new GameObject("Follower").AddComponent<ObjectFollower>();
        // The follower starts as a child of its target; after the first frame it has no parent.
        follower.transform.parent = target.transform;
        follower.Target = target.transform;
        follower.Speed = 2;
        // At speed 2 for 1 s it covers 2 of the 3 units to the target and reaches x = 2.
        PlayerLoop.Frame(1);
        Assert.Null(follower.transform.parent);
        Assert.Equal(new Vector3(2, 0, 0), follower.transform.position);
        // The next second allows 2 more units, but only 1 remains, so it stops at x = 3 without
        // passing the target.
        PlayerLoop.Frame(1);
        Assert.Equal(new Vector3(3, 0, 0), follower.transform.position);
        target.transform.position = new Vector3(3, 0.005f, 0);
        PlayerLoop.Frame(1);
        Assert.Equal(target.transform.position, follower.transform.position);
        // Once the target is destroyed, the follower is gone within two frames; Unity's overloaded
        // == makes a destroyed component equal null.
        Object.Destroy(target);
        PlayerLoop.Frames(2);
        Assert.True(follower == null);
    }

    [Fact]
    public void EnemySoundFollowsTheAngleFromThePlayersView()
    {
        Game.Reset();
        GameObject player = new GameObject("Player") { tag = "Player" };
        GameObject enemy = new GameObject("Enemy");
        AudioSource audio = enemy.AddComponent<AudioSource>();
        AudioLowPassFilter filter = enemy.AddComponent<AudioLowPassFilter>();
        enemy.AddComponent<EnemySFXModulation>();
        float[] angles = { 10, 30, 180 };
        float[][] heard = { new[] { 0.02f, 800 }, new[] { 0.04f, 900 }, new[] { 0.06f, 2400 } };
        for (int i = 0; i < 3; i++)
        {
            // Rotating (0, 0, 5) by the yaw keeps the enemy 5 units from the player, who looks
            // along +z, and changes only the angle.
            enemy.transform.position = Quaternion.Euler(0, angles[i], 0) * new Vector3(0, 0, 5);
            PlayerLoop.Frame();
            // Expected volume and cutoff rise with the angle: 0.02 and 800 Hz at 10 degrees, and
            // 0.06 and 2400 Hz directly behind at 180 degrees.
            Assert.Equal(heard[i][0], audio.volume, 3);
            Assert.Equal(heard[i][1], filter.cutoffFrequency, 0);
        }
    }

    [Fact]
    public void SmallBehavioursDoTheirOneJob()
    {
        Game.Reset();
        GameObject chain = new GameObject("Chain");
        chain.AddComponent<ChainForceMeter>();
        chain.AddComponent<SpringJoint>().connectedBody = new GameObject("Anchor").AddComponent<Rigidbody>();
        // The anchor stays at the origin, so the joint spans sqrt(4² + 3²) = 5, the Distance
        // asserted below.
        chain.transform.position = new Vector3(0, 4, 3);
        GameObject train = new GameObject("Train");
        OnTrainAnimationEnd end = train.AddComponent<OnTrainAnimationEnd>();
        end.TrainFakeCollider = new GameObject("Fake");
        // After 0.8 s both the train component and its fake collider still exist; the next 0.1 s
        // frame is expected to destroy both.
        PlayerLoop.Frames(8, 0.1f);
        Assert.Equal(5, ChainForceMeter.Distance, 4);
        Assert.True(end.TrainFakeCollider != null && end != null);
        PlayerLoop.Frame(0.1f);
        Assert.True(end.TrainFakeCollider == null && end == null);

        // Even with a null animator and a default state, the call completes and logs its message.
        new OnAnimationEnd().OnStateExit(null, new AnimatorStateInfo(), 0);
        Assert.Contains("car animation end", Game.Log.ToString());
        SHConsoleCommand command = (SHConsoleCommand)typeof(EffectTests).GetMethod("Marked").GetCustomAttributes(typeof(SHConsoleCommand), false).Single();
        Assert.Equal(new object[] { "god", "Player", true }, new object[] { command.Alias, command.Object, command.Autokill });
    }
}
