using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The scene sounds' table as the editor builds it, and an episode's actor clips and dialog box, run on their own
// objects in the engine stand-in.
[Collection("StandInPlayer")]
public class SceneAudioAndMovieActionsTests
{
    const string Sounds = "<Config><Weathers><Item sourceID=\"10002\" mapID=\"1\" sound=\"rain\" /></Weathers>"
        + "<Effects><Item sourceID=\"7\" mapID=\"2\" position=\"1.5,0,-2\" sound=\"fire\" /></Effects></Config>";

    // The editor's read of the table (not playing), as DataTableManager builds it.
    static ConfigAudioSourcePlay BuiltSounds()
    {
        ConfigAudioSourcePlay table = ScriptableObject.CreateInstance<ConfigAudioSourcePlay>();
        table.NodeList = new[] { new ConfigPublicItem(XElement.Parse(Sounds)) };
        bool was = Application.isPlaying;
        Application.isPlaying = false;
        try { table.InitConfigData(); }
        finally { Application.isPlaying = was; }
        return table;
    }

    // Runs the call on a machine whose numbers are written with a decimal comma.
    static void WithDecimalComma(Action call)
    {
        CultureInfo was = CultureInfo.CurrentCulture;
        CultureInfo comma = (CultureInfo)CultureInfo.InvariantCulture.Clone();
        comma.NumberFormat.NumberDecimalSeparator = ",";
        comma.NumberFormat.NumberGroupSeparator = ".";
        CultureInfo.CurrentCulture = comma;
        try { call(); }
        finally { CultureInfo.CurrentCulture = was; }
    }

    // An episode actor whose model plays idle on an Animator that also holds attack and walk, with the clips listed.
    static Animator ActorPlaying(params string[] clips)
    {
        StandInPlayer.Reset();
        GameObject actor = new GameObject("Actor");
        actor.SetActive(false);
        Animator animator = new GameObject("Actor", typeof(Animator)).GetComponent<Animator>();
        animator.transform.SetParent(actor.transform);
        animator.runtimeAnimatorController = new RuntimeAnimatorController { animationClips = new[] {
            new AnimationClip { name = "idle", length = 1 }, new AnimationClip { name = "attack", length = 1 }, new AnimationClip { name = "walk", length = 1 } } };
        animator.Play("idle");
        NKMvAction action = actor.AddComponent<NKMvAction>();
        action.m_fHoldTime = 10;
        action.m_Animations = new List<string>(clips);
        actor.SetActive(true);
        return animator;
    }

    // A weather entry keeps its source id and sound, so the rain finds its sound by id.
    [Fact]
    public void WeatherSoundIsFoundByItsSourceId()
    {
        Assert.Equal("rain", BuiltSounds().GetWeatherData(10002).sound);
    }

    // An effect sound is listed for its map with its place, read with a decimal point on any machine.
    [Fact]
    public void EffectSoundIsListedForItsMap()
    {
        WithDecimalComma(() =>
        {
            ConfigAudioSourcePlay.EffectAudioData fire = Assert.Single(BuiltSounds().GetEffectAudioDatas(2));
            Assert.Equal("fire", fire.sound);
            Assert.Equal(new Vector3(1.5f, 0, -2), fire.position);
        });
    }

    // The first listed clip fades in on an Animator that is playing another clip.
    [Fact]
    public void ActorFadesToAListedClipThatIsNotPlaying()
    {
        Animator animator = ActorPlaying("attack;1");
        StandInPlayer.Frames(2);
        Assert.True(animator.GetCurrentAnimatorStateInfo(0).IsName("attack"));
        StandInPlayer.Reset();
    }

    // A clip's seconds are written with a decimal point: on a decimal-comma machine the next clip still follows on time.
    [Fact]
    public void ActorClipSecondsReadWithADecimalPoint()
    {
        Animator animator = null;
        WithDecimalComma(() => animator = ActorPlaying("attack;1.5", "walk;1"));
        StandInPlayer.Frames(60);
        Assert.True(animator.GetCurrentAnimatorStateInfo(0).IsName("walk"));
        StandInPlayer.Reset();
    }

    // After a scene change has destroyed the shared movie box, the next episode's dialog opens a new one.
    [Fact]
    public void MovieDialogAfterASceneChangeShowsOnANewBox()
    {
        StandInPlayer.Reset();
        new GameObject("Episode1").AddComponent<NKMovieInfo>();
        SceneManager.LoadScene("Next");
        StandInPlayer.Frame();
        GameObject second = new GameObject("Episode2");
        second.SetActive(false);
        second.AddComponent<NKMovieInfo>().m_speakName = "Guide";
        second.SetActive(true);
        Assert.True(NKMovieUI.Instance.m_uiObj != null);
        Assert.Equal("Guide", NKMovieUI.Instance.m_uiObj.transform.Find("UIMovieCamera/Bottom/Text_Name").GetComponent<Text>().text);
        StandInPlayer.Reset();
    }
}
