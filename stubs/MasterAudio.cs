// Plain stand-in for the MasterAudio sound asset (sound is a device): it prints the sound it is asked
// to play.
using System;

namespace DarkTonic.MasterAudio {
    public static class MasterAudio {
        public static void PlaySoundAndForget(string sType) => Console.WriteLine("sound: " + sType);
    }
}
