// Stand-in for Unity's AudioClip and AudioSource: keeps state only (no sound is made); written from the documented API.
using System;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; private set; }
        AudioClip() { }
        internal static AudioClip FromData(string name, byte[] data) => new AudioClip { name = name, length = WavLength(data) };

        // Length in seconds of RIFF/WAVE data (its data chunk over its byte rate); 0 for anything else.
        static float WavLength(byte[] d)
        {
            if (d == null || d.Length < 12 || d[0] != 'R' || d[1] != 'I' || d[2] != 'F' || d[3] != 'F' || d[8] != 'W' || d[9] != 'A') return 0f;
            int byteRate = 0;
            for (int i = 12; i + 8 <= d.Length;)
            {
                string id = System.Text.Encoding.ASCII.GetString(d, i, 4);
                int size = BitConverter.ToInt32(d, i + 4);
                if (id == "fmt " && i + 20 <= d.Length) byteRate = BitConverter.ToInt32(d, i + 16);
                if (id == "data") return byteRate > 0 ? (float)Math.Min(size, d.Length - i - 8) / byteRate : 0f;
                if (size < 0) break;
                i += 8 + size + (size & 1);
            }
            return 0f;
        }
    }

    public class AudioSource : Behaviour
    {
        float vol = 1f, startedAt;
        bool playing;
        public AudioClip clip { get; set; }
        public float volume { get => vol; set => vol = Mathf.Clamp01(value); }
        // Playing from Play until Stop, or until the clip's length has run out (audio time is not scaled).
        public bool isPlaying => playing && clip != null && (Time.realtimeSinceStartup - startedAt < clip.length);
        /// <summary>
        /// Play here starts even on a disabled source or inactive object; Unity logs a warning and
        /// does not play.
        /// </summary>
        public void Play() { playing = true; startedAt = Time.realtimeSinceStartup; }
        public void Stop() => playing = false;
    }
}
