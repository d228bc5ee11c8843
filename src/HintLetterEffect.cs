using System.Collections; using Model;
using UnityEngine;

public class HintLetterEffect : MonoBehaviour {


    /// <summary>
    /// The lizi1.
    /// </summary>
    public Transform lizi1, 

    /// <summary>
    /// The lizi2.
    /// </summary>
    lizi2;

    /// <summary>
    /// The size.
    /// </summary>
    public float size;
    // Use this for initialization
    void Start ()
    {
        // Particle scales are relative to base sizes of 83 and 66; for example, size 166 gives
        // scales of 2 and about 2.5. The effect destroys itself after 0.6 s.
        var s1 = size / 83;
        var s2 = size / 66;
        lizi1.localScale = new Vector3(s1, 1, s1);
        lizi2.localScale = new Vector3(s2, 1, s2);
        Destroy(this.gameObject, 0.6f);
    }
}
