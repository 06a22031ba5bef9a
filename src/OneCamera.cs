/*
 * Keeps one camera across scene loads: the first to wake persists, and later copies destroy
 * themselves at once.
 */
using UnityEngine;

public class OneCamera : MonoBehaviour {
 
    static bool created = false;
    void Awake()
    {
        if (!created) {
            DontDestroyOnLoad(gameObject);
            created = true;
        }
        else
        {
            Debug.Log("camera exists");
            DestroyImmediate(this.gameObject);
        }
    }
}
