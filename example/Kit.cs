using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Builds scene objects in code, as the example host has no scene files. Art is a blank
/// placeholder: sprites and materials carry only a name, clips a name and a length.
/// </summary>
public static class Kit
{
    public static GameObject Obj(string name, Transform parent = null, bool active = true)
    {
        var gameObject = new GameObject(name);
        if (parent != null)
            gameObject.transform.SetParent(parent, false);
        if (!active)
            gameObject.SetActive(false);
        return gameObject;
    }

    /// <summary>A user interface object: its transform is a RectTransform.</summary>
    public static GameObject Panel(string name, Transform parent = null, bool active = true)
    {
        var gameObject = new GameObject(name, typeof(RectTransform));
        if (parent != null)
            gameObject.transform.SetParent(parent, false);
        if (!active)
            gameObject.SetActive(false);
        return gameObject;
    }

    public static T Add<T>(string name, Transform parent = null, bool active = true) where T : Component
    {
        return Obj(name, parent, active).AddComponent<T>();
    }

    public static Text Text(string name, Transform parent, string text = "", bool active = true)
    {
        var component = Panel(name, parent, active).AddComponent<Text>();
        component.text = text;
        return component;
    }

    public static Image Image(string name, Transform parent, bool active = true)
    {
        return Panel(name, parent, active).AddComponent<Image>();
    }

    /// <summary>A button named after the method it calls, as the player's click command finds it.</summary>
    public static Button Button(string name, Transform parent, UnityAction onClick, bool active = true)
    {
        var gameObject = Panel(name, parent, active);
        gameObject.AddComponent<Image>();
        var button = gameObject.AddComponent<Button>();
        button.onClick.AddListener(onClick);
        return button;
    }

    public static Animation Animation(string name, Transform parent, bool active = true)
    {
        return Panel(name, parent, active).AddComponent<Animation>();
    }

    public static AudioClip Clip(string name, float length)
    {
        return AudioClip.Create(name, length);
    }

    public static AnimationClip AnimClip(string name, float length)
    {
        return AnimationClip.Create(name, length);
    }

    public static Sprite Sprite(string name)
    {
        return new Sprite { name = name };
    }

    /// <summary>The billing stand-in with the store's 19 SKU ids, in the order Store reads them.</summary>
    public static void Billing()
    {
        string[] ids = { "sku_remove_ads", "sku_cash_1", "sku_cash_2", "sku_cash_3", "sku_cash_4", "sku_gold_1", "sku_gold_2",
            "sku_gold_3", "sku_gold_4", "sku_unlimited_health", "sku_unlimited_arrows", "sku_unlock_all_levels", "sku_unlock_everything",
            "sku_arrows_5", "sku_arrows_15", "sku_arrows_45", "sku_economy_pack", "sku_plus_pack", "sku_mega_pack" };
        var billing = Add<PELDERIXInAppPurchases>("Billing");
        billing.SKUS = new PELDERIXInAppPurchases.SKU[ids.Length];
        for (int i = 0; i < ids.Length; i++)
            billing.SKUS[i] = new PELDERIXInAppPurchases.SKU { ID = ids[i] };
    }

    /// <summary>
    /// The store's 8 in-app rewards (SKUs 1-4 give cash, 5-8 gold) and its five tabs with their
    /// highlighters; returns the buy buttons by SKU index.
    /// </summary>
    public static GameObject[] StoreTabs(Store store, Transform panel)
    {
        int[] rewards = { 10000, 25000, 60000, 150000, 50, 150, 400, 1000 };
        float[] prices = { 0.99f, 1.99f, 4.99f, 9.99f };
        store.allInapps = new Store.InApp[8];
        for (int i = 0; i < 8; i++)
            store.allInapps[i] = new Store.InApp { inAppType = i < 4 ? Store.InAppType.Cash : Store.InAppType.Coins, inAppAmount = prices[i % 4], inAppReward = rewards[i] };

        string[] tabs = { "Cash", "Coins", "Arrows", "Packs", "Offers" };
        var groups = new GameObject[5];
        var highlighters = new GameObject[5];
        for (int i = 0; i < 5; i++)
        {
            int id = i;
            var tab = Button("LoadInAppGroup " + i, panel, () => store.LoadInAppGroup(id));
            highlighters[i] = Image(tabs[i] + "InAppButtonHighlighter", tab.transform, i == 0).gameObject;
            groups[i] = Panel("inAppGroup" + tabs[i], panel, i == 0);
        }
        store.inAppGroupCash = groups[0];
        store.inAppGroupCoins = groups[1];
        store.inAppGroupArrows = groups[2];
        store.inAppGroupPacks = groups[3];
        store.inAppGroupOffers = groups[4];
        store.CashInAppButtonHighlighter = highlighters[0];
        store.CoinsInAppButtonHighlighter = highlighters[1];
        store.ArrowsInAppButtonHighlighter = highlighters[2];
        store.PacksInAppButtonHighlighter = highlighters[3];
        store.OffersInAppButtonHighlighter = highlighters[4];

        // SKU index to its tab: offers (no ads, health, arrows, levels, everything), cash, gold, arrows, packs.
        int[] groupOf = { 4, 0, 0, 0, 0, 1, 1, 1, 1, 4, 4, 4, 4, 2, 2, 2, 3, 3, 3 };
        var buttons = new GameObject[19];
        for (int i = 0; i < 19; i++)
        {
            int id = i;
            buttons[i] = Button("BuyInApp " + i, groups[groupOf[i]].transform, () => store.BuyInApp(id)).gameObject;
        }
        return buttons;
    }
}
