/*
 * Keeps one sound player across scenes and plays a clip by index only when sound is on in
 * settings.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using valnoVex;
using Model;

/// <summary>
/// 音乐类.
/// </summary>
public class SoundManager : MonoBehaviour {
    
    public static SoundManager Instance;
    public AudioSource AS;
    public AudioClip[] soundtype = new AudioClip[4];
    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            // Later copies, such as one from reloading a scene that holds this object, are
            // destroyed at once so Instance keeps the first.
            DestroyImmediate(gameObject);
        }
    }
    public void playsound(int type)
    {       
        if (Singleton<GameDataManager>.getInstance().IsSoundOn())
        {
            // type indexes soundtype, so it must be below the array's length.
            AS.PlayOneShot(soundtype[type]);
        }
    }
}
