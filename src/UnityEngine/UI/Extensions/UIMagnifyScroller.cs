/*
 * Keeps a ScrollRect's content panel eased each frame toward the selected element,
 * currentElementNum, while also tracking which element sits closest to the _center marker. If no
 * elements are assigned, Awake and Start collect the content's children and initialise sibling
 * UI_InfiniteScroll and UI_ScrollRectOcclusion components. Start sizes the distance arrays. Update
 * measures horizontal offsets, stores the nearest element as a 1-based result, and passes a target
 * x to ScrollingElements. ScrollNext, ScrollPrev and ScrollToElement change the selection with
 * wrap-around and raise IsButtonScroll. ScrollingElements clears that flag once the panel comes
 * close to the target. The static _inst holds the first instance to wake.
 */
using UnityEngine;

namespace UnityEngine.UI.Extensions
{
	[RequireComponent (typeof(ScrollRect))]
	[AddComponentMenu("Layout/Extensions/Magnify Scroller")]
	public class UIMagnifyScroller : MonoBehaviour 
	{
		[Tooltip("Scrollable area (content of desired ScrollRect)")]
		public RectTransform _scrollingPanel;
		[Tooltip("Elements to populate inside the scroller")]
		public GameObject[] _arrayOfElements;
		[Tooltip("Center display area (position of zoomed content)")]
		public RectTransform _center;
		public static UIMagnifyScroller _inst;

		/// <summary>
		/// These hold the signed and absolute x offsets of each element from _center. They are
		/// refilled every Update, and Start allocates them.
		/// </summary>
		private float[] distReposition;
		private float[] distance;

		private int elementLength;
		private int minElementsNum;

		public int currentElementNum;
		private int result;
		private bool isButtonScroll;
		public bool IsButtonScroll
		{
			get
			{
				return isButtonScroll;
			}
			set
			{
				isButtonScroll = value;
			}
		}

		public float snapDistance;
		[HideInInspector]
		public float snapFactor;
		private ScrollRect scrollRect;

		public float scrollSpeedThreshold = 15f;

		public void Awake()
		{
			if(_inst == null)
			{
				_inst = this;
			}
			currentElementNum = GetCategoryNumberForGarage(EnumHelper.ToEnum<VehicleCategory>(RALVENIXGameConstants.GetCarCategoryForGarage, VehicleCategory.Vehicle_Cat_1));


			ScrollRect scrl = GetComponent<ScrollRect>();
			if(!_scrollingPanel)
				_scrollingPanel = scrl.content;

			if(!_center)
			{
				Debug.LogError("Please define the RectTransform for the Center viewport of the scrollable area");
			}

			if(_arrayOfElements == null || _arrayOfElements.Length == 0)
			{
				int childCount = scrl.content.childCount;
				if (childCount > 0)
				{
					_arrayOfElements = new GameObject[childCount];
					for(int i = 0; i < childCount; i++)
					{
						_arrayOfElements[i] = scrl.content.GetChild(i).gameObject;
					}
					if (GetComponent<UI_InfiniteScroll>())
					{
						GetComponent<UI_InfiniteScroll>().Init ();
					}
				}
			}
		}

		public void Start()
		{	
			scrollRect = GetComponent<ScrollRect>();
			if (_arrayOfElements.Length < 1)
			{
				if(_arrayOfElements == null || _arrayOfElements.Length == 0)
				{
					int childCount = scrollRect.content.childCount;
					if (childCount > 0)
					{
						_arrayOfElements = new GameObject[childCount];
						for(int i = 0; i < childCount; i++)
						{
							_arrayOfElements[i] = scrollRect.content.GetChild(i).gameObject;
						}
					}
				}
				if (GetComponent<UI_InfiniteScroll>())
				{
					GetComponent<UI_InfiniteScroll>().Init ();
				}
				if(GetComponent<UI_ScrollRectOcclusion>())
				{
					GetComponent<UI_ScrollRectOcclusion>().Init ();
				}
			}
			// The element count is fixed here. Update measures only this many entries.
			elementLength = _arrayOfElements.Length;
			distance = new float[elementLength];
			distReposition = new float[elementLength];

			// Starts true, so the first move toward the selection counts as button-driven until
			// the panel comes near.
			IsButtonScroll = true;

			currentElementNum = GetCategoryNumberForGarage(EnumHelper.ToEnum<VehicleCategory>(RALVENIXGameConstants.GetCarCategoryForGarage, VehicleCategory.Vehicle_Cat_1));
		}

		public void Update()
		{
			Debug.Log("Current element " + currentElementNum);

			if (_arrayOfElements.Length < 1)
				return;

			for (int i = 0; i < elementLength; i++)
			{
				distReposition[i] = _arrayOfElements[i].GetComponent<RectTransform>().position.x - _center.GetComponent<RectTransform>().position.x;
				distance[i] = Mathf.Abs(distReposition[i]);
			}
			// When distances tie, the loop keeps the last matching index. The result is 1-based,
			// so a nearest index of 2 gives 3.
			float minDistance = Mathf.Min(distance);
			for (int a = 0; a < elementLength; a++)
			{
				if (minDistance == distance[a])
				{
					minElementsNum = a;
					Debug.Log("Current element " + currentElementNum + " Min element" + minElementsNum);
					result = a + 1;
				}
			}
			// The target is the selected element's width times snapFactor, minus its anchored x.
			// With a width of 200, a snapFactor of 0.5 and an x of 600, the panel heads for -500.
			ScrollingElements (((_arrayOfElements [currentElementNum].GetComponent<RectTransform> ().rect.width * snapFactor)) - _arrayOfElements [currentElementNum].GetComponent<RectTransform> ().anchoredPosition.x);
		}

		private void ScrollingElements(float position)
		{
			// The threshold is a third of the first element's width. With a width of 300, coming
			// within 100 units clears the flag.
			if (Mathf.Abs(_scrollingPanel.anchoredPosition.x - position) < _arrayOfElements [0].GetComponent<RectTransform> ().rect.width / 3 && IsButtonScroll)
			{
				IsButtonScroll = false;
			}
			// Each frame covers deltaTime × 5.5 of the remaining gap, about 9% at 60 fps, so the
			// motion eases out. Lerp clamps t at 1, so a long frame snaps straight to the target.
			float newX = Mathf.Lerp (_scrollingPanel.anchoredPosition.x, position, Time.deltaTime * 5.5f );
			Vector2 newPosition = new Vector2 (newX, _scrollingPanel.anchoredPosition.y);
			_scrollingPanel.anchoredPosition = newPosition;
		}

		public int GetResults()
		{
			// Returns the 1-based index of the nearest element found by the latest Update, or 0
			// before any Update has run.
			return result;
		}

		public void SnapToElement(int element)
		{
			// Sets only y, to the first element's height times the index plus 1. Update keeps
			// driving x separately.
			float selectedElement = _arrayOfElements [0].GetComponent<RectTransform> ().rect.height * element;
			Vector2 newPosition = new Vector2 (_scrollingPanel.anchoredPosition.x, selectedElement + 1f);
			_scrollingPanel.anchoredPosition = newPosition;
		}

		/// <summary>
		/// Manual button function to Scroll to a certain element
		/// </summary>
		/// <param name="element">Element to Scroll to</param>
		public void ScrollToElement(int element)
		{
			IsButtonScroll = true;
			// Repeat wraps the index into range. With 5 elements, 7 becomes 2 and -1 becomes 4.
			currentElementNum = Mathf.FloorToInt(Mathf.Repeat (element, _arrayOfElements.Length));
		}

		/// <summary>
		/// Manual button function to dynamically scroll to the next page
		/// </summary>
		public void ScrollNext()
		{
			IsButtonScroll = true;
			currentElementNum = Mathf.FloorToInt(Mathf.Repeat (currentElementNum + 1, _arrayOfElements.Length));
		}

		public void ScrollPrev()
		{
			IsButtonScroll = true;
			// From element 0 with 5 elements, this moves the selection to 4.
			currentElementNum = Mathf.FloorToInt(Mathf.Repeat (currentElementNum - 1, _arrayOfElements.Length));
		}

		public int GetCategoryNumberForGarage(VehicleCategory cat)
		{
			int index = 0;
			if(_arrayOfElements.Length > 0)
			{
				for(int i = 0; i < _arrayOfElements.Length; i++)
				{
					if(_arrayOfElements[i].GetComponent<CategoryButton>())
					{
					}
				} 
			}
			return index;
		}
	}

}
