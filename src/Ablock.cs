/*
 * A single letter tile in a grid that the player selects by pressing and dragging. Shared static
 * lists hold the selected path (AblocKs) and the tiles queued to fall (Drops). panduan extends the
 * path to an adjacent tile, or backs up one step when the drag returns to the previous tile, and
 * asks GameControl to refresh its text after any change. Drop then counts how far each tile must
 * fall after the tiles beneath it are removed, and Dropend applies that count to position.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Ablock : MonoBehaviour
{
	public char value;

	/// <summary>
	/// Selected path in drag order, shared by all tiles; the last element is the current end.
	/// </summary>
	public static List<Ablock> AblocKs = new List<Ablock>();

	/// <summary>
	/// Filled by Drop with each tile that will fall, added once on its first count.
	/// </summary>
	public static List<Ablock> Drops = new List<Ablock>();

	public static bool pressflag = false;

	public static bool startflag = false;

	public static GameObject gamecontrol;

	public int Dropnum;

	public ParticleSystem liziobj;

	public bool finish;

	public RectTransform Rt;

	public BoxCollider2D B2d;

	public Vector2 position = Vector2.one;
    public Image _image;

	public Sprite[] image = new Sprite[2];

	private static GameObject zhepanl;


	/// <summary>
	/// OnMouseDown ignores presses until Time.time passes this value.
	/// </summary>
	public float next;

    public static bool m_sflag = false;
    private void Start()
	{
		// The first tile to start caches the GameControl object and its zhepanl overlay for all
		// tiles; this needs an object named "GameControl" in the scene.
		if (Ablock.gamecontrol == null)
		{
			Ablock.gamecontrol = GameObject.Find("GameControl");
			Ablock.zhepanl = Ablock.gamecontrol.GetComponent<GameControl>().zhepanl;
		}
	}

	public void setValue(char c)
	{
		this.value = c;
		base.transform.Find("Text").GetComponent<Text>().text = c.ToString();
	}

	private void OnMouseDown()
	{
		if (Time.time > this.next)
		{
			Ablock.pressflag = true;
			this.panduan();
		}
    }

    private void OnMouseEnter()
    {
        this.panduan();
    }

    private void panduan()
    {
        // Selection needs a press in progress, an unfinished tile, the overlay hidden and the
        // round started.
        if (Ablock.pressflag && !this.finish && !Ablock.zhepanl.activeSelf && Ablock.startflag)
        {
            PlaySound.Psound.playsound(1);
            int count = Ablock.AblocKs.Count;
            bool changed = false;
            if (count == 0)
            {
                this._image.sprite = this.image[1];
                Ablock.AblocKs.Add(this);
                changed = true;
            }
            else
            {
                Ablock last = Ablock.AblocKs[count - 1];
                if (last != this)
                {
                    Vector2 position = last.position;
                    // Entering the tile just before the end undoes the last step: the end tile
                    // leaves the path, returns to the normal sprite and has its Dropnum cleared.
                    if (count > 1 && Ablock.AblocKs[count - 2] == this)
                    {
                        Ablock.AblocKs.RemoveAt(count - 1);
                        last._image.sprite = this.image[0];
                        last.Dropnum = 0;
                        changed = true;
                    }
                    else
                    {
                        // Adjacency includes diagonals because both differences only need to be
                        // under 2, so from (1,1) any tile from (0,0) to (2,2) qualifies.
                        if (Mathf.Abs(position.x - this.position.x) < 2f && Mathf.Abs(position.y - this.position.y) < 2f)
                        {
                            // A tile already in the path cannot be added twice; returning here
                            // also skips the text refresh.
                            foreach (Ablock selected in Ablock.AblocKs)
                            {
                                if (selected == this)
                                {
                                    return;
                                }
                            }
                            // -1 marks a tile added after the first so that Drop leaves it out.
                            this.Dropnum = -1;
                            Ablock.AblocKs.Add(this);
                            this._image.sprite = this.image[1];
                            changed = true;
                        }
                    }
                }
            }
            if (changed)
            {
                Ablock.gamecontrol.GetComponent<GameControl>().genxingText();
            }
        }
    }

	public void SetImage(int n)
	{
		this._image.sprite = this.image[n];
	}

	public void Drop(Vector2 _position)
	{
		if (this.Dropnum != -1)
		{
			// y grows downward here: a tile above a removed one in the same column gains one step
			// per removed tile, so (2,1) with (2,3) and (2,4) removed gets Dropnum 2 and Dropend
			// moves it to (2,3).
			if (this.position.y < _position.y && this.position.x == _position.x)
			{
				if (this.Dropnum == 0)
				{
					Ablock.Drops.Add(this);
				}
				this.Dropnum++;
			}
		}
	}

	public void Dropend()
	{
		this.position = new Vector2(this.position.x, this.position.y + this.Dropnum);
		this.Dropnum = 0;
	}

	public void kaisLiz()
	{
		this.finish = true;
		base.StartCoroutine(this.lizi());
	}

	private IEnumerator lizi()
	{
		yield return new WaitForSeconds(0.5f);
		// The first tile to reach this point clears m_sflag, so only one tile in a batch plays
		// sound 4.
		if (Ablock.m_sflag)
		{
			PlaySound.Psound.playsound(4);
			Ablock.m_sflag = false;
		}
		this.liziobj.Play();
		yield break;
	}
}
