/*
 * Sets the popup's word sprite and a background that differs for target and bonus words; play
 * starts both particle systems.
 */
using UnityEngine;
using UnityEngine.UI;

public class guliimage : MonoBehaviour
{
    public Image im;

    public Image self;

    public ParticleSystem p;

    public ParticleSystem p1;

    public Sprite TargetWordBackgourdSprite;

    public Sprite BonusWordBackgourdSprite;

    public void SetImage(bool tagetWord, Sprite sprite)
    {
        im.sprite = sprite;
        self.sprite = tagetWord ? TargetWordBackgourdSprite : BonusWordBackgourdSprite;
    }

    public void play()
    {
        p.Play();
        p1.Play();
    }
}
