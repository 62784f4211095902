using System;
using GarnoNo;
using UnityEngine;

/// <summary>
/// The player's saved data: gems and the chosen ball and road.
/// </summary>
public class SJUserDataManager : MonoSingleton<SJUserDataManager>
{
    public event Action<double> OnCurrencyUpdate;

    public float Currency
    {
        get { return PlayerPrefs.GetFloat("Currency", 0f); }
        set
        {
            PlayerPrefs.SetFloat("Currency", value);
            OnCurrencyUpdate?.Invoke(value);
        }
    }

    /// <summary>
    /// -1 until the player chooses one.
    /// </summary>
    public int SelectedBall
    {
        get { return PlayerPrefs.GetInt("SelectedBall", -1); }
        set { PlayerPrefs.SetInt("SelectedBall", value); }
    }

    public int SelectedRoad
    {
        get { return PlayerPrefs.GetInt("SelectedRoad", -1); }
        set { PlayerPrefs.SetInt("SelectedRoad", value); }
    }
}
