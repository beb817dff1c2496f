/*
 * Shows a collection as pooled element objects under elementTableRT. When the data size changes,
 * it reuses existing elements and only creates or recycles the difference. Each element then
 * receives its item through SetData, in enumeration order. Every frame, the scrollbar is shown
 * only when the table is taller than the scroll view. The scroll view's width delta switches
 * between its Awake value and zero to make or give back room for the scrollbar.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using HeavyDutyInspector;
using GARVINOR.Plugins.Pooling;
using GARVINOR.Plugins.Transform;
using GARVINOR.Plugins.Vector;

namespace GARVINOR.Plugins.UI
{
public class UIList<T_DATA> : AdvancedUIMonoBehaviour
{
	[SerializeField]
	private RectTransform elementTableRT;

	[SerializeField]
	private GameObject elementPfb;

	[SerializeField]
	private RectTransform scrollRectRT;

    [SerializeField]
    private Scrollbar scrollbar;
    private RectTransform scrollbarRT;

	/// <summary>
	/// Width delta of the scroll view, captured in Awake and restored whenever the scrollbar is
	/// visible.
	/// </summary>
	private float initScrollRectRight;

    protected List<UIListElement<T_DATA>> uiElements = new List<UIListElement<T_DATA>>();

    protected override void Awake()
    {
        base.Awake();

        initScrollRectRight = scrollRectRT.sizeDelta.x;

        // Removes children placed under the table beforehand, so the table holds only the elements
        // tracked in uiElements.
        foreach (UnityEngine.Transform child in elementTableRT.GetChildren())
        {
            Destroy(child.gameObject);
        }
    }

    /// <summary>
    /// A non-null elementPfb replaces the stored prefab only for elements created from now on;
    /// existing elements are kept.
    /// </summary>
    public void SetData(ICollection<T_DATA> listData, GameObject elementPfb = null)
    {
        if (elementPfb != null)
        {
            this.elementPfb = elementPfb;
        }

        if (scrollbar != null)
		{
            scrollbar.value = 1f;
            scrollbar.size = 1f;
        }

        int currentElementCount = GetElementCount();
		int listDataCount = listData != null ? listData.Count : 0;

		// Remove data
		if (listDataCount < currentElementCount)
		{
			// Recycles the surplus from the tail. The i-- after RemoveAt holds i at listDataCount,
			// so with 5 elements and 2 items, the elements at indices 2, 3 and 4 are recycled
			// until Count is 2.
			for (int i = listDataCount; i < uiElements.Count; ++i)
			{
                var uiElement = uiElements[i];
                GameObjectPoolManager.Instance.Recycle(uiElement.gameObject);
				uiElements.RemoveAt(i);
                i--;
			}
		}

		// Add new data
		if (listDataCount > currentElementCount)
		{
			for (int i = currentElementCount; i < listDataCount; ++i)
			{
                // New elements come from the pool and are parented to the table with a reset
                // transform. The prefab must carry a UIListElement<T_DATA> component.
                GameObject element = GameObjectPoolManager.Instance.Instantiate(this.elementPfb, Vector3.zero, Quaternion.identity, null, true);
                RectTransform elementRT = element.GetComponent<RectTransform>();
				elementRT.SetParentAndReset(elementTableRT);
				var uiElement = element.GetComponent<UIListElement<T_DATA>>();
				uiElements.Add(uiElement);
			}
		}

		if (listData != null)
		{
			var listEnumerator = listData.GetEnumerator();
			int listIndex = 0;
			// The counts now match, so the i-th item of the collection fills the i-th element.
			while (listEnumerator.MoveNext())
			{
				T_DATA data = listEnumerator.Current;

				var uiElement = uiElements[listIndex];
				uiElement.SetData(data);

				listIndex++;
			}
		}

        UpdateScrollbarDisplay();
    }

    public void Update()
    {
        UpdateScrollbarDisplay();
    }

    public void UpdateScrollbarDisplay()
    {
        if (scrollbar == null)
		{
            return;
        }

        if (scrollbarRT == null)
        {
            scrollbarRT = scrollbar.GetComponent<RectTransform>();
        }

        bool scrollbarVisible = elementTableRT.rect.height > scrollRectRT.rect.height;
        scrollbarRT.SetVisibility(scrollbarVisible);
        scrollRectRT.sizeDelta = scrollRectRT.sizeDelta.SetX(scrollbarVisible ? initScrollRectRight : 0f); 
    }

	public int GetElementCount()
    {
        return uiElements != null ? uiElements.Count : 0;
	}

	public UIListElement<T_DATA> GetElement(int index)
	{
		return uiElements[index];
	}
	}
}
