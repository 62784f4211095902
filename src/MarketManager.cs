/*
 * Holds the ball and road catalogues as lists set in the inspector, and opens a new market popup
 * on each tap.
 */
using System.Collections.Generic;
using GarnoNo;
using GarnoNo.Popup;
using UnityEngine;

public class MarketManager : MonoSingleton<MarketManager>
{
    [SerializeField] private BallTypeReorderable ballTypes;
    [SerializeField] private RoadPatternReorderable roadPatterns;
    [SerializeField] private PopupMarket marketPopupTemplate;

    public List<BallType> BallTypeMarketList { get { return ballTypes.List; } }
    public List<RoadPattern> RoadPatternMarketList { get { return roadPatterns.List; } }

    /// <summary>
    /// True when any ball or road is in the Buy state and affordable; items in other states never
    /// count.
    /// </summary>
    public bool CanAffordAnything()
    {
        return BallTypeMarketList.Exists(b => b.State == MarketState.Buy && b.CanAfford)
            || RoadPatternMarketList.Exists(r => r.State == MarketState.Buy && r.CanAfford);
    }

    public void OnMarketButtonTap()
    {
        var popup = Instantiate(marketPopupTemplate);
        PopupManager.Instance.Show(popup, 0f, false);
        popup.Init();
    }
}
