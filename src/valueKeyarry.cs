/*
 * Pools value and key buttons. The get methods reuse the oldest pooled button or create one under
 * its panel. The clear methods hide a button, reset its state and return it to the pool.
 */
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// Value key array.
/// </summary>
public class valueKeyarry : MonoBehaviour {

    public Transform valuePanl;

    public Transform keyPanl;

    public Transform Keybtn;

    public Transform Valuebtn;

    private List<LetterBtn> keylist = new List<LetterBtn>();

    private List<Valuebtn> Valuelist = new List<Valuebtn>();

    public Valuebtn Getvbtn()
    {
        Valuebtn temp;
        if (Valuelist.Count == 0)
        {
            Transform T = GameObject.Instantiate(Valuebtn);
            T.SetParent(valuePanl);
            // SetParent keeps world scale, so scale is reset to one to undo the parent's scaling.
            T.localScale = Vector2.one;
            temp = T.GetComponent<Valuebtn>();


        }
        else
        {
            temp = Valuelist[0];
            temp.gameObject.SetActive(true);
            Valuelist.RemoveAt(0);
        }
        return temp;
    }
    public LetterBtn Getkbtn()
    {
        LetterBtn temp;
        if (keylist.Count == 0)
        {
            Transform T = GameObject.Instantiate(Keybtn);
            T.SetParent(keyPanl);
            T.localScale = Vector2.one;
            temp = T.GetComponent<LetterBtn>();

        }
        else
        {
            // Reused key buttons are returned in whatever state clearK left them.
            temp = keylist[0];
            keylist.RemoveAt(0);

        }

        // Recolours on every fetch, so pooled buttons follow the current dynamic background.
        if(ThemeManager.GetCurrentTheme() == ThemeManager.Theme.Dynamic)
        {
            temp.ChangeCommonTextColor(DynamicBgManager.GetCurrentBgInfo().isLightTheme ? Color.white : Color.black);
        }
        return temp;
    }

    public void clearK(LetterBtn k)
    {

        // Resetting hasvalue before pooling means a reused button starts with no value.
        k.hasvalue = false;
        k.gameObject.SetActive(false);
        keylist.Add(k);

    }
    public void clearV(Valuebtn v)
    {
        v.gameObject.SetActive(false);
        // Empties the text and sets its number to zero, so a reused value button shows nothing
        // old.
        v.setValue(string.Empty, 0);
        Valuelist.Add(v);

    }
}
