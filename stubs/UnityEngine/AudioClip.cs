// Stand-in for UnityEngine.AudioClip (Unity engine): a named sound of a given length (no samples).
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        public float length { get; private set; }

        // Unity's signature; here it makes a blank clip of lengthSamples / frequency seconds.
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { mName = name, length = frequency > 0 ? (float)lengthSamples / frequency : 0f };
        }
    }
}
