/*
 * Marketplace popup with ball and road tabs filled from pooled items, plus a ruby balance label.
 * The label follows currency events only while the popup is enabled. Init fetches one pooled item
 * per MarketManager entry and parents it under the matching tab. RefreshMarket and
 * OnCloseButtonPress walk the lists Init builds, so Init must run before either. Closing returns
 * every item to the pooler before the popup closes.
 */
using System.Collections.Generic;
using UnityEngine;
using GarnoNo;
using GarnoNo.Popup;
using TMPro;

public class PopupMarket : PopupBase
{

    [SerializeField] Transform ballsMarketContent = null;
    [SerializeField] Transform roadMarketContent = null;

    [SerializeField] GameObject ballsMarketRoot = null;
    [SerializeField] GameObject roadMarketRoot = null;

    [SerializeField] GameObject ballSelectedButton = null;
    [SerializeField] GameObject ballUnselectedButton = null;
    [SerializeField] GameObject roadSelectedButton = null;
    [SerializeField] GameObject roadUnselectedButton = null;

    /// <summary>
    /// These lists stay null until Init runs. Each entry belongs to this popup until the close
    /// button hands it back to the pooler.
    /// </summary>
    private List<BallMarketItem> ballMarketItems = null;
    private List<RoadMarketItem> roadMarketItems = null;

    [SerializeField] TextMeshProUGUI rubyAmountText = null;

    void OnEnable()
    {

        // This subscription is paired with the removal in OnDisable, so the label listens only
        // while the popup is enabled.
        SJUserDataManager.Instance.OnCurrencyUpdate += UpdateCurrency;
    }

    /// <summary>
    /// Updates total ruby amount info
    /// </summary>
    /// <param name="val">New amount of rubies</param>
    void UpdateCurrency(double val)
    {
        // The double is cast to float and rounded to the nearest whole number, so 12.6 shows as
        // 13. Mathf.RoundToInt sends an exact .5 to the even neighbour, so 2.5 shows as 2.
        rubyAmountText.text = Mathf.RoundToInt((float)val).ToString();
    }

    void OnDisable()
    {
        // The manager instance is checked for null before unsubscribing, since it can be gone when
        // this runs.
        if (SJUserDataManager.Instance != null)
        {
            SJUserDataManager.Instance.OnCurrencyUpdate -= UpdateCurrency;
        }
    }

    /// <summary>
    /// Initializes marketplace
    /// </summary>
    public void Init()
    {
        // The label is set from the current balance here rather than waiting for a currency event.
        UpdateCurrency(SJUserDataManager.Instance.Currency);

        // Setup ball market
        ballMarketItems = new List<BallMarketItem>();
        List<BallType> bMarketList = MarketManager.Instance.BallTypeMarketList;
        foreach (BallType bConfig in bMarketList)
        {
            BallMarketItem temp = ObjectPooler.Instance.GetPooledObject<BallMarketItem>();
            temp.Market = this;
            temp.Initialize(bConfig);
            ballMarketItems.Add(temp);
            // Passing false keeps the item's local values when it moves under the content parent.
            // The scale is then forced back to one.
            temp.transform.SetParent(ballsMarketContent, false);
            temp.transform.localScale = Vector3.one;
        }

        // Setup road market
        roadMarketItems = new List<RoadMarketItem>();
        List<RoadPattern> rMarketList = MarketManager.Instance.RoadPatternMarketList;
        foreach (RoadPattern rConfig in rMarketList)
        {
            RoadMarketItem temp = ObjectPooler.Instance.GetPooledObject<RoadMarketItem>();
            temp.Market = this;
            temp.Initialize(rConfig);
            roadMarketItems.Add(temp);
            temp.transform.SetParent(roadMarketContent, false);
            temp.transform.localScale = Vector3.one;
        }
        // Only the road root is hidden, so the ball list shows only if its root is already active.
        // The tab buttons are left as they are.
        roadMarketRoot.SetActive(false);
    }

    /// <summary>
    /// Refresh all items in the marketplace
    /// </summary>
    public void RefreshMarket()
    {
        // Each item's RefreshUI runs; the lists would be null without an earlier Init.
        foreach (BallMarketItem marketItem in ballMarketItems)
        {
            marketItem.RefreshUI();
        }
        foreach (RoadMarketItem marketItem in roadMarketItems)
        {
            marketItem.RefreshUI();
        }
    }

    /// <summary>
    /// Closes current popup
    /// </summary>
    public void OnCloseButtonPress()
    {
        foreach (BallMarketItem marketItem in ballMarketItems)
        {
            // Items move back under the pooler's transform before they are deactivated. This
            // leaves the content parents free of them before the next Init adds items again.
            marketItem.transform.SetParent(ObjectPooler.Instance.transform);
            marketItem.Deactivate();
        }
        foreach (RoadMarketItem marketItem in roadMarketItems)
        {
            marketItem.transform.SetParent(ObjectPooler.Instance.transform);
            marketItem.Deactivate();
        }
        // Close runs only after all pooled items have been handed back.
        Close();
    }

    /// <summary>
    ///  ball button pressed
    /// </summary>
    public void OnBallButtonPress()
    {
        ActivateMarket(isBall: true);
    }

    /// <summary>
    /// Road button pressed
    /// </summary>
    public void OnRoadButtonPress()
    {
        ActivateMarket(isBall: false);
    }

    /// <summary>
    /// Activate corresponding market
    /// </summary>
    /// <param name="isBall">is it balls market?</param>
    private void ActivateMarket(bool isBall)
    {
        // Setup buttons
        ballSelectedButton.SetActive(isBall);
        ballUnselectedButton.SetActive(!isBall);
        roadSelectedButton.SetActive(!isBall);
        roadUnselectedButton.SetActive(isBall);

        // Setup markets
        ballsMarketRoot.SetActive(isBall);
        roadMarketRoot.SetActive(!isBall);
    }

    /// <summary>
    /// Start and Update are empty.
    /// </summary>
    void Start()
    {
    }

    void Update()
    {
    }

}
