/*
 * Central audio component with one looping AudioSource for background music, one for weather
 * ambience, and short-lived sources for one-shot effects taken from clip fields assigned in the
 * inspector. Start publishes the instance through GameManager.MusicMono, so other code should use
 * it only after that has run. SetVolume takes slider values from 0 to 100 and holds them as 0 to 1
 * factors, which the one-shot players pass on. PlayTheme changes themes instantly. The fade chain
 * works in steps: FadeOutTheme tweens the volume to 0 with iTween, its completion callback swaps
 * in the queued clip, and FadeToTheme tweens the volume back up to VolumeMusic.
 */
using UnityEngine;
using System;

namespace Selnotor.Harvest.Management
{
    public class MusicMono : MonoBehaviour
    {
        public AudioSource MusicSource;
        public AudioSource WeatherSoundSource;

        //Default volume
        [HideInInspector]
        public float VolumeSound = 1000;
        [HideInInspector]
        public float VolumeMusic = 1000;
        /// <summary>
        /// Holds the Time.time before which PlaySoundExample does nothing. Each accepted call
        /// pushes it 0.5 s ahead.
        /// </summary>
        [HideInInspector]
        float soundExampleBlock = 0;

        /// <summary>
        /// Clip queued by PlayThemeAfterFading and put into MusicSource once the fade-out finishes.
        /// </summary>
        AudioClip SoundAfterFading;
        /// <summary>
        /// True while either fade tween runs. FadingOutDoneTheme clears it and FadeToTheme sets it
        /// again in the same call, so it stays true from the start of the fade-out to the end of
        /// the fade-in.
        /// </summary>
        [HideInInspector]
        public bool MusicFadingInProgress;

        [Header("Music")]
        public AudioClip MainTheme;
        public AudioClip BattleTheme;
        public AudioClip ForestTheme;

        [Header("Weather")]
        public AudioClip Rain;
        public AudioClip RainInside;
        public AudioClip RainThunder;
        public AudioClip NewDay;


        [Header("Characters")]
        public AudioClip[] WolfAttack;
        public AudioClip[] WolfWasHit;
        public AudioClip[] WolfDeath;
        public AudioClip[] BearAttack;
        public AudioClip BearDeath;
        public AudioClip[] SwordAttack;
        public AudioClip[] SwordDraw;
        public AudioClip[] HumanWasHitMale;
        public AudioClip[] HumanWasHitFemale;
        public AudioClip StomachRumbling;
        public AudioClip[] FootSteps;
        public AudioClip CatMeow;
        public AudioClip CheerMale;
        public AudioClip CheerFemale;

        [Header("Actions")]
        public AudioClip Saen;
        public AudioClip Eating;
        public AudioClip SnoringMale;
        public AudioClip SnoringFemale;
        public AudioClip YawnMale;
        public AudioClip YawnFemale;
        public AudioClip FishingReel;
        public AudioClip FishingThrow;
        public AudioClip FishingFishHooked;
        public AudioClip GeneratorFail;
        public AudioClip GeneratorSuccess;
        public AudioClip EimerWasserHolen;
        public AudioClip Harvest;
        public AudioClip WaterPlant;
        public AudioClip ChoppingTrees;
        public AudioClip LagerDeponiert;
        public AudioClip QuestErfuellt;
        public AudioClip ChopApple;
        public AudioClip ChopLog;
        public AudioClip Chopping;

        [Header("NPCs")]
        public AudioClip ShopSold;
        public AudioClip ChildrenLaughing;
        public AudioClip[] TalkingMale;
        public AudioClip[] TalkingFemale;

        public AudioClip[] MadFemale;
        public AudioClip[] MadMale;

        [Header("Other")]
        public AudioClip Click;
        public AudioClip MinigameSuccess;
        public AudioClip[] MinigameFailure;

        /// <summary>
        /// Registers this instance and makes the music source loop. Start runs after every Awake,
        /// so code in Awake must not rely on GameManager.MusicMono pointing here.
        /// </summary>
        void Start() {
            GameManager.MusicMono = this;
            MusicSource.loop = true;
        }

        public void SetupGame(){
            PlayTheme(GameManager.MusicMono.MainTheme, true);
            MusicSource.Play();
        }

        /// <summary>
        /// Pushes the stored 0-1 volumes back onto the option sliders on a 0-100 scale, the inverse
        /// of the division in SetVolume.
        /// </summary>
        public void SetCorrectSlider(){
            GameManager.GuiReference.Options.VolumeSlider.value = VolumeSound * 100f;
            GameManager.GuiReference.Options.MusicVolumeSlider.value = VolumeMusic * 100f;
        }

        public void SetVolume(string item, float value) {

            // Slider values of 0-100 become 0-1 factors, and a result equal to 0.01f, which a
            // slider value of 1 gives, becomes silence. Example: 50 gives 0.5 and 1 gives 0.
            value /= 100f;
            if(value == 0.01f)
                value = 0f;
            
            switch (item) {
                case "Sound":
                    // An unchanged value returns early, so repeated slider events neither touch
                    // the sources nor trigger the preview.
                    if (VolumeSound == value)
                        return;

                    VolumeSound = value;
                     
                    // Weather ambience plays at a fifth of the effect volume (0.5 gives 0.1),
                    // while thunder takes the full effect volume.
                    if(VolumeSound != 0){
                        GameManager.GuiReference.Liquidum.ThundersSoundVolume = VolumeSound;
                        WeatherSoundSource.volume = VolumeSound * 0.2f;
                    }
                    else{
                        GameManager.GuiReference.Liquidum.ThundersSoundVolume = 0;
                        WeatherSoundSource.volume = 0;
                    }


                    // The preview runs only while the options panel is active in the hierarchy.
                    if(GameManager.GuiReference.Options.Main.activeInHierarchy)
                        PlaySoundExample();
                    
                    break;

                case "Music":
                    if (VolumeMusic == value)
                        return;

                    VolumeMusic = value;

                    // Music volume goes straight onto the looping source, while one-shot effects
                    // read VolumeSound each time one is started.
                    MusicSource.volume = VolumeMusic;
                    break;
            }


        }

        public void PlaySoundExample() {
            // Calls made less than half a second after the last accepted one return at once.
            // Time.time is in seconds.
            if (soundExampleBlock > Time.time)
                return;

            soundExampleBlock = Time.time + 0.5f;
        }

        #region PLAY THEMES

        /// <summary>
        /// A null clip returns before anything changes. Otherwise the clip is queued and the
        /// fade-out starts. The clip is swapped in only when the fade-out callback fires, but the
        /// loop flag applies to MusicSource immediately, and so to the old clip too.
        /// </summary>
        public void PlayThemeAfterFading(AudioClip song, bool loop) {
            if (song == null)
                return;

            SoundAfterFading = song;
            FadeOutTheme();
            MusicSource.loop = loop;
        }

        //Play background theme
        public void PlayTheme(AudioClip song, bool loop) {
            if (song == null)
                return;

            // Switches at once with no fade. A null clip leaves the current music playing.
            MusicSource.clip = song;
            MusicSource.Play();
            MusicSource.loop = loop;
        }


        public void PlayWeatherTheme(AudioClip song)
        {
            if(song == null)
                return;
                
            // Replaces any current weather clip. Looping is not set here, so it depends on
            // WeatherSoundSource's own settings.
            WeatherSoundSource.clip = song;
            WeatherSoundSource.Play();
        }

        public void PauseWeatherTheme()
        {
            WeatherSoundSource.Pause();
        }

        #endregion

        #region PLAY SOUNDS

        /// <summary>
        /// With parentOnCamera, the clip goes through the local PlayClipAtPoint, whose returned
        /// source is parented to the main camera so the sound moves with it. Otherwise Unity's
        /// AudioSource.PlayClipAtPoint plays it fixed at the camera's current position.
        /// </summary>
        public void PlaySound(AudioClip clip, bool parentOnCamera = false) {
            if (parentOnCamera){
                AudioSource au = PlayClipAtPoint(clip, Camera.main.transform.position, VolumeSound);
                au.transform.parent = GameManager.GuiReference.MainCamera.transform;
            }else        
                AudioSource.PlayClipAtPoint(clip, Camera.main.transform.position, VolumeSound);
        }

        /// <summary>
        /// Plays like PlaySound and returns the clip length in seconds so callers can wait for it.
        /// </summary>
        public float PlaySoundGetLength(AudioClip clip, bool parentOnCamera) {
            if (parentOnCamera){
                AudioSource au = PlayClipAtPoint(clip, Camera.main.transform.position, VolumeSound);
                au.transform.parent = GameManager.GuiReference.MainCamera.transform;
            }else    
                AudioSource.PlayClipAtPoint(clip, Camera.main.transform.position, VolumeSound);

            return clip.length;
        }

        /// <summary>
        /// Same as PlaySoundGetLength, but uses the given volume instead of VolumeSound.
        /// </summary>
        public float PlaySoundGetLengthSetVolume(AudioClip clip, bool parentOnCamera, float volume) {
            if (parentOnCamera){
                AudioSource au = PlayClipAtPoint(clip, Camera.main.transform.position, volume);
                au.transform.parent = GameManager.GuiReference.MainCamera.transform;
            }else
                AudioSource.PlayClipAtPoint(clip, Camera.main.transform.position, volume);

            return clip.length;
        }

        public float PlayRandomSound(AudioClip[] clip, bool parentOnCamera = false) {
            // An empty array plays nothing and returns 5 as the wait time.
            if (clip.Length == 0)
                return 5;

            // The int overload of Random.Range excludes the upper bound, so r is always a valid
            // index: for 3 clips it is 0, 1 or 2.
            int r = UnityEngine.Random.Range(0, clip.Length);
            if (parentOnCamera){
                AudioSource au = PlayClipAtPoint(clip[r], Camera.main.transform.position, VolumeSound);
                au.transform.parent = GameManager.GuiReference.MainCamera.transform;

            }else
                AudioSource.PlayClipAtPoint(clip[r], Camera.main.transform.position, VolumeSound);



            // Returns the length of the clip actually chosen, so callers wait exactly as long as
            // it plays.
            return clip[r].length;
        }

        

        /// <summary>
        /// Builds a temporary GameObject with its own AudioSource, destroys it after the clip
        /// length, and returns the source so the caller can reparent it. The volume is applied as
        /// given.
        /// </summary>
        AudioSource PlayClipAtPoint(AudioClip clip, Vector3 pos, float volume) {
            GameObject go = new GameObject();
            go.transform.position = pos;

            AudioSource aSource = go.AddComponent<AudioSource>();
            aSource.clip = clip;
            aSource.volume = volume;
            aSource.Play();
            Destroy(go, clip.length);
            return aSource;
        }

        public void FadeOutTheme() {

            MusicFadingInProgress = true;
            // iTween fades the source to 0 over 1 s and then sends FadingOutDoneTheme by name to
            // MusicSource's GameObject. The chain therefore continues only if this component sits
            // on that object.
            iTween.AudioTo(MusicSource.gameObject, iTween.Hash("volume", 0f, "time", 1f, "oncomplete", "FadingOutDoneTheme"));
        }

        void FadingOutDoneTheme() {

            MusicFadingInProgress = false;

            // Swaps in the queued clip before FadeToTheme restarts playback from silence.
            MusicSource.clip = SoundAfterFading;

            FadeToTheme();
        }

        public void FadeToTheme() {
            MusicSource.Play();

            MusicFadingInProgress = true;
            // Raises the volume from 0 to VolumeMusic over 3 s. VolumeMusic is read when the tween
            // starts.
            iTween.AudioTo(MusicSource.gameObject, iTween.Hash("volume", VolumeMusic, "time", 3f, "oncomplete", "FadingOutSetProgressFalse"));


        }

        /// <summary>
        /// Completion callback of the fade-in, delivered the same way as FadingOutDoneTheme.
        /// </summary>
        void FadingOutSetProgressFalse() {
            MusicFadingInProgress = false;
        }

        #endregion


    }


}
