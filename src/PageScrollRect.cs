/*
 * Snaps a horizontal ScrollRect to whole pages when a drag ends and reports that page to
 * GameManager.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class PageScrollRect : ScrollRect 
{
	float pageWidth;
	int prevPageIndex;
	int pageIndex;
	
	protected override void Awake()
	{
		base.Awake();
		
		GridLayoutGroup gridLayoutGroup = content.GetComponent<GridLayoutGroup>();
		// One page is a grid cell plus its horizontal spacing, so the content needs a
		// GridLayoutGroup.
		pageWidth = gridLayoutGroup.cellSize.x + gridLayoutGroup.spacing.x;
	}
	
	public override void OnBeginDrag(PointerEventData eventData)
	{
		base.OnBeginDrag(eventData);
	}
	
	public override void OnEndDrag(PointerEventData eventData)
	{
		base.OnEndDrag(eventData);
		
		StopMovement();
		
		// With a page width of 640 and x of -1000, the ratio is -1.5625, which rounds to -2 and
		// snaps x to -1280.
		pageIndex = Mathf.RoundToInt(content.anchoredPosition.x / pageWidth);
		float x = pageIndex * pageWidth;
		content.anchoredPosition = new Vector2(x, content.anchoredPosition.y);

		SingletonMonoBehaviour<GameManager>.Instance.OnChangedScrollByScroll(pageIndex);
		prevPageIndex = pageIndex;
	}
	
	public int GetCurrentPageIndex()
	{
		return pageIndex;
	}
	
	public int GetPageIndex()
	{
		return prevPageIndex;
	}
	
	public void SetPageIndex(int index)
	{
		prevPageIndex = index;
	}
}
