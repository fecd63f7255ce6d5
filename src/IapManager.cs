using System;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// In-app purchases: a rocket's product unlocks that rocket, the no-ads product turns the
/// interstitials off. The connecting ring shows until the store answers.
/// </summary>
public class IapManager : SingletonMonoBehaviour<IapManager>
{
    #region ### Define ###

    // The no-ads product is the one whose id ends so, as the portal's no-ads button passes it.
    private const string NO_ADS_SUFFIX = ".noads";

    private Action purchaseCallBack;
    private Action restoreCallBack;

    #endregion

    #region ### Callback ###

    /// <summary>
    /// Runs after a paid purchase has been granted.
    /// </summary>
    public void SetPurchaseCallBack(Action callBack)
    {
        purchaseCallBack = callBack;
    }

    /// <summary>
    /// Runs after every restore, whatever the store returned.
    /// </summary>
    public void SetRestoreCallBack(Action callBack)
    {
        restoreCallBack = callBack;
    }

    #endregion

    #region ### Store ###

    public void PurchaseButtonClick(string productId)
    {
        PopUpManager.SetActiveConnectingIAP(true);
        AppStore.Purchase(productId, OnPurchased);
    }

    public void RestoreButtonClick()
    {
        PopUpManager.SetActiveConnectingIAP(true);
        AppStore.Restore(OnRestored);
    }

    /// <summary>
    /// A refused purchase changes nothing and runs no callback.
    /// </summary>
    private void OnPurchased(string productId, bool isPaid)
    {
        PopUpManager.SetActiveConnectingIAP(false);
        if(!isPaid)
            return;

        GrantProduct(productId);
        if(purchaseCallBack != null)
            purchaseCallBack();
    }

    private void OnRestored(string[] productIds)
    {
        PopUpManager.SetActiveConnectingIAP(false);
        if(productIds != null)
        {
            foreach(var productId in productIds)
                GrantProduct(productId);
        }

        if(restoreCallBack != null)
            restoreCallBack();
    }

    /// <summary>
    /// Unlocks the rocket whose IAP_ID the product is, or turns the interstitials off for the no-ads
    /// product, and saves.
    /// </summary>
    private void GrantProduct(string productId)
    {
        if(productId.EndsWith(NO_ADS_SUFFIX, StringComparison.Ordinal))
        {
            DataManager.SetNoAds(true);
            DataManager.Save();
            return;
        }

        for(int i = 0; i < RocketManager.Length; i++)
        {
            if(RocketManager.GetData(i).IAP_ID != productId)
                continue;

            DataManager.UnlockRocket(i, true);
            DataManager.Save();
            return;
        }
    }

    #endregion
}
