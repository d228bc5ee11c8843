using DG.Tweening;
using UnityEngine;

namespace wordScape.UI.Game
{
    public class UIWordFlyBonus : MonoBehaviour
    {
        private Animator _animator;
        private Vector3 _scale = Vector3.one;

        /// <summary>
        /// Loads the theme's prefab under parent and returns it scaled from size and placed at the
        /// given world position.
        /// </summary>
        public static UIWordFlyBonus Create(Transform parent, Vector2 size, Vector3 wordSpacePosition)
        {
            GameObject prefab;
            if (ThemeManager.GetCurrentTheme() == ThemeManager.Theme.Dynamic)
            {
                prefab =
                    Instantiate(Resources.Load("wordscape/Prefabs/DynamicTheme/FlyingBonus"), parent, false) as
                        GameObject;
            }
            else
            {
                prefab =
                    Instantiate(Resources.Load("wordscape/Prefabs/FlyingBonus"), parent, false) as
                        GameObject;
            }

            UIWordFlyBonus item = prefab.GetComponent<UIWordFlyBonus>();
            item.Init(size);
            item.transform.position = wordSpacePosition;
            return item;
        }

        private void Init(Vector2 size)
        {
            _animator = GetComponentInChildren<Animator>();
            SetSize(size);
        }

        public void Move(Vector3 wordSpacePosition, bool immediately)
        {
            // Zero scale is the hidden state set by Hide. Moving from hidden snaps into place and
            // unhides at the scale of the last SetSize, so it never flies from a stale position.
            if (transform.localScale == Vector3.zero)
            {
                immediately = true;
                transform.localScale = _scale;
            }

            // Kills any running move without completing it, so a snap stays where it is put and a
            // new flight starts from the current spot and lasts 1 second.
            transform.DOKill(false);
            if (immediately)
            {
                transform.position = wordSpacePosition;
            }
            else
            {
                var target = new Vector3(wordSpacePosition.x, wordSpacePosition.y, wordSpacePosition.z);
                _animator.SetTrigger("fly");
                transform.DOMove(target, 1, false);
            }
        }

        public void Hide()
        {
            transform.localScale = Vector3.zero;
        }

        public void SetSize(Vector2 vector2)
        {
            RectTransform rectTransform = GetComponent<RectTransform>();
            // Scale is width / 100, so a width of 100 gives scale 1 and a width of 150 gives 1.5.
            rectTransform.localScale = _scale = Vector3.one * (vector2.x * 0.01f);
        }
    }
}
