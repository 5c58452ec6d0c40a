/*
 * Persistent sound service: a pool of AudioSources for effects plus one looping music source, all
 * children of the manager. The static Play overloads find a clip, either by name through SoundList
 * or at random from an array. They then take the next pooled source, or a new one if that source
 * is still active, set it up for 2D or 3D and start it. A non-looping source is switched off by a
 * delayed call shortly after its clip ends, which makes it free to reuse. Levels are kept in
 * PlayerPrefs and in static fields.
 */
using DG.Tweening;
using Data;
using UnityEngine;
namespace Dordevel
{
    public class SoundManager : MonoBehaviour
    {
        private static SoundManager instance;
        /// <summary>
        /// Effect sources; the pool starts with twenty inactive ones and grows in GetSource.
        /// </summary>
        public ListIteratorBehaivor<AudioSource> Sources;
        public AudioSource MusicSource;

        /// <summary>
        /// Cached levels loaded by GenerateManager; the getters return these without reading the
        /// prefs.
        /// </summary>
        private static float _soundVolume;
        private static float _musicVolume;
        private void Awake()
        {
            MusicSource = new GameObject("MusicSource").AddComponent<AudioSource>();
            MusicSource.transform.parent = transform;
            MusicSource.playOnAwake = false;
            MusicSource.loop = true;

            Sources = new ListIteratorBehaivor<AudioSource>();
            // Sources start inactive, so GetSource treats them as free until Play activates them.
            for (int i = 0; i < 20; i++)
            {
                AudioSource source = new GameObject("AudioSource"+i).AddComponent<AudioSource>();
                source.transform.parent = transform;
                source.playOnAwake = false;
                source.gameObject.SetActive(false);
                source.minDistance = 10;
                source.maxDistance = 1000;
                Sources.list.Add(source);
            }
            // Runs after the pool and the music source exist, because it applies the saved levels
            // to them.
            GenerateManager();
            DontDestroyOnLoad(gameObject);
        }
        public static void GenerateManager()
        {
            // Falls back to any SoundManager in the scene, and only then to a new object whose own
            // Awake builds a pool.
            if (instance == null) {
                instance = FindObjectOfType<SoundManager>();
                if (instance == null) {
                 GameObject go = new GameObject();
                go.name = "SoundManager";
                instance = go.AddComponent<SoundManager>();
                }    
            }
            // Saved levels default to 1; passing them through the setters saves them again and
            // applies them to the sources.
            _soundVolume = PlayerPrefs.GetFloat("soundLevel", 1);
            _musicVolume = PlayerPrefs.GetFloat("musicLevel", 1);
            SetMusicLevel(_musicVolume);
            SetSoundLevel(_soundVolume);
        }
        private static AudioSource GetSource()
        {
            if (instance == null)
            {
                GenerateManager();
            }
            if (instance != null)
            {
                AudioSource source = instance.Sources.next;
                // An active source is still playing or waiting for its delayed switch-off, so a
                // new source is added rather than cutting it off.
                if (source.isActiveAndEnabled)
                {
                    AudioSource newSource = new GameObject("AudioSource" + instance.Sources.count).AddComponent<AudioSource>();
                    newSource.transform.parent = instance.transform;
                    newSource.playOnAwake = false;
                    // New sources read the saved effect level, since SetSoundLevel only set the
                    // sources that existed at that time.
                    newSource.volume = PlayerPrefs.GetFloat("soundLevel", 1);
                    newSource.minDistance = 10;
                    newSource.maxDistance = 1000;
                    instance.Sources.list.Add(newSource);
                    source = newSource;
                }
                return source;
            }
            return null;
        }
        public static void StopMusic()
        {
            if (instance == null)
            {
                GenerateManager();
            }
            if (instance == null)
                return;
            instance.MusicSource.Stop();
        }

        public static void PlayMusic(string name)
        {
            if (instance == null)
            {
                GenerateManager();
            }
            if (instance == null)
                return;
            instance.MusicSource.clip = Data.SoundList.GetSound(name);
            instance.MusicSource.Play();
        }
        public static AudioSource Play(AudioClip sound, bool loop = false)
        {
            AudioSource source = GetSource();
            if (source == null)
                return null;
            source.spatialBlend = 0;
            source.loop = loop;
            source.clip = sound;
            // The source is switched off 0.1 s after the clip length, on unscaled time; looping
            // sources stay active.
            if (!loop)
                DOVirtual.DelayedCall(source.clip.length + 0.1f, () => source.gameObject.SetActive(false), true);
            source.gameObject.SetActive(true);
            source.Play();
            return source;
        }
        public static AudioSource Play(string name, bool loop = false)
        {
            var clip = Data.SoundList.GetSound(name);
            if (clip == null)
            {
                // An unknown name logs a warning and returns null without playing.
                Debug.LogWarning("Sound " + name + " doesn't exist");
                return null;
            }
            else
                return Play(clip, loop);
        }

        public static AudioSource Play(AudioClip sound, Vector3 position, bool loop = false)
        {
            AudioSource source = GetSource();
            if (source == null)
                return null;
            source.transform.position = position;
            // Full 3D blend, so distance falloff between minDistance 10 and maxDistance 1000
            // applies from position.
            source.spatialBlend = 1;
            source.loop = loop;
            source.clip = sound;
            if (!loop)
                DOVirtual.DelayedCall(source.clip.length + 0.1f, ()=>source.gameObject.SetActive(false), true);
            source.gameObject.SetActive(true);
            source.Play();
            return source;
        }

        public static AudioSource Play(string name, Vector3 position, bool loop = false)
        {
            var clip = Data.SoundList.GetSound(name);
            if (clip == null)
            {
                Debug.LogWarning("Sound " + name + " doesn't exist");
                return null;
            }
            else
                return Play(clip, position, loop);
        }

        public static void SetMusicLevel(float value)
        {
            // Does nothing, not even saving, while no manager or music source exists.
            if (instance != null && instance.MusicSource != null)
            {
                _musicVolume = value;
                PlayerPrefs.SetFloat("musicLevel", value);
                // For example, a level of 0.6 gives a music volume of 0.198.
                instance.MusicSource.volume = value * 0.33f;
            }
        }
        public static void SetSoundLevel(float value)
        {
            if (instance != null && instance.Sources != null)
            {
                _soundVolume = value;
                PlayerPrefs.SetFloat("soundLevel", value);
                for (int i = 0; i < instance.Sources.count; i++)
                {
                    instance.Sources.list[i].volume = value;
                }
            }
        }

        public static float GetMusicLevel()
        {
            return _musicVolume;
        }

        public static float GetSoundLevel()
        {
            return _soundVolume;
        }

        /// <summary>
        /// A null or empty array returns null; otherwise a name is picked uniformly, since the
        /// integer Random.Range excludes its upper bound.
        /// </summary>
        public static AudioSource Play(SoundName[] soundNames, Vector3 position, bool loop = false)
        {
            if (soundNames == null || soundNames.Length < 1)
                return null;
            else if (soundNames.Length == 1)
                return Play(soundNames[0].Name, position, loop);
            else
                return Play(soundNames[Random.Range(0,soundNames.Length)].Name, position, loop);
        }

        public static AudioSource Play(AudioClip[] sounds, Vector3 position, bool loop = false)
        {
            if (sounds == null || sounds.Length < 1)
                return null;
            else if (sounds.Length == 1)
                return Play(sounds[0], position, loop);
            else
                return Play(sounds[Random.Range(0, sounds.Length)], position, loop);
        }

        public static AudioSource Play(SoundName soundName, Vector3 position, bool loop = false)
        {
            return Play(soundName.Name, position, loop);
        }

        public static AudioSource Play(SoundName[] soundNames, bool loop = false)
        {
            if (soundNames == null || soundNames.Length < 1)
                return null;
            else if (soundNames.Length == 1)
                return Play(soundNames[0].Name, loop);
            else
                return Play(soundNames[Random.Range(0, soundNames.Length)].Name, loop);
        }

        public static AudioSource Play(AudioClip[] sounds, bool loop = false)
        {
            if (sounds == null || sounds.Length < 1)
                return null;
            else if (sounds.Length == 1)
                return Play(sounds[0], loop);
            else
                return Play(sounds[Random.Range(0, sounds.Length)], loop);
        }

        public static AudioSource Play(SoundName soundName, bool loop = false)
        {
            return Play(soundName.Name, loop);
        }

        public static void PlayMusic(SoundName name)
        {
            PlayMusic(name.Name);
        }
        public static void PlayClick()
        {
            Play("ButtonClick");
        }
        
        public void OnGUI()
        {
            PMT.OnGUI();
        }
    }
}
