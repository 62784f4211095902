/*
 * Binds a market entry to one road pattern config; state, price and videos are read from it, and
 * Unlock calls its UnlockRoad. Initialize must run before use.
 */
using UnityEngine;

public class RoadMarketItem : MarketItem
{
    private RoadPattern config;

    protected override MarketState State { get { return config.State; } }
    protected override int Price { get { return config.Price; } }
    protected override bool CanAfford { get { return config.CanAfford; } }
    protected override int WatchedVideos { get { return config.WatchedVideos; } set { config.WatchedVideos = value; } }
    protected override int VideoWatchPrice { get { return config.VideoWatchPrice; } }
    protected override void Unlock() { config.UnlockRoad(); }

    /// <summary>
    /// The chosen road's textures go on the road at once.
    /// </summary>
    protected override void Select()
    {
        // Saves the id first, then hands the pattern to the road texture handler found in the
        // scene.
        SJUserDataManager.Instance.SelectedRoad = config.Id;
        FindObjectOfType<RoadTextureHandler>().SetRoadPattern(config);
    }

    public void Initialize(RoadPattern config)
    {
        this.config = config;
        icon.sprite = config.MarketIcon;
        RefreshUI();
    }
}
