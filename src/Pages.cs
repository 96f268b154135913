/*
 * Keeps a row of page dots in step with a scrollable page area, lighting the dot for whichever
 * page the area reports after each move.
 */
using System;
using Components.Levels;
using UnityEngine;

public class Pages : MonoBehaviour
{
    public PageDot[] dots;
    public PageableScrollArea pageableScrollArea;
    public Int32 currentPage;

    public void OnEnable()
    {
        if (pageableScrollArea != null)
        {
            pageableScrollArea.OnMoveToPage += OnMoveToPage;
        }

        SetPage(currentPage);
    }

    public void OnDisable()
    {
        if (pageableScrollArea != null)
        {
            pageableScrollArea.OnMoveToPage -= OnMoveToPage;
        }
    }

    private void OnMoveToPage(int page)
    {
        SetPage(page);
    }

    public void SetPage(Int32 page)
    {
        // Pages that have no dot are ignored, e.g. with three dots, page 3 leaves the current dot
        // lit.
        if (dots == null || dots.Length == 0 || dots.Length < (page + 1))
        {
            return;
        }

        dots[currentPage].SetInactive();
        dots[page].SetActive();
        currentPage = page;
    }
}
