/*
 * Lifts the super hint button above a tutorial overlay and puts it back afterwards. mIsShowed
 * makes repeated show or hide calls do nothing.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class SuperHintTutorial : MonoBehaviour {

    public GameObject superHintButtonParent;
    public GameObject superHintButton;

    private bool mIsShowed = false;

    public void ShowTutorial()
    {
        if (mIsShowed)
            return;
        // Buttonclick ignores presses while Epanlf is set, unless that button's e flag is true, so
        // only marked buttons respond during the tutorial.
        ShareClass.Epanlf = true;
        this.gameObject.SetActive(true);
        superHintButton.transform.SetParent(this.transform);
        mIsShowed = true;
    }


    public void HideTutorial()
    {
        if (!mIsShowed)
            return;
        ShareClass.Epanlf = false;
        this.gameObject.SetActive(false);
        superHintButton.transform.SetParent(superHintButtonParent.transform);
        mIsShowed = false;
    }

    public bool IsShowing()
    {
        return mIsShowed;
    }

}
