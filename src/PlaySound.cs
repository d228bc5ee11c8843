/*
 * Keeps one sound player alive across scene loads and plays a chosen effect clip on it only when
 * the saved Sound preference equals 1.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using TORVONO;
public class PlaySound : MonoBehaviour
{
    public static PlaySound Psound;

    public AudioSource AS;
    public AudioClip[] soundtype = new AudioClip[4];//可使用音效
    // 在游戏开始时进行初始化工作
    void Awake()
    {
        // 下面的语句作用是只让游戏保存一个声音管理器(避免重复分配资源)
        if (Psound == null)
        {
            Psound = gameObject.GetComponent<PlaySound>();
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            // A copy created by a later scene load is destroyed at once, so Psound keeps pointing
            // at the first instance.
            DestroyImmediate(gameObject);//否则重复生成Psound_Manager
        }
    }
    public void playsound(int type)
    {

        if (PlayerPrefs.GetInt("Sound")==1)
        {
            // type must be a valid index into soundtype.
            AS.PlayOneShot(soundtype[type]);
        }

    }
}
