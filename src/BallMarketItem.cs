/*
 * Binds a market entry to one ball config: every state, price and video count the base entry reads
 * comes from that config, and unlocking and selecting act on it. Initialize must run before the
 * entry is shown or tapped, since each member reads the config. Selecting saves the ball's id and
 * hands the config to the ball animator found in the scene.
 */
using UnityEngine;

public class BallMarketItem : MarketItem
{
    [SerializeField] private MarketBallItemImageController imageController;

    private BallType config;

    protected override MarketState State { get { return config.State; } }
    protected override int Price { get { return config.Price; } }
    protected override bool CanAfford { get { return config.CanAfford; } }
    protected override int WatchedVideos { get { return config.WatchedVideos; } set { config.WatchedVideos = value; } }
    protected override int VideoWatchPrice { get { return config.VideoWatchPrice; } }
    protected override void Unlock() { config.UnlockBall(); }

    /// <summary>
    /// The chosen ball's look goes on the ball at once.
    /// </summary>
    protected override void Select()
    {
        SJUserDataManager.Instance.SelectedBall = config.Id;
        FindObjectOfType<BallAnim>().SetBallType(config);
    }

    public void Initialize(BallType config)
    {
        this.config = config;
        icon.sprite = config.MarketIcon;
        RefreshUI();
    }

    /// <summary>
    /// The icon wobbles while the ball can be bought.
    /// </summary>
    public override void RefreshUI()
    {
        base.RefreshUI();
        if (State == MarketState.Buy && CanAfford)
            imageController.StartAnimation();
        else
            imageController.StopAnimation();
    }

    /// <summary>
    /// Stops the icon animation on release so a reused entry starts without it.
    /// </summary>
    public override void CleanUp()
    {
        base.CleanUp();
        imageController.StopAnimation();
    }
}
