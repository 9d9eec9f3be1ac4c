// Stand-in for Unity's AudioClip and AudioSource: a clip keeps the samples it is given and an
// audio source only remembers whether it plays. No sound is made.
using System;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        private float[] _data;

        public int samples { get; private set; }

        public int channels { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new() { name = name, samples = lengthSamples, channels = channels };

        /// <summary>
        /// Fills the clip with interleaved samples from its start; this stand-in takes no offset.
        /// </summary>
        public bool SetData(float[] data, int offsetSamples)
        {
            _data = (float[])data.Clone();
            return true;
        }

        /// <summary>
        /// Copies the interleaved samples from the clip's start; false while the clip holds none.
        /// </summary>
        public bool GetData(float[] data, int offsetSamples)
        {
            if (_data == null)
            {
                return false;
            }
            Array.Copy(_data, data, Math.Min(data.Length, _data.Length));
            return true;
        }
    }

    public class AudioSource : Behaviour
    {
        public float pitch { get; set; } = 1f;

        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;

        public void Stop() => isPlaying = false;
    }
}
