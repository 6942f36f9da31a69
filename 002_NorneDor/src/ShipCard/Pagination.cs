/*
 * Declares a callback for page button taps that takes a page number, and an enum of pagination
 * styles.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ShipCard
{
    public delegate void OnPageButtonTap(int page);

    public enum EPageStyle
    {
        PageStyle_DirectionPagination,
        PageStyle_NormalPagination,
        PageStyle_SharePagination,
        PageStyle_Transparent,
        PageStyle_TechnologyTree,
    }
}
