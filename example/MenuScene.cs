/*
 * Builds the menu scene in code. Build creates the manager components and fills the SoundManager
 * clips, the TimeManagement values and a fresh EconomyUI holder. It then builds the canvases and
 * hands the same Menu, EconomyManager and EconomyUI to the helper builders, so each helper fills
 * the fields for its own screen. The helpers build the upgrades screen (three bows and two arrows
 * with their upgrade tiers), the seven-day bonus panel, the store tabs and a separate
 * level-selection canvas whose twelve cards get their objectives from SetCards. P and T are
 * shorthands that return the new panel's Transform or the new Text.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Scene 1, the menu, built in code. The managers are made first, in the order their Awake and
/// OnEnable read each other (time before economy before menu); the user interface follows, with
/// every hierarchy the scripts walk by GetChild built as they walk it.
/// </summary>
public static class MenuScene
{
    public static void Build()
    {
        // Kit.Billing runs between the TimeManagement and EconomyManager additions, so the billing
        // object exists before the economy manager, daily bonus and store are added.
        var sound = Kit.Add<SoundManager>("SoundManager");
        var time = Kit.Add<TimeManagement>("TimeManagement");
        Kit.Billing();
        var economy = Kit.Add<EconomyManager>("EconomyManager");
        var menu = Kit.Add<Menu>("Menu");
        var bonus = Kit.Add<DailyBonus>("DailyBonus");
        var store = Kit.Add<Store>("Store");
        Kit.Add<FPSDisplay>("FPSDisplay");

        // Each clip is named and given a float, from 0.2 for ButtonClick up to 120 for
        // GameplayMusic.
        sound.MM = Kit.Clip("MenuMusic", 95f);
        sound.GP = Kit.Clip("GameplayMusic", 120f);
        sound.buttonClick = Kit.Clip("ButtonClick", 0.2f);
        sound.enemyDeath = Kit.Clip("EnemyDeath", 1f);
        sound.levelFail = Kit.Clip("LevelFail", 2f);
        sound.levelComplete = Kit.Clip("LevelComplete", 2f);
        sound.beep = Kit.Clip("Beep", 0.3f);
        sound.typing = Kit.Clip("Typing", 1.5f);
        sound.whooshSoundClip = Kit.Clip("Whoosh", 0.5f);
        sound.coinAddSoundClip = Kit.Clip("CoinAdd", 0.8f);
        sound.cashAddSoundClip = Kit.Clip("CashAdd", 0.8f);
        sound.powerAddSoundClip = Kit.Clip("PowerAdd", 0.8f);
        sound.weaponUnlockSoundClip = Kit.Clip("WeaponUnlock", 1f);
        sound.chapterUnlockSoundClip = Kit.Clip("ChapterUnlock", 1.5f);
        sound.weaponEquipSoundClip = Kit.Clip("WeaponEquip", 0.5f);
        sound.droneDestruction = Kit.Clip("DroneDestruction", 1.2f);

        time.PowerRefillTime = 2;
        time.chapterUnlockTime = 30;

        // EconomyUI is created with new and assigned to the manager before any of its fields are
        // set. The later builders write into this same instance, so the manager sees every
        // reference they fill in.
        var ui = new EconomyManager.EconomyUI();
        economy.economyUI = ui;
        // PlayerData is added to the economy manager's own GameObject rather than to an object of
        // its own.
        economy.playerData = economy.gameObject.AddComponent<PlayerData>();

        // The environment stands for a prefab asset: kept under an inactive root, cloned by Menu.
        var prefabs = Kit.Obj("Prefabs", null, false);
        menu.Environment = Kit.Obj("Environment", prefabs.transform);

        // The 3D views of the upgrades screen: one bow model turns on RotationHelper.
        var weaponCamera = Kit.Obj("weaponCamera", null, false);
        var bowView = Kit.Obj("BowView", weaponCamera.transform);
        var rotation = bowView.AddComponent<RotationHelper>();
        rotation.duration = 4f;
        rotation.rotation = 360;
        // ArrowView starts inactive while BowView is active, which matches the bow tab being shown
        // first in BuildUpgrades.
        var arrowView = Kit.Obj("ArrowView", weaponCamera.transform, false);
        menu.weaponCamera = weaponCamera;

        // Main canvas: top bar, main menu, dialogs, upgrades, store.
        var canvas = P("Canvas", null);
        menu.thisCanvas = canvas.gameObject;
        var top = P("TopBar", canvas);
        ui.CashText = T("CashText", top);
        ui.GoldCoinsText = T("GoldCoinsText", top);
        ui.userLevelText = T("userLevelText", top);
        ui.userLevelProgress = Kit.Image("userLevelProgress", top);
        ui.userPowerFiller = Kit.Image("userPowerFiller", top);
        ui.userPowerBatteryText = T("userPowerBatteryText", top);
        ui.powerTimerText = T("powerTimerText", top);
        Kit.Button("PowerUIManager", top, menu.PowerUIManager);
        // The three animators start inactive. Each amount text below is parented under its
        // animator, so the text appears and disappears with it.
        menu.powerAnimator = Kit.Animation("powerAnimator", top, false);
        menu.cashAddAnimator = Kit.Animation("cashAddAnimator", top, false);
        ui.cashToAddText = T("cashToAddText", menu.cashAddAnimator.transform);
        menu.coinAddAnimator = Kit.Animation("coinAddAnimator", top, false);
        ui.goldCoinsToAddText = T("goldCoinsToAddText", menu.coinAddAnimator.transform);
        // The feedback text starts hidden. Its own object gets the Animation component that the
        // menu plays on it.
        ui.feedbackActionText = T("feedbackActionText", top, "", false);
        menu.FeedbackAnimationComponent = ui.feedbackActionText.gameObject.AddComponent<Animation>();

        // The AnimClip lengths are 1 second for each add animation, 1.5 for feedback and 2 for the
        // feedback on the other canvas.
        menu.powerAddAnimation = Kit.AnimClip("PowerAdd", 1f);
        menu.coinAddAnimation = Kit.AnimClip("CoinAdd", 1f);
        menu.cashAddAnimation = Kit.AnimClip("CashAdd", 1f);
        menu.feedbackAnimation = Kit.AnimClip("Feedback", 1.5f);
        menu.feedbackAnimationOtherCanvas = Kit.AnimClip("FeedbackOtherCanvas", 2f);
        menu.toggleOnSprite = Kit.Sprite("ToggleOn");
        menu.toggleOffSprite = Kit.Sprite("ToggleOff");

        var main = P("MainMenu", canvas);
        menu.MainMenu = main.gameObject;
        Kit.Button("GoToLevelSelection", main, menu.GoToLevelSelection);
        Kit.Button("GoToUpgrades", main, menu.GoToUpgrades);
        Kit.Button("RateButton", main, menu.RateButton);
        Kit.Button("MoreGamesButton", main, menu.MoreGamesButton);

        var settings = P("Settings", canvas, false);
        menu.Settings = settings.gameObject;
        // The settings opener lives on the main menu, not inside Settings. Its lambda captures the
        // settings panel so ObjectEnabler receives that exact object.
        Kit.Button("ObjectEnabler Settings", main, () => menu.ObjectEnabler(settings.gameObject));
        menu.musicImage = Kit.Button("Music", settings, menu.Music).GetComponent<Image>();
        menu.soundImage = Kit.Button("Sound", settings, menu.Sound).GetComponent<Image>();
        Kit.Button("PrivacyLink", settings, menu.PrivacyLink);
        // Closer puts the close button inside the panel itself, so the button hides together with
        // the panel it closes.
        Closer(menu, settings);

        var power = P("UserPowerUI", canvas, false);
        menu.UserPowerUI = power.gameObject;
        // These buttons call the EconomyManager directly rather than going through Menu.
        Kit.Button("GetUserPowerWithCoins", power, economy.GetUserPowerWithCoins);
        Kit.Button("GetUserPowerFull", power, economy.GetUserPowerFull);
        Kit.Button("WatchVideoToGetUserPower", power, economy.WatchVideoToGetUserPower);
        Closer(menu, power);

        // This dialog gets no Closer. It is left only through Ignore or the jump to upgrades.
        var required = P("requiredWeaponDialog", canvas, false);
        ui.requiredWeaponDialog = required.gameObject;
        ui.requiredWeaponHeadingText = T("requiredWeaponHeadingText", required);
        ui.requiredWeaponText = T("requiredWeaponText", required);
        Kit.Button("Ignore", required, menu.Ignore);
        Kit.Button("GoToUpgradeFromRequiredWeaponDialog", required, menu.GoToUpgradeFromRequiredWeaponDialog);

        // Loading starts hidden with fixed text. Only its GameObject is kept on the menu.
        menu.Loading = P("Loading", canvas, false).gameObject;
        T("LoadingText", menu.Loading.transform, "LOADING...");

        // bowView and arrowView are passed in so that each weapon model is parented under the
        // matching 3D view.
        BuildUpgrades(menu, economy, ui, canvas, bowView.transform, arrowView.transform);
        BuildDailyBonus(menu, bonus, canvas);
        // The top bar is passed in so the store's opener button sits in the top bar while the
        // store panel sits under the canvas.
        BuildStore(menu, store, ui, canvas, top);

        // The other canvas shows the chapter unlock message.
        var effect = P("EffectCanvas", null, false);
        // The effect canvas is a separate inactive root with no parent, like the level selection
        // built next.
        menu.anotherCanvas = effect.gameObject;
        ui.feedbackActionTextOtherCanvas = T("feedbackActionTextOtherCanvas", effect, "", false);
        menu.FeedbackAnimationComponentOtherCanvas = ui.feedbackActionTextOtherCanvas.gameObject.AddComponent<Animation>();

        // The level selection is a canvas of its own, so it stays up while the unlock effect
        // swaps the main canvas out.
        BuildLevelSelection(menu, economy, ui);
    }

    /// <summary>
    /// Fills the upgrades screen: a side bar with the bow panel (active) and the arrow panel
    /// (inactive), buy and equip buttons, and the tab images. It also creates one BowEconomy per
    /// bow and one ArrowEconomy per arrow as children of the economy manager, each with its upgrade
    /// tiers and a model object under the given view.
    /// </summary>
    static void BuildUpgrades(Menu menu, EconomyManager economy, EconomyManager.EconomyUI ui, Transform canvas, Transform bowView, Transform arrowView)
    {
        var upgrades = P("Upgrades", canvas, false);
        menu.Upgrades = upgrades.gameObject;
        var inventory = P("InventoryUpgrades", upgrades);
        menu.InventoryUpgrades = inventory.gameObject;
        // The cast throws InvalidCastException if the panel Kit creates does not carry a
        // RectTransform.
        ui.upgradeSideBar = (RectTransform)P("upgradeSideBar", inventory);
        ui.bowNameText = T("bowNameText", ui.upgradeSideBar);

        var bowUI = P("bowEconomyUI", ui.upgradeSideBar);
        ui.bowEconomyUI = bowUI.gameObject;
        ui.bowStatusText = T("bowStatusText", bowUI);
        ui.bowAttackFiller = Kit.Image("bowAttackFiller", bowUI);
        ui.bowSpeedFiller = Kit.Image("bowSpeedFiller", bowUI);
        ui.bowStabilityFiller = Kit.Image("bowStabilityFiller", bowUI);
        ui.bowConvergentFiller = Kit.Image("bowConvergentFiller", bowUI);
        ui.bowPowerFiller = Kit.Image("bowPowerFiller", bowUI);
        ui.bowAttackUpgradeFiller = Kit.Image("bowAttackUpgradeFiller", bowUI);
        ui.bowSpeedUpgradeFiller = Kit.Image("bowSpeedUpgradeFiller", bowUI);
        ui.bowStabilityUpgradeFiller = Kit.Image("bowStabilityUpgradeFiller", bowUI);
        ui.bowConvergentUpgradeFiller = Kit.Image("bowConvergentUpgradeFiller", bowUI);
        ui.NextBowButton = Kit.Button("NextBow", bowUI, economy.NextBow).gameObject;
        ui.PreviousBowButton = Kit.Button("PreviousBow", bowUI, economy.PreviousBow).gameObject;

        var arrowUI = P("arrowEconomyUI", ui.upgradeSideBar, false);
        ui.arrowEconomyUI = arrowUI.gameObject;
        ui.arrowNameText = T("arrowNameText", arrowUI);
        ui.arrowStatusText = T("arrowStatusText", arrowUI);
        ui.arrowDescriptionHeadingText = T("arrowDescriptionHeadingText", arrowUI);
        ui.arrowDescriptionText = T("arrowDescriptionText", arrowUI);
        ui.arrowAttackFiller = Kit.Image("arrowAttackFiller", arrowUI);
        ui.arrowCriticalFiller = Kit.Image("arrowCriticalFiller", arrowUI);
        ui.arrowAttackUpgradeFiller = Kit.Image("arrowAttackUpgradeFiller", arrowUI);
        ui.arrowCriticalUpgradeFiller = Kit.Image("arrowCriticalUpgradeFiller", arrowUI);
        // id copies i because a C# for-loop variable is shared across iterations. Without the
        // copy, both buttons would call ChangeArrow(2).
        for (int i = 0; i < 2; i++)
        {
            int id = i;
            Kit.Button("ChangeArrow " + i, arrowUI, () => economy.ChangeArrow(id));
        }

        ui.bowLockImage = Kit.Image("bowLockImage", upgrades).gameObject;
        var bowButtons = P("bowButtons", upgrades);
        ui.bowButtons = bowButtons.gameObject;
        // Each price or upgrade text is a child of its buy button, so it sits on that button.
        ui.bowUnlockPriceText = T("bowUnlockPriceText", Kit.Button("BuyBow", bowButtons, economy.BuyBow).transform);
        ui.bowUpgradeText = T("bowUpgradeText", Kit.Button("BuyBowUpgrade", bowButtons, economy.BuyBowUpgrade).transform);
        ui.equipButton = Kit.Button("SetCurrentBow", bowButtons, economy.SetCurrentBow);
        var arrowButtons = P("arrowButtons", upgrades, false);
        ui.arrowButtons = arrowButtons.gameObject;
        ui.arrowUnlockPriceText = T("arrowUnlockPriceText", Kit.Button("BuyArrow", arrowButtons, economy.BuyArrow).transform);
        ui.arrowUpgradeText = T("arrowUpgradeText", Kit.Button("BuyArrowUpgrade", arrowButtons, economy.BuyArrowUpgrade).transform);

        ui.weaponBowImage = Kit.Button("EnableBow", upgrades, economy.EnableBow).GetComponent<Image>();
        ui.weaponArrowImage = Kit.Button("EnableArrow", upgrades, economy.EnableArrow).GetComponent<Image>();
        ui.weaponBowOnSprite = Kit.Sprite("BowTabOn");
        ui.weaponBowOffSprite = Kit.Sprite("BowTabOff");
        ui.weaponArrowOnSprite = Kit.Sprite("ArrowTabOn");
        ui.weaponArrowOffSprite = Kit.Sprite("ArrowTabOff");
        // The starting sprites show the bow tab on and the arrow tab off, matching the bow panel
        // and bow buttons starting active.
        ui.weaponBowImage.sprite = ui.weaponBowOnSprite;
        ui.weaponArrowImage.sprite = ui.weaponArrowOffSprite;
        ui.weaponShineEffect = Kit.Image("weaponShineEffect", upgrades, false).gameObject;
        Kit.Button("BackFromUpgrades", upgrades, menu.BackFromUpgrades);

        // Bows: the first free; stats on a 0..1000 scale, power 0..1.
        string[] bowNames = { "Wooden Bow", "Hunter Bow", "Compound Bow" };
        // Stats grow linearly with the index. The Compound Bow (i = 2) gets attack 600, speed 600,
        // stability 650, convergent 700 and power 0.8, all within the stated scales.
        int[] bowPrices = { 0, 3000, 8000 };
        economy.bowEconomy = new BowEconomy[3];
        for (int i = 0; i < 3; i++)
        {
            var bow = Kit.Add<BowEconomy>("Bow " + i, economy.transform);
            bow.WeaponName = bowNames[i];
            bow.bowUnlockPrice = bowPrices[i];
            bow.attack = 200 + 200 * i;
            bow.speed = 300 + 150 * i;
            bow.stability = 250 + 200 * i;
            bow.convergent = 200 + 250 * i;
            bow.power = 0.3f + 0.25f * i;
            // Only the first bow starts unlocked, matching its unlock price of 0.
            bow.isUnlocked = i == 0;
            // For the Hunter Bow, i = 1 gives a first cost of 1000, so its three tiers cost 1000,
            // 2000 and 3000 and add 50, 100 and 150.
            bow.upgrades = Upgrades(bow.transform, 3, 500 * (i + 1), 50f);
            // Only model 0 starts active, so the first bow is the one shown on entry.
            bow.bowObject = Kit.Obj("BowModel " + i, bowView, i == 0);
            economy.bowEconomy[i] = bow;
        }

        string[] arrowNames = { "Steel Arrow", "Fire Arrow" };
        economy.arrowEconomy = new ArrowEconomy[2];
        for (int i = 0; i < 2; i++)
        {
            var arrow = Kit.Add<ArrowEconomy>("Arrow " + i, economy.transform);
            arrow.WeaponName = arrowNames[i];
            arrow.WeaponDescriptionHeading = i == 0 ? "Standard" : "Burning";
            arrow.WeaponDescription = i == 0 ? "A plain steel head." : "Sets the target alight.";
            // As with the bows, only the free first arrow starts unlocked.
            arrow.arrowPrice = i == 0 ? 0 : 2500;
            arrow.attack = 150 + 250 * i;
            arrow.critical = 100 + 200 * i;
            arrow.isUnlocked = i == 0;
            // For the Fire Arrow, i = 1 gives a first cost of 800, so its two tiers cost 800 and
            // 1600 and add 60 and 120.
            arrow.upgrades = Upgrades(arrow.transform, 2, 400 * (i + 1), 60f);
            arrow.arrowObject = Kit.Obj("ArrowModel " + i, arrowView, i == 0);
            economy.arrowEconomy[i] = arrow;
        }
    }

    /// <summary>
    /// Makes count Upgrade components under owner. Tier i costs firstCost × (i + 1) and adds amount
    /// × (i + 1), so both grow linearly and are not summed. A count of 0 returns an empty array.
    /// </summary>
    static Upgrade[] Upgrades(Transform owner, int count, int firstCost, float amount)
    {
        var upgrades = new Upgrade[count];
        for (int i = 0; i < count; i++)
        {
            upgrades[i] = Kit.Add<Upgrade>("Upgrade " + i, owner);
            upgrades[i].upgradeCost = firstCost * (i + 1);
            upgrades[i].upgradeAmount = amount * (i + 1);
        }
        return upgrades;
    }

    /// <summary>
    /// Builds the hidden bonus panel with one button per entry in amounts, and records each day's
    /// type, amount and button in dailyBonuses.
    /// </summary>
    static void BuildDailyBonus(Menu menu, DailyBonus bonus, Transform canvas)
    {
        var panel = P("dailyBonusUIObject", canvas, false);
        bonus.dailyBonusUIObject = panel.gameObject;
        bonus.cashImageEffect = Kit.Sprite("CashEffect");
        bonus.goldImageEffect = Kit.Sprite("GoldEffect");
        bonus.cashSprite01 = Kit.Sprite("Cash01");
        bonus.cashSprite02 = Kit.Sprite("Cash02");
        bonus.goldSprite01 = Kit.Sprite("Gold01");
        bonus.goldSprite02 = Kit.Sprite("Gold02");
        // Even indices are cash and odd indices are gold, so day 1 gives 500 cash, day 2 gives 5
        // gold and day 7 gives 5000 cash. The length of this array sets the number of days.
        int[] amounts = { 500, 5, 1000, 10, 2000, 20, 5000 };
        bonus.dailyBonuses = new DailyBonus.Bonus[amounts.Length];
        for (int i = 0; i < amounts.Length; i++)
        {
            // This copy is for the same reason as the arrow loop: each button must pass its own
            // day index to GiveBonus.
            int id = i;
            var button = Kit.Button("GiveBonus " + i, panel, () => bonus.GiveBonus(id));
            // Child 0 the effect image, holding the icon (0), the day (1) and the amount (2).
            var effect = Kit.Image("BonusEffect", button.transform);
            Kit.Image("BonusIcon", effect.transform);
            T("BonusDay", effect.transform, "DAY " + (i + 1));
            T("bonusAmountText", effect.transform);
            bonus.dailyBonuses[i] = new DailyBonus.Bonus
            {
                bonusType = i % 2 == 0 ? DailyBonus.BonusType.Cash : DailyBonus.BonusType.Gold,
                bonusAmount = amounts[i],
                bonusButton = button
            };
        }
        Closer(menu, panel);
    }

    static void BuildStore(Menu menu, Store store, EconomyManager.EconomyUI ui, Transform canvas, Transform top)
    {
        var panel = P("StoreUI", canvas, false);
        Kit.Button("ObjectEnabler StoreUI", top, () => menu.ObjectEnabler(panel.gameObject));
        Closer(menu, panel);

        // StoreTabs must return at least 13 buttons, or the reads at indices 9 to 12 throw
        // IndexOutOfRangeException.
        var buttons = Kit.StoreTabs(store, panel);
        ui.removeAdsButton = buttons[0];
        ui.unlimitedHealthButton = buttons[9];
        ui.unlimitedArrowsButton = buttons[10];
        ui.unlockAllLevelsButton = buttons[11];
        ui.unlockEverythingButton = buttons[12];
    }

    /// <summary>
    /// Builds the level-selection canvas as its own inactive root. It holds three chapter panels,
    /// the twelve level cards and their data, chapter navigation, and the side bar that shows the
    /// selected level's objectives and rewards.
    /// </summary>
    static void BuildLevelSelection(Menu menu, EconomyManager economy, EconomyManager.EconomyUI ui)
    {
        var selection = P("LevelSelection", null, false);
        menu.LevelSelection = selection.gameObject;
        ui.chapterTitleText = T("chapterTitleText", selection);
        ui.chapterEarnedStarsText = T("chapterEarnedStarsText", selection);
        ui.levelCardEmptyStarSprite = Kit.Sprite("CardStarEmpty");
        ui.levelCardFilledStarSprite = Kit.Sprite("CardStarFilled");
        ui.levelObjectiveEmptyStarSprite = Kit.Sprite("ObjectiveStarEmpty");
        ui.levelObjectiveFilledStarSprite = Kit.Sprite("ObjectiveStarFilled");
        ui.threeStarCompletedLevelStatusSprite = Kit.Sprite("ThreeStarStatus");
        ui.lessThanThreeStarCompletedLevelStatusSprite = Kit.Sprite("LessThanThreeStarStatus");
        ui.levelObjectiveCompletedColor = Color.green;
        ui.levelObjectiveIncompleteColor = Color.white;

        // Chapters 1 and 2 hold six cards each under child 0; chapter 3 is coming soon.
        economy.chaptersList = new Chapter[3];
        // There are 12 cards because only the first two chapters get cards, six each.
        economy.levelCards = new LevelCard[12];
        ui.chapterTimerText = new Text[3];
        for (int c = 0; c < 3; c++)
        {
            // Only chapter 1's panel starts active.
            var chapter = Kit.Panel("Chapter " + (c + 1), selection, c == 0).AddComponent<Chapter>();
            chapter.chapterObject = chapter.gameObject;
            // starsRequired is 0, 3 and 6 for chapters 1, 2 and 3.
            chapter.starsRequired = c * 3;
            chapter.isComingSoon = c == 2;
            var cards = P("LevelCards", chapter.transform);
            // The c < 2 test sits in the loop condition, so chapter 3 gets an empty LevelCards
            // panel. Ids run on across chapters, so chapter 2's third card (c = 1, k = 2) is id 8.
            for (int k = 0; c < 2 && k < 6; k++)
            {
                int id = c * 6 + k;
                // Each card's children are, in order: status image, a Stars panel with three
                // stars, a hidden Selection image and a Lock image.
                var card = Kit.Button("ChangeLevelCard " + id, cards, () => economy.ChangeLevelCard(id));
                Kit.Image("levelStatusImage", card.transform);
                var stars = P("Stars", card.transform);
                for (int s = 0; s < 3; s++)
                    Kit.Image("Star " + (s + 1), stars);
                Kit.Image("Selection", card.transform, false);
                Kit.Image("Lock", card.transform);
                economy.levelCards[id] = card.gameObject.AddComponent<LevelCard>();
            }
            // The lock overlay starts hidden and holds this chapter's timer text at the same index
            // c.
            chapter.chapterLockedUIObject = P("chapterLockedUIObject", chapter.transform, false).gameObject;
            ui.chapterTimerText[c] = T("chapterTimerText", chapter.chapterLockedUIObject.transform);
            economy.chaptersList[c] = chapter;
        }
        // This call must come after the loop, because SetCards writes to all twelve LevelCard
        // components and any slot still empty would throw.
        SetCards(economy.levelCards);

        var chapterButtons = P("ChapterButtons", selection);
        ui.PreviousChapterButton = Kit.Button("PreviousChapter", chapterButtons, economy.PreviousChapter).gameObject;
        ui.NextChapterButton = Kit.Button("NextChapter", chapterButtons, economy.NextChapter).gameObject;
        Kit.Button("GoBackToMainMenu", selection, menu.GoBackToMainMenu);

        var bar = P("levelSelectionSideBar", selection);
        ui.levelSelectionSideBar = (RectTransform)bar;
        ui.levelLabelText = T("levelLabelText", bar);
        ui.levelObjectiveDescriptionText = T("levelObjectiveDescriptionText", bar);
        ui.oneStarLevelObjectiveImage = Kit.Image("oneStarLevelObjectiveImage", bar);
        ui.oneStarLevelObjectiveText = T("oneStarLevelObjectiveText", bar);
        ui.twoStarLevelObjectiveImage = Kit.Image("twoStarLevelObjectiveImage", bar);
        ui.twoStarLevelObjectiveText = T("twoStarLevelObjectiveText", bar);
        ui.threeStarLevelObjectiveImage = Kit.Image("threeStarLevelObjectiveImage", bar);
        ui.threeStarLevelObjectiveText = T("threeStarLevelObjectiveText", bar);
        ui.levelCashRewardsText = T("levelCashRewardsText", bar);
        ui.levelGoldRewardsText = T("levelGoldRewardsText", bar);
        ui.userLevelRewardsText = T("userLevelRewardsText", bar);
        ui.levelSelectionPlayButton = Kit.Button("PlayTheGame", bar, menu.PlayTheGame);
    }

    /// <summary>The level cards' data, matching the gameplay scene's level objects by index.</summary>
    static void SetCards(LevelCard[] cards)
    {
        // Fills every card's objectives and rewards. The one-star objective is MissionClear with
        // amount 0 on every card, and card 2 is the only one asking for weapon 1.
        var clear = Objective.ObjectiveCategory.MissionClear;
        var accuracy = Objective.ObjectiveCategory.Accuracy;
        var headshot = Objective.ObjectiveCategory.Headshot;
        var health = Objective.ObjectiveCategory.PlayerHP;
        var time = Objective.ObjectiveCategory.Time;
        Card(cards[0], "Kill both guards at the gate", clear, 0, accuracy, 50, health, 50, 0);
        Card(cards[1], "Learn to aim and shoot", clear, 0, accuracy, 40, health, 40, 0);
        Card(cards[2], "Hunt them down in the dark", clear, 0, headshot, 1, health, 60, 1);
        Card(cards[3], "Clear the camp in time", clear, 0, time, 60, accuracy, 50, 0);
        Card(cards[4], "Break through the gate", clear, 0, headshot, 2, health, 50, 0);
        Card(cards[5], "Hunt the wild ones", clear, 0, accuracy, 60, health, 70, 0);
        Card(cards[6], "Make your only arrow count", clear, 0, accuracy, 100, health, 50, 0);
        Card(cards[7], "Use the traps", clear, 0, health, 80, headshot, 1, 0);
        Card(cards[8], "Clear the night watch", clear, 0, accuracy, 60, health, 60, 0);
        Card(cards[9], "Clear the valley", clear, 0, headshot, 2, health, 70, 0);
        Card(cards[10], "Clear the river camp", clear, 0, accuracy, 70, health, 70, 0);
        Card(cards[11], "Clear the fortress", clear, 0, headshot, 3, health, 80, 0);
        // Rewards rise with the index. Card 0 gives 500 cash, 5 gold and 20 user level; card 11
        // gives 1600, 16 and 75.
        for (int i = 0; i < cards.Length; i++)
        {
            cards[i].cashReward = 500 + 100 * i;
            cards[i].goldReward = 5 + i;
            cards[i].userLevelReward = 20 + 5 * i;
        }
    }

    /// <summary>
    /// Copies the three objective categories with their amounts, the description and the required
    /// weapon number straight onto the card, with no checks.
    /// </summary>
    static void Card(LevelCard card, string objective, Objective.ObjectiveCategory one, int oneAmount, Objective.ObjectiveCategory two, int twoAmount,
        Objective.ObjectiveCategory three, int threeAmount, int requiredBow)
    {
        card.levelMainObjective = objective;
        card.oneStarObjective = one;
        card.oneStarObjectiveAmount = oneAmount;
        card.twoStarObjective = two;
        card.twoStarObjectiveAmount = twoAmount;
        card.threeStarObjective = three;
        card.threeStarObjectiveAmount = threeAmount;
        card.requiredWeaponNumber = requiredBow;
    }

    /// <summary>A close button, named after the call and the panel it hides.</summary>
    static void Closer(Menu menu, Transform panel)
    {
        // The lambda captures panel, so the button always hides the panel it was built for, for
        // example "ObjectDisabler Settings" hides Settings.
        Kit.Button("ObjectDisabler " + panel.name, panel, () => menu.ObjectDisabler(panel.gameObject));
    }

    /// <summary>
    /// Panels are active unless false is passed. Callers that need the GameObject go through the
    /// returned Transform.
    /// </summary>
    static Transform P(string name, Transform parent, bool active = true)
    {
        return Kit.Panel(name, parent, active).transform;
    }

    /// <summary>
    /// The text defaults to empty. Callers fill it later or pass fixed text such as "LOADING...".
    /// </summary>
    static Text T(string name, Transform parent, string text = "", bool active = true)
    {
        return Kit.Text(name, parent, text, active);
    }
}
