/*
 * Sells in-app items and applies what each purchase grants. A button calls BuyInApp with an index
 * into the purchase helper's SKU list and passes this object as the callback. PurchaseSuccessful
 * then matches the returned SKU against that list by position and grants the item. Whether
 * EconomyManager.instance exists decides the route. With it, cash and coins go through its
 * animations and bought arrows are stored in Constants; without it, counters change directly and
 * arrows go to the current weapon.
 */
using UnityEngine;
using System;

public class Store : MonoBehaviour, IGSSInAppPurchases
{
    public enum InAppType { Cash, Coins, RemoveAds, UnlockAllLevels }
    [Serializable]
    public class InApp
    {
        public Store.InAppType inAppType;
        public float inAppAmount;
        public int inAppReward;
    }
    [SerializeField]
    public InApp[] allInapps;
    public GameObject inAppGroupCash, inAppGroupCoins, inAppGroupArrows, inAppGroupPacks, inAppGroupOffers;
    public GameObject CashInAppButtonHighlighter, CoinsInAppButtonHighlighter, ArrowsInAppButtonHighlighter, PacksInAppButtonHighlighter, OffersInAppButtonHighlighter;

    public static Store instance;
    void Awake()
    {
        instance = this;
    }
    public void BuyInApp(int inAppID)
    {
        if (SoundManager.instance != null)
        {
            SoundManager.instance.buttonClickSound();
        }
        PELDERIXInAppPurchases.PurchaseItem(PELDERIXInAppPurchases.instance.SKUS[inAppID].ID, this);
    }

    /// <summary>
    /// Each branch compares against one SKU position, so the order of SKUS must match these
    /// branches. A SKU that matches no branch grants nothing but still refreshes the buttons.
    /// </summary>
    public void PurchaseSuccessful(string sku)
    {
        if (sku.Equals(PELDERIXInAppPurchases.instance.SKUS[0].ID))
        {
            CustomAnalytics.logDesignEvent("[INAPP] Remove Ads Successful");
            ConsoliGSSUtills.removeAds();

            if (EconomyManager.instance != null)
                EconomyManager.instance.economyUI.removeAdsButton.gameObject.SetActive(false);
        }
        else if (sku.Equals(PELDERIXInAppPurchases.instance.SKUS[1].ID))
        {
            CustomAnalytics.logDesignEvent("[INAPP] Cash First Successful");
            // SKU positions 1 to 8 map to allInapps entries 0 to 7, one below the SKU position.
            UpdateInventory(0);
        }
        else if (sku.Equals(PELDERIXInAppPurchases.instance.SKUS[2].ID))
        {
            CustomAnalytics.logDesignEvent("[INAPP] Cash Second Successful");
            UpdateInventory(1);
        }
        else if (sku.Equals(PELDERIXInAppPurchases.instance.SKUS[3].ID))
        {
            CustomAnalytics.logDesignEvent("[INAPP] Cash Third Successful");
            UpdateInventory(2);
        }
        else if (sku.Equals(PELDERIXInAppPurchases.instance.SKUS[4].ID))
        {
            CustomAnalytics.logDesignEvent("[INAPP] Cash Fourth Successful");
            UpdateInventory(3);
        }
        else if (sku.Equals(PELDERIXInAppPurchases.instance.SKUS[5].ID))
        {
            CustomAnalytics.logDesignEvent("[INAPP] Gold First Successful");
            UpdateInventory(4);
        }
        else if (sku.Equals(PELDERIXInAppPurchases.instance.SKUS[6].ID))
        {
            CustomAnalytics.logDesignEvent("[INAPP] Gold Second Successful");
            UpdateInventory(5);
        }
        else if (sku.Equals(PELDERIXInAppPurchases.instance.SKUS[7].ID))
        {
            CustomAnalytics.logDesignEvent("[INAPP] Gold Third Successful");
            UpdateInventory(6);
        }
        else if (sku.Equals(PELDERIXInAppPurchases.instance.SKUS[8].ID))
        {
            CustomAnalytics.logDesignEvent("[INAPP] Gold Fourth Successful");
            UpdateInventory(7);
        }
        else if (sku.Equals(PELDERIXInAppPurchases.instance.SKUS[9].ID))
        {
            CustomAnalytics.logDesignEvent("[INAPP] Unlimited Health Successful");
            Constants.SetUnlimitedHealth(1);
        }
        else if (sku.Equals(PELDERIXInAppPurchases.instance.SKUS[10].ID))
        {
            CustomAnalytics.logDesignEvent("[INAPP] Unlimited Arrows Successful");
            Constants.SetUnlimitedArrows(1);
        }
        else if (sku.Equals(PELDERIXInAppPurchases.instance.SKUS[11].ID))
        {
            CustomAnalytics.logDesignEvent("[INAPP] Unlock All Levels Successful");
            LevelsManager();
        }
        else if (sku.Equals(PELDERIXInAppPurchases.instance.SKUS[12].ID))
        {
            // Gives 135 arrows and 77000 cash on top of the unlocks.
            CustomAnalytics.logDesignEvent("[INAPP] Unlock Everything Successful");
            AddArrows(135);
            AddCash(77000);
            UnlockEveryThing();
        }
        else if (sku.Equals(PELDERIXInAppPurchases.instance.SKUS[13].ID))
        {
            CustomAnalytics.logDesignEvent("[INAPP] 5 Arrows");
            AddArrows(5);
        }
        else if (sku.Equals(PELDERIXInAppPurchases.instance.SKUS[14].ID))
        {
            CustomAnalytics.logDesignEvent("[INAPP] 15 Arrows");
            AddArrows(15);
        }
        else if (sku.Equals(PELDERIXInAppPurchases.instance.SKUS[15].ID))
        {
            CustomAnalytics.logDesignEvent("[INAPP] 45 Arrows");
            AddArrows(45);
        }
        else if (sku.Equals(PELDERIXInAppPurchases.instance.SKUS[16].ID))
        {
            CustomAnalytics.logDesignEvent("[INAPP] Economy Pack");
            AddArrows(5);
            AddCash(5000);
        }
        else if (sku.Equals(PELDERIXInAppPurchases.instance.SKUS[17].ID))
        {
            CustomAnalytics.logDesignEvent("[INAPP] Plus Pack");
            AddArrows(15);
            AddCash(12000);
        }
        else if (sku.Equals(PELDERIXInAppPurchases.instance.SKUS[18].ID))
        {
            CustomAnalytics.logDesignEvent("[INAPP] Mega Pack");
            AddArrows(50);
            AddCash(60000);
        }

        // In the menu, EconomyManager refreshes its buttons; during a level, Objective.instance
        // does.
        if (EconomyManager.instance != null)
            EconomyManager.instance.StoreButtonsManager();
        else
            Objective.instance.ManageStoreButtons();
    }

    public void PurchaseFailed(string sku)
    {
        CustomAnalytics.logDesignEvent("In App Purchase Failed " + sku);
    }

    /// <summary>
    /// Grants all eight currency packs, sets the health, arrows and everything flags, unlocks every
    /// bow listed by EconomyManager, and then unlocks all levels. The bow loop runs only while
    /// EconomyManager exists, so during a level no weapon lock status is written.
    /// </summary>
    void UnlockEveryThing()
    {
        ConsoliGSSUtills.removeAds();
        if (EconomyManager.instance != null)
            EconomyManager.instance.economyUI.removeAdsButton.gameObject.SetActive(false);

        for (int i = 0; i < 8; i++)
            UpdateInventory(i);

        Constants.SetUnlimitedHealth(1);
        Constants.SetUnlimitedArrows(1);
        Constants.SetUnlockEverything(1);

        for (int i = 0; EconomyManager.instance != null && i < EconomyManager.instance.bowEconomy.Length; i++)
        {
            if (EconomyManager.instance != null)
                EconomyManager.instance.bowEconomy[i].isUnlocked = true;
            Constants.SetWeaponLockStatus(0, i, 1);
        }
        LevelsManager();
    }
    /// <summary>
    /// Sets unlocked levels and chapters to their totals. In the menu it also refreshes the level
    /// cards and reopens the level-selection screen if that screen is showing.
    /// </summary>
    void LevelsManager()
    {
        Constants.SetUnlockedLevels(Constants.GetTotalLevels());
        Constants.SetUnlockedChapters(Constants.GetTotalChapters());

        if (EconomyManager.instance != null)
        {
            EconomyManager.instance.RefreshLevelCardData();
            if (Menu.instance.LevelSelection.activeInHierarchy)
                EconomyManager.instance.OpenLevelSelectionScene();
        }
    }

    /// <summary>
    /// Cash-type packs add to the coins counter and Coins-type packs to the gold counter.
    /// EconomyManager animates the change when present; otherwise the value is written to Constants
    /// directly.
    /// </summary>
    void UpdateInventory(int id)
    {

        if (EconomyManager.instance != null)
        {
            if (allInapps[id].inAppType == InAppType.Cash)
                EconomyManager.instance.AddCashAnimation(allInapps[id].inAppReward);
            else if (allInapps[id].inAppType == InAppType.Coins)
                EconomyManager.instance.AddCoinsAnimation(allInapps[id].inAppReward);
        }
        else
        {
            if (allInapps[id].inAppType == InAppType.Cash)
                Constants.SetCoins(Constants.GetCoins() + allInapps[id].inAppReward);
            else if (allInapps[id].inAppType == InAppType.Coins)
                Constants.SetGold(Constants.GetGold() + allInapps[id].inAppReward);
        }
    }

    void AddCash(int amount)
    {
        if (EconomyManager.instance != null)
            EconomyManager.instance.AddCashAnimation(amount);
        else
            Constants.SetCoins(Constants.GetCoins() + amount);
    }
    void AddCoin(int amount)
    {
        if (EconomyManager.instance != null)
            EconomyManager.instance.AddCoinsAnimation(amount);
        else
            Constants.SetGold(Constants.GetGold() + amount);
    }
    /// <summary>
    /// In the menu, bought arrows are banked in Constants; in a level, they are added to the
    /// current weapon's ammo. With neither present, nothing changes.
    /// </summary>
    void AddArrows(int amount)
    {
        if (EconomyManager.instance != null)
            Constants.SetInAppArrows(Constants.GetInAppArrows() + amount);
        else if (LevelModel.instance != null)
            LevelModel.instance.currentWeapon.ammo += amount;
    }

    /// <summary>
    /// Store tabs 0 to 4 are cash, coins, arrows, packs and offers. Exactly one group and its
    /// highlighter are active, and any other ID hides them all.
    /// </summary>
    public void LoadInAppGroup(int groupID)
    {
        inAppGroupCash.SetActive(groupID == 0);
        CashInAppButtonHighlighter.SetActive(groupID == 0);

        inAppGroupCoins.SetActive(groupID == 1);
        CoinsInAppButtonHighlighter.SetActive(groupID == 1);

        inAppGroupArrows.SetActive(groupID == 2);
        ArrowsInAppButtonHighlighter.SetActive(groupID == 2);

        inAppGroupPacks.SetActive(groupID == 3);
        PacksInAppButtonHighlighter.SetActive(groupID == 3);

        inAppGroupOffers.SetActive(groupID == 4);
        OffersInAppButtonHighlighter.SetActive(groupID == 4);
    }
}
