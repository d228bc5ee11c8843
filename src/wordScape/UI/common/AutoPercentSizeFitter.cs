/*
 * Every third frame, resizes and repositions this RectTransform as fractions of its parent's rect,
 * on each axis that fitWidth or fitHeight enables.
 */
using UnityEngine;

namespace wordScape.UI.common
{
	public class AutoPercentSizeFitter:MonoBehaviour
	{
		[Range (0, 1)]
		public
		float PercentWidth;
		[Range (0, 1)]
		public
		float PercentHeight;

		[Range (0, 1)]
		public
		float PercentBoardWidth;
		[Range (0, 1)]
		public
		float PercentBoardHeight;

		public bool fitWidth = true;
		public bool fitHeight = true;

		private RectTransform _rectTransform;
		private RectTransform _parentRectTransform;
		private Transform _parent;

		/// <summary>
		/// Update does its work only on frames whose count is a multiple of this.
		/// </summary>
		private int interval = 3;

		void Awake ()
		{
			_rectTransform = GetComponent<RectTransform>();
			_parentRectTransform = transform.parent.GetComponent<RectTransform>();
		}

		void Update ()
		{
			if (!fitHeight && !fitWidth)
			{
				return;
			}
			if (Time.frameCount %interval != 0)
			{
				return;
			}
			// Picks up reparenting: the cached parent rect is refreshed when the parent changes,
			// and also on the first pass, since _parent starts null.
			if (_parent != transform.parent)
			{
				_parent = transform.parent;
				_parentRectTransform = transform.parent.GetComponent<RectTransform>();
			}

			var sizeDelta = _rectTransform.sizeDelta;
			var anchoredPosition = _rectTransform.anchoredPosition;
			if (fitWidth)
			{
				float width = _parentRectTransform.rect.width;
				sizeDelta.x = width * PercentWidth;
				// The offset is negative. Example: a parent 800 wide with PercentWidth 0.5 and
				// PercentBoardWidth 0.1 gives a width of 400 and an x of -80.
				anchoredPosition.x = -width * PercentBoardWidth;
			}
			if (fitHeight)
			{
				var height = _parentRectTransform.rect.height;
				sizeDelta.y = height * PercentHeight;
				anchoredPosition.y = -height * PercentBoardHeight;
			}
			_rectTransform.sizeDelta = sizeDelta;
			_rectTransform.anchoredPosition = anchoredPosition;
		}
	}

}
