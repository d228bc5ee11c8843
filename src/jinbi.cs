/*
 * Keeps the coin total in a static field backed by the Totalcoin PlayerPrefs key. Setcoin changes
 * the total, saves it and refreshes this object's Text. The static addcoin rereads the key, adds
 * and saves without touching the label.
 */
using UnityEngine;
using UnityEngine.UI;

public class jinbi : MonoBehaviour
{
    public static jinbi single;
    private static int totalJinbi;
    // Use this for initialization
    void Start()
    {
        single = this;
        // A cached total of 0 is treated as not yet loaded.
        if (totalJinbi == 0)
        {
            totalJinbi = PlayerPrefs.GetInt("Totalcoin");
        }
        xianshi();
    }

    public void Setcoin(int num)
    {
        if (num > 0)
        {
            PlaySound.Psound.playsound(2);
        }
        totalJinbi += num;
        // Reaching exactly 0 bumps the Nohins counter.
        if (totalJinbi == 0)
        {

            int poo = PlayerPrefs.GetInt("Nohins");
            PlayerPrefs.SetInt("Nohins", poo + 1);

        }
        PlayerPrefs.SetInt("Totalcoin", totalJinbi);
        xianshi();
        PlayerPrefs.Save();

    }
    public static void addcoin(int num)
    {
        PlaySound.Psound.playsound(2);
        totalJinbi = PlayerPrefs.GetInt("Totalcoin");
        totalJinbi += num;
        PlayerPrefs.SetInt("Totalcoin", totalJinbi);
        PlayerPrefs.Save();
    }

    void xianshi()
    {
        transform.GetComponent<Text>().text = "x " + totalJinbi.ToString();
    }
}
