/*
 * Tests the audio manager through the player's volume settings and whole frames. The private pool
 * of free sound sources and the music source are read by reflection, which shows when a sound
 * takes a source from the pool and when it gives that source back.
 */
using System.Collections.Generic;
using TimeManagerEngine;
using UnityEngine;
using Xunit;

public class AudioTests : LevelTest
{
    List<AudioSource> pool => Inspector.Get<List<AudioSource>>(AudioManager.I, "freeSoundSources");

    [Fact]
    public void AButtonTapPlaysTheClickAtTheSoundVolume()
    {
        Player.I.SoundVolume = 50;
        level.button.Click();
        Assert.Empty(pool);
        Level.Run(0.5f);

        // Half a second later the click has ended and its source is back in the pool, at the
        // volume that SoundVolume 50 gives.
        var source = Assert.Single(pool);
        Assert.Equal("sound_btn_click", source.clip.name);
        Assert.Equal(0.4f, source.volume, 3);
    }

    [Fact]
    public void SoundsTakeSourcesFromThePoolAfterTheirDelayAndGiveThemBack()
    {
        AudioManager.I.PlaySound(AudioClipId.sound_btn_click);
        Level.Run(0.5f);
        AudioManager.I.PlaySound(AudioClipId.sound_humorist_start_walk);
        Assert.Single(pool);

        // With a delay of 1, the source is taken only once the delay is over, so the pool still
        // holds it at 0.75 s and is empty at 1.0 s.
        AudioManager.I.PlaySound(AudioClipId.sound_btn_click, 1);
        Level.Run(0.75f);
        Assert.Single(pool);
        Level.Run(0.25f);
        Assert.Empty(pool);
        Level.Run(0.5f);

        AudioManager.I.PlaySound(AudioClipId.sound_btn_click);
        // Two sounds at once need two sources, but the pool holds only one, so a second source is
        // made; both come back, leaving the pool with 2.
        AudioManager.I.PlaySound(AudioClipId.sound_btn_click);
        Assert.Empty(pool);
        Level.Run(0.5f);
        Assert.Equal(2, pool.Count);
    }

    [Fact]
    public void MusicFadesFollowsTheVolumeAndTakesTurnsWithGameMusic()
    {
        var music = Inspector.Get<AudioSource>(AudioManager.I, "musicSource");
        AudioManager.I.PlayMusic(AudioClipId.music_menu);
        Level.Run(0.5f);
        // The music fades in, reaching half its level after 0.5 s and its full level by 1.5 s.
        Assert.Equal(0.25f, music.volume, 3);
        Level.Run(1);
        Assert.Equal(0.5f, music.volume, 3);
        Player.I.MusicVolume = 60;
        Assert.Equal(0.3f, music.volume, 3);

        AudioManager.I.PlayGameMusic();
        Level.Run(2.5f);
        Assert.Equal("music_game", music.clip.name);
        Assert.Equal(0.6f, music.volume, 3);

        AudioManager.I.PlayMusic(AudioClipId.music_menu);
        Level.Run(25);
        Assert.Equal("music_menu", music.clip.name);
        Assert.Equal(0.3f, music.volume, 3);
    }
}
