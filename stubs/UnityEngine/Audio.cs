// Stand-in for the Unity engine: clips, sources and Resources.Load. Nothing is heard; each sound
// started is logged by its clip's name.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }

        /// <summary>A plain WAV file: the data's size over the bytes a second.</summary>
        internal static AudioClip Read(string name, string file)
        {
            var bytes = File.ReadAllBytes(file);
            return new AudioClip { name = name, length = (float)BitConverter.ToInt32(bytes, 40) / BitConverter.ToInt32(bytes, 28) };
        }
    }

    public class AudioSource : Component
    {
        /// <summary>For the start: the name of each clip started, in order.</summary>
        public static readonly List<string> log = new List<string>();
        public AudioClip clip;
        public bool loop;
        bool playing;
        float startedAt;

        /// <summary>Playing until the clip's length has passed, or while loop is set.</summary>
        public bool isPlaying { get { return playing && (loop || Time.time - startedAt < clip.length); } }

        public void Play()
        {
            if (clip == null)
                return;
            playing = true;
            startedAt = Time.time;
            log.Add(clip.name);
        }

        public void PlayOneShot(AudioClip clip)
        {
            log.Add(clip.name);
        }
    }

    public static class Resources
    {
        /// <summary>The clip at Resources/path.wav beside the program, named by its path, or null.</summary>
        public static Object Load(string path)
        {
            var file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".wav");
            return File.Exists(file) ? AudioClip.Read(path, file) : null;
        }
    }
}
