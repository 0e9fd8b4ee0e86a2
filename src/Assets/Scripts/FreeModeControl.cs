using UnityEngine;

public class FreeModeControl : MonoBehaviour {
    // Saved by the level-select screen when the player unlocks free mode.
    public const string unlockFreeModeKey = "UnlockFreeMode";

    public static bool HasUnlockFreeMode() {
        return PlayerPrefs.GetInt(unlockFreeModeKey, 0) > 0;
    }
}
