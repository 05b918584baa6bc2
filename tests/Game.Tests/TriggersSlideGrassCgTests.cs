using System.Collections.Generic;
using TeldeRia.Client.GameObjects;
using TeldeRia.Client.Kernel;
using TeldeRia.Client.Scene;
using TeldeRia.Common.Manager;
using UnityEngine;
using UnityEngine.Video;
using Xunit;

// A model's animation effect with a single-target hit, the fresh player scene's slide event, a grass blade's push and
// the intro video played again after a stop, run on their own objects in the engine stand-in.
[Collection("StandInPlayer")]
public class TriggersSlideGrassCgTests
{
    const int EffectId = 9076001;

    // The local player's animation effect with a single-target hit runs to its end: it has no skill instance, so it
    // has no target and hits nothing.
    [Fact]
    public void AnAnimationEffectsSingleTargetHitWithoutASkillEnds()
    {
        StandInPlayer.Reset();
        StandInPlayer.Setup(null, null);
        DataTableManager.Get<Config_AnimationEffectDataItem>()._Dict[EffectId] = new AnimationEffectDataItem { ID = EffectId, LastTime = 100, AnimationQueueId = -1, HitId = new[] { EffectId }, ShadowsId = -1, DissolutionId = -1, SpeedActor = 1 };
        DataTableManager.Get<Config_AE_HitDataItem>()._Dict[EffectId] = new AE_HitDataItem { ID = EffectId, StartTime = 0, RangeType = 4, HitRangeType = HitRangeType.DanTi, TakeEffectToPlayer = 1 };
        List<string> exceptions = new List<string>();
        Application.LogCallback log = (condition, stack, type) => { if (type == LogType.Exception) exceptions.Add(condition); };
        Application.logMessageReceived += log;
        try
        {
            RoleInfo player = WorldSystem.Instance.CreatePlayerSelf(1, 0, 1);
            GameObject actor = new GameObject("actor1", typeof(Animator));
            GameSystem.Instance.RememberGameObject(player.Id, actor, player.ObjInfo);
            actor.AddComponent<AnimationEffectControl>().OnStart(EffectId);
            StandInPlayer.Frames(10);
            Assert.Empty(exceptions);
        }
        finally
        {
            Application.logMessageReceived -= log;
            DataTableManager.Get<Config_AnimationEffectDataItem>()._Dict.Remove(EffectId);
            DataTableManager.Get<Config_AE_HitDataItem>()._Dict.Remove(EffectId);
            StandInPlayer.Reset();
        }
    }

    // A chained slide event called while the local player is not there waits, with no exception on the frames after.
    [Fact]
    public void ASlideCalledWithoutAPlayerWaits()
    {
        RoleInfo player = WorldSystem.Instance.PlayerSelf;
        WorldSystem.Instance.PlayerSelf = null;
        try
        {
            ClientEvent slide = new ClientTriggerFactroy().CreatEvent(new ClientTriggerEventNode { ID = 5, EventTypeInt = (int)ClientTriggerType.MOVEPOSTOSLIDE, targetValue = "1" });
            slide.CallWait();
            slide.Update();
            slide.Update();
        }
        finally
        {
            WorldSystem.Instance.PlayerSelf = player;
        }
    }

    // The intro video stopped and played again plays with its sound: the new clone's audio source is on.
    [Fact]
    public void TheIntroVideoPlayedAgainAfterAStopHasItsSound()
    {
        StandInPlayer.Reset();
        long keepAlive = RoleSelectorView.lastReceiveKeepAliveTick;
        PlayCGManager manager = new GameObject("TeldeRiaRoot").AddComponent<PlayCGManager>();
        new GameObject("PlayCG", typeof(VideoPlayer), typeof(AudioSource));
        manager.PlayCG(false);
        StandInPlayer.Frames(3);
        manager.StopCG();
        manager.PlayCG(false);
        StandInPlayer.Frames(3);
        Assert.True(manager._PlayCG.GetComponent<VideoPlayer>().enabled);
        Assert.True(manager._PlayCG.GetComponent<AudioSource>().enabled);
        RoleSelectorView.lastReceiveKeepAliveTick = keepAlive;
        StandInPlayer.Reset();
    }

    // A walker entering a grass blade's trigger with the default settings pushes the blade's tip away from it.
    [Fact]
    public void AWalkerEnteringTheGrassBendsItAway()
    {
        StandInPlayer.Reset();
        GameObject blade = new GameObject("grass");
        blade.AddComponent<SphereCollider>().isTrigger = true;
        GrassMovement grass = blade.AddComponent<GrassMovement>();
        StandInPlayer.Frame();
        GameObject walker = new GameObject("walker");
        walker.transform.position = new Vector3(0.5f, 0.5f, 0f);
        grass.SendMessage("OnTriggerEnter", walker.AddComponent<SphereCollider>());
        StandInPlayer.Frames(5);
        Assert.True(blade.transform.up.x < -0.01f);
        StandInPlayer.Reset();
    }
}
