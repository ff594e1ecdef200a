// Stand-in for the in-app billing service: a store that answers every purchase unpaid. Only a
// test's own code may make it answer paid, through AnswerPaidForTests; no command, setting or
// scene sets that.
using System;
using UnityEngine;

/// <summary>Told how a purchase ended.</summary>
public interface IGSSInAppPurchases
{
    void PurchaseSuccessful(string sku);
    void PurchaseFailed(string sku);
}

/// <summary>
/// The billing object, a root object of its own in the scene, which sets SKUS. The first one to
/// wake becomes `instance` and is kept across scene loads; later copies remove themselves.
/// </summary>
public class PELDERIXInAppPurchases : MonoBehaviour
{
    [Serializable]
    public class SKU
    {
        public string ID;
    }

    public SKU[] SKUS;

    public static PELDERIXInAppPurchases instance;

    /// <summary>For tests only: when true the store answers paid. Tests set it and clear it
    /// themselves.</summary>
    public static bool AnswerPaidForTests;

    void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>Asks the store for `sku`; the answer goes to `listener` at once.</summary>
    public static void PurchaseItem(string sku, IGSSInAppPurchases listener)
    {
        if (AnswerPaidForTests)
        {
            Debug.Log("Purchase " + sku + ": paid");
            listener.PurchaseSuccessful(sku);
        }
        else
        {
            Debug.Log("Purchase " + sku + ": not paid");
            listener.PurchaseFailed(sku);
        }
    }
}
