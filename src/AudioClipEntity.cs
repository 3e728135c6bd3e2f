using UnityEngine;

namespace TimeManagerEngine
{
    [System.Serializable]
    public class AudioClipEntity
    {
        public AudioClipId Id;
        public AudioClip TargetAudioClip;
        /// <summary>
        /// 0..1, multiplied by the player's volume.
        /// </summary>
        public float Volume = 1.0f;
    }
}
