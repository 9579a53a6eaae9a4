using UnityEngine;

public class MenuManager : MonoBehaviour
{
    public string NoAdsProductID;

    /// <summary>
    /// The mode buttons pass Challenge, Arcade, TimeAttack, NotMiss or Tut; LevelManager.Start reads it.
    /// </summary>
    public void btnPlay(string mode)
    {
        PlayerPrefs.SetString("Mode", mode);
        Application.LoadLevel("GamePlay");
    }

    public void btnNoAds()
    {
        Singleton<StoreManager>.Instance.BuyNonConsumable(NoAdsProductID, null);
    }
}
