using UnityEngine;

namespace Telretor.Audio {
    /// <summary>
    /// The player's sound switch: sources play only while state is PLAY.
    /// </summary>
    public class Music {
        public enum State {PLAY, STOP}

        public static State state = State.PLAY;

        public static void Play(AudioSource source, float volume = 1, float pitch = 1) {
            if (state == State.PLAY && source) {
                source.volume = volume;
                source.pitch = pitch;
                source.Play();
            }
        }
        public static void Stop(AudioSource source) {
            if (source) {
                source.Stop();
            }
        }
    }
}
