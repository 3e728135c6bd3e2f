/*
 * Plays sound effects through a growing pool of AudioSources and plays music through one dedicated
 * source with fades. DoAwake builds a cache keyed by clip id from both Inspector lists and hooks
 * UpdateMusic to music volume changes. PlayMusic loops one chosen track and PlayGameMusic cycles
 * random tracks from gameMusicIds; each one stops the other's coroutine. Volumes combine each
 * clip's own Volume with the player's 0 to 100 setting.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace TimeManagerEngine
{
	public class AudioManager : wqGlobalSingletonBehaviour<AudioManager>
	{
        /// <summary>
        /// Random.Range with int bounds excludes the maximum, so PlayingGameMusic adds 1 to MAX;
        /// with both constants at 1, each round plays exactly one clip.
        /// </summary>
        private const int MIN_MUSIC_CLIPS_IN_ROW            = 1;
        private const int MAX_MUSIC_CLIPS_IN_ROW            = 1;

        private const int SILENCE_TIME_SECONDS              = 0;
        private const float FADE_TIME_SECONDS               = 1.0f;

        [SerializeField]
        private List<AudioClipEntity> soundAudioClipEntities;
        [SerializeField]
        private List<AudioClipEntity> musicAudioClipEntities;

        [SerializeField]
        private List<AudioClipId> gameMusicIds;

        private AudioSource musicSource;
        private List<AudioSource> freeSoundSources              = new List<AudioSource>();

        private Dictionary<AudioClipId, AudioClipEntity> cachedAudioClipEntities;

        private AudioClipEntity currentPlayingMusicClip;

        private bool gameMusicPlayingNow                        = false;
        private Coroutine musicCoroutine;
        private Coroutine musicFadeCoroutine;

        /// <summary>
        /// Example: clip Volume 0.8 and MusicVolume 50 give 0.4. During a fade, the next fade frame
        /// recomputes the volume and overrides this value.
        /// </summary>
        public void UpdateMusic()
        {
            if (currentPlayingMusicClip != null)
                musicSource.volume                          = (Player.Instance.MusicVolume / 100.0f) * currentPlayingMusicClip.Volume;
        }

        /// <summary>
        /// Ids must be unique across both lists, because Dictionary.Add throws on a repeated key.
        /// </summary>
        public override void DoAwake()
        {
            base.DoAwake ();

            Player.I.event_music_volume_changed += UpdateMusic;

            gameObject.AddComponent<AudioListener>();
            musicSource                                     = CreateNewAudioSource();

            cachedAudioClipEntities                         = new Dictionary<AudioClipId, AudioClipEntity>();

            if (soundAudioClipEntities != null)
            {
                foreach (AudioClipEntity soundEntity in soundAudioClipEntities)
                    cachedAudioClipEntities.Add(soundEntity.Id, soundEntity);
            }
            if (musicAudioClipEntities != null)
            {
                foreach (AudioClipEntity musicEntity in musicAudioClipEntities)
                    cachedAudioClipEntities.Add(musicEntity.Id, musicEntity);
            }
        }

        private AudioSource CreateNewAudioSource()
        {
            AudioSource newSource                           = gameObject.AddComponent<AudioSource>();
            newSource.loop                                  = false;
            return newSource;
        }

        // SOUND

        public void PlaySound(AudioClipId soundId, float delay = 0)
        {
            // A nonzero delay reschedules the sound through a coroutine that calls back with 0, so
            // the lookup and pooling below happen when the sound actually starts.
            if (!delay.Equals(0))
            {
                StartCoroutine(PlaySoundDelayed(soundId, delay));
                return;
            }

            // An unknown id returns before a source leaves the pool.
            if (!cachedAudioClipEntities.ContainsKey(soundId))
                return;

            // The pool grows only when it is empty. A source returns to it after its clip's
            // length, so overlapping sounds each get their own source.
            if (freeSoundSources.Count == 0)
                freeSoundSources.Add(CreateNewAudioSource());

            var firstFreeSource                             = freeSoundSources[0];
            freeSoundSources.Remove(firstFreeSource);

            firstFreeSource.clip                            = cachedAudioClipEntities[soundId].TargetAudioClip;
            firstFreeSource.volume                          = (cachedAudioClipEntities[soundId].Volume * (Player.Instance.SoundVolume / 100.0f));
            firstFreeSource.Play();

            StartCoroutine(MakeSoundAudioSourceFree(firstFreeSource, cachedAudioClipEntities[soundId].TargetAudioClip.length));
        }

        private IEnumerator MakeSoundAudioSourceFree(AudioSource source, float delay)
        {
            yield return new WaitForSeconds(delay);
            source.Stop();
            freeSoundSources.Add(source);
        }

        private IEnumerator PlaySoundDelayed(AudioClipId soundId, float delay)
        {
            yield return new WaitForSeconds(delay);
            PlaySound(soundId, 0f);
        }

        // MUSIC

        public void PlayMusic(AudioClipId musicId)
        {
            // Stops earlier music and fade coroutines so two loops never drive musicSource at
            // once.
            if (musicCoroutine != null)
                StopCoroutine(musicCoroutine);
            if (musicFadeCoroutine != null)
                StopCoroutine(musicFadeCoroutine);
            musicCoroutine = StartCoroutine(PlayingMusic(musicId));
        }

        private IEnumerator PlayingMusic(AudioClipId musicId)
        {
            if (gameMusicPlayingNow)
            {
                // The string form stops coroutines that were started by name, which matches how
                // PlayGameMusic starts PlayingGameMusic.
                this.StopCoroutine("PlayingGameMusic");
                gameMusicPlayingNow                         = false;
            }

            // The old track fades out before the new one begins.
            if (currentPlayingMusicClip != null)
                yield return musicFadeCoroutine = StartCoroutine(MusicFadeOut());

            while (true)
            {
                if (cachedAudioClipEntities.ContainsKey(musicId))
                {
                    currentPlayingMusicClip                 = cachedAudioClipEntities[musicId];
                    musicSource.clip                        = currentPlayingMusicClip.TargetAudioClip;
                    musicSource.volume                      = 0;
                    musicSource.Play();
                }

                yield return musicFadeCoroutine = StartCoroutine(MusicFadeIn());

                // Waits until 2 s before the clip ends, fades out, and then the loop starts the
                // same track again from volume 0.
                yield return new WaitForSeconds(currentPlayingMusicClip.TargetAudioClip.length - 2.0f);

                yield return musicFadeCoroutine = StartCoroutine(MusicFadeOut());
            }
        }

        public void PlayGameMusic()
        {
            this.StartCoroutine("PlayingGameMusic");
        }

        /// <summary>
        /// Runs the same fade-in, play and fade-out cycle as PlayingMusic, but in rounds of
        /// randomly chosen game tracks.
        /// </summary>
        private IEnumerator PlayingGameMusic()
        {
            // Already playing now
            if (gameMusicPlayingNow)
                yield break;

            gameMusicPlayingNow                             = true;

            // Stop "clear" music if is playing now
            if (musicCoroutine != null)
            {
                StopCoroutine(musicCoroutine);
                if (musicFadeCoroutine != null)
                    StopCoroutine(musicFadeCoroutine);
                // Fades the current track out instead of cutting it off, then clears
                // musicCoroutine so a later PlayMusic finds nothing to stop.
                yield return musicFadeCoroutine = StartCoroutine(MusicFadeOut());
                musicCoroutine                              = null;
            }

            while (true)
            {
                List<AudioClipId> goingPlayMusicClips       = new List<AudioClipId>();
                if (gameMusicIds == null)
                    yield break;

                foreach (var musId in gameMusicIds)
                    goingPlayMusicClips.Add(musId);

                int targetClipsCount                        = Random.Range(MIN_MUSIC_CLIPS_IN_ROW, MAX_MUSIC_CLIPS_IN_ROW + 1);
                // Random removal leaves targetClipsCount ids, so each round picks different clips;
                // with an empty id list each round plays nothing and only waits out the silence.
                while (goingPlayMusicClips.Count > targetClipsCount)
                    goingPlayMusicClips.RemoveAt(Random.Range(0, goingPlayMusicClips.Count));

                foreach (var musicClip in goingPlayMusicClips)
                {
                    currentPlayingMusicClip                 = cachedAudioClipEntities[musicClip];
                    musicSource.clip                        = currentPlayingMusicClip.TargetAudioClip;
                    musicSource.volume                      = 0;
                    musicSource.Play();

                    yield return musicFadeCoroutine = StartCoroutine(MusicFadeIn());

                    yield return new WaitForSeconds(currentPlayingMusicClip.TargetAudioClip.length - 2.0f);

                    yield return musicFadeCoroutine = StartCoroutine(MusicFadeOut());
                }

                // Silence ...
                yield return new WaitForSeconds(SILENCE_TIME_SECONDS);
            }
        }

        // UTILS

        private IEnumerator MusicFadeOut()
        {
            // Fades from the clip's full target volume, not the current one, down to 0 over
            // FADE_TIME_SECONDS. The target is recomputed each frame, so a volume change mid-fade
            // applies; for example, a target of 0.6 at 0.5 s gives 0.3. The final assignment ends
            // at exactly 0.
            float elapsedTime                               = 0.0f;
            while (elapsedTime <= FADE_TIME_SECONDS)
            {
                var cachedVolume                            = currentPlayingMusicClip.Volume * (Player.Instance.MusicVolume / 100.0f);
                float delta                                 = (elapsedTime / FADE_TIME_SECONDS) * cachedVolume;
                musicSource.volume                          = Mathf.MoveTowards(cachedVolume, 0, delta);

                elapsedTime                                 += Time.deltaTime;
                yield return null;
            }
            musicSource.volume                              = 0;
        }

        /// <summary>
        /// Raises the volume from its starting value to the clip's target over FADE_TIME_SECONDS.
        /// </summary>
        private IEnumerator MusicFadeIn()
        {
            float elapsedTime                               = 0.0f;
            float cachedVolume                              = musicSource.volume;
            while (elapsedTime <= FADE_TIME_SECONDS)
            {
                float targetVolume                          = currentPlayingMusicClip.Volume * (Player.Instance.MusicVolume / 100.0f);
                // The step grows linearly with elapsed time across the gap from the start volume.
                // Example: going from 0 to a target of 0.8, the volume is 0.2 at 0.25 s; the last
                // line snaps it to the target.
                float delta                                 = (elapsedTime / FADE_TIME_SECONDS) * Mathf.Abs(cachedVolume - targetVolume);
                musicSource.volume                          = Mathf.MoveTowards(cachedVolume, targetVolume, delta);

                elapsedTime                                 += Time.deltaTime;
                yield return null;
            }
            musicSource.volume                              = currentPlayingMusicClip.Volume * (Player.Instance.MusicVolume / 100.0f);
        }
	}
}
