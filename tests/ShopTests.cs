// Jobs 33-34: the computer's e-shop, the vending machines and upgrades, the claw machine and the portable game; all paid with in-game money.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static ComputerTests;

/// <summary>
/// Shop tests build each machine or page from bare GameObjects and pay from CurrentSaveData or
/// MainPlayer money. Helpers such as Ui, Press and Power are not declared in this class.
/// </summary>
public class ShopTests : GameTest
{
    /// <summary>
    /// Adds a Text on a new UI child of parent with the given name.
    /// </summary>
    static Text TextOn(GameObject parent, string name) => Ui(name, parent).AddComponent<Text>();

    /// <summary>
    /// Fills the fields every product display shares: title, price and a single rating star.
    /// Callers add any extra fields themselves.
    /// </summary>
    static T Product<T>(GameObject g) where T : EShopProductShowBase
    {
        var show = g.AddComponent<T>();
        show.productTitle = TextOn(g, "Title");
        show.productPrice = TextOn(g, "Price");
        show.ratingStars = new[] { Ui("Star", g).AddComponent<Image>() };
        return show;
    }

    static ShopSubaddressSystem Crumbs(GameObject parent)
    {
        var crumbs = Ui("Address", parent).AddComponent<ShopSubaddressSystem>();
        crumbs.subaddressRef = TextOn(crumbs.gameObject, "Crumb").gameObject;
        return crumbs;
    }

    /// <summary>The shop's browse page template: a grid of product thumbnails, and the product page with its purchase popup.</summary>
    static EShopMain BuildShopPages(NewShopSystem shop, ZL_OS os)
    {
        // The browse page is a template under contentMain. Opening the shop gives an EShopMain in
        // browseHistory and an address of "Shop_Main", this name followed by the page.
        var page = Ui("Shop_", shop.contentMain.gameObject, false).AddComponent<EShopMain>();
        page.currentOS = os;
        page.itensOnSale = new System.Collections.Generic.List<EShopSaleDataComponent>();
        page.pageFooter = Ui("Footer", page.gameObject).GetComponent<RectTransform>();
        page.subaddressSys = Crumbs(page.gameObject);
        // An inactive thumbnail template: one product on sale yields exactly one entry in
        // currentButtons.
        var thumb = Ui("Thumb", page.gameObject, false);
        thumb.AddComponent<Button>();
        Product<EshopItem>(thumb).productDiscountRate = TextOn(thumb, "Discount");
        page.messageThumbRef = thumb.GetComponent<RectTransform>();

        // The product page and its purchase popup stay hidden until a thumbnail opens them.
        var product = Product<EShopProductPage>(Ui("Product", page.gameObject, false));
        product.zlOSRef = os;
        product.userRatings = new EshopUserRatingPop[0];
        product.adThumbRefs = new GameObject[0];
        product.subaddressSys = Crumbs(product.gameObject);
        product.buyButton = Ui("Buy", product.gameObject);
        var popup = Product<EShopPurchasePopup>(Ui("Popup", product.gameObject, false));
        popup.buyTitle = TextOn(popup.gameObject, "BuyTitle");
        popup.playerFunds = TextOn(popup.gameObject, "Funds");
        popup.fundsAfterPurchase = TextOn(popup.gameObject, "FundsAfter");
        // The same popup object fills both popup fields of the product page.
        product.popup = product.purchasePopup = popup;
        // The main page's popup is the product page, not the purchase popup; the test reads
        // main.popup that way.
        page.popup = product;
        shop.browsePageRef = page.gameObject;
        return page;
    }

    /// <summary>
    /// Places a sale entry named product plus "Sale" under category. The category object's name
    /// becomes the second breadcrumb. The product asset's name is also the save key that a purchase
    /// sets to "true".
    /// </summary>
    static EShopSaleDataComponent OnSale(Transform category, string product, float price)
    {
        var sale = Scenes.Child(category.gameObject, product + "Sale").AddComponent<EShopSaleDataComponent>();
        sale.eshopData = new EshopData { productObject = Engine.CreateAsset(product), price = price, ratings = new[] { new EShopRating { rating = 4 } } };
        return sale;
    }

    [Fact]
    public void BuyingAProductMarksItOwnedAndChargesTheDepositTheDiscountedPrice()
    {
        BuildCore();
        BuildPlayer();
        // 500 in stored profit is the deposit the purchase is charged from.
        CurrentSaveData.AddInt("STORED_PROFIT", 500);
        var os = NewComputer();
        var shop = os.GetComponent<NewShopSystem>();
        // One product at 100 under "Weapons". With nothing owned the discount is 50%, so the
        // thumbnail reads $50 and "-50%".
        OnSale(Scenes.Child(shop.saleBankMom.gameObject, "Weapons").transform, "Pistol", 100);
        BuildShopPages(shop, os);
        AddDesktopButton(os, "Shop", shop.ShowMainSaleLink);
        var trigger = Power(os);
        Engine.Step();

        trigger.PressIt();
        // After a little over a second, Return presses the current selection: first the desktop's
        // Shop link, later the product thumbnail.
        Run(1.1f);
        Press(KeyCode.Return);
        var main = shop.browseHistory.Single().GetComponent<EShopMain>();
        Assert.Equal("Shop_Main", os.addressText.text);
        var thumb = main.currentButtons.Single().GetComponent<EshopItem>();
        // The currency sign is wrapped in a size tag; the number is 100 at 50% off, which is 50.
        Assert.Equal("<size=32>$</size>50", thumb.productPrice.text);
        Assert.Equal("-50%", thumb.productDiscountRate.text);
        // The thumbnail's click, as the page template wires it on every clone.
        thumb.GetComponent<Button>().onClick.AddListener(() => main.OpenProductPopup(thumb));

        Run(1.1f);
        Press(KeyCode.Return);
        var product = main.popup;
        Assert.True(product.gameObject.activeSelf);
        Assert.Equal("Pistol", product.productTitle.text);
        // The breadcrumbs are the main page and the sale's parent category, each with a trailing
        // space.
        Assert.Equal(new[] { "Main ", "Weapons " }, product.subaddressSys.GetComponentsInChildren<Text>().Select(t => t.text));

        product.ClickOnBuy();
        Assert.Equal("Buy Pistol?", product.popup.buyTitle.text);
        Assert.Equal("500", product.popup.playerFunds.text);
        // The popup previews the charge before it is made: 500 minus 50 is 450. The Return below
        // confirms it.
        Assert.Equal("450", product.popup.fundsAfterPurchase.text);
        Press(KeyCode.Return);
        Assert.Equal(450, CurrentSaveData.GetInt("STORED_PROFIT"));
        // Ownership is the string "true" under the product's name. The discount theory sets the
        // same key to mark products owned.
        Assert.Equal("true", CurrentSaveData.GetString("Pistol", ""));
        Assert.Equal("Owned", product.productPrice.text);
        Assert.False(product.buyButton.activeSelf);
        Assert.Equal("Purchase made: -$50", MoneyCounter.instance.extraText.text);

        // Tab closes the product page; LeftBracket steps back through the address history to the
        // desktop.
        Press(KeyCode.Tab);
        Assert.False(product.gameObject.activeSelf);
        Press(KeyCode.LeftBracket);
        Assert.Equal("Desktop", os.addressText.text);
        Assert.Empty(Engine.Exceptions);
    }

    /// <summary>The parts an upgrade's message reaches: the game camera's blink filter, the on-screen console and UpgradeSys.</summary>
    static void BuildUpgradeHud()
    {
        // The camera is activated only once weaponCamera and otherScreenFilters are set. The
        // weapon camera carries the filter and post-process layer the camera setup uses.
        var cam = new GameObject("GameCamera");
        cam.SetActive(false);
        cam.AddComponent<Camera>();
        var gameCamera = cam.AddComponent<GameCamera>();
        gameCamera.weaponCamera = Scenes.Child(cam, "WeaponCamera").AddComponent<Camera>();
        gameCamera.weaponCamera.gameObject.AddComponent<CameraFilterPack_Gradients_Ansi>();
        gameCamera.weaponCamera.gameObject.AddComponent<UnityEngine.Rendering.PostProcessing.PostProcessLayer>();
        gameCamera.otherScreenFilters = new MonoBehaviour[0];
        cam.SetActive(true);
        var console = new GameObject("Console");
        console.AddComponent<TMPro.TextMeshPro>();
        console.AddComponent<FPS_GenericConsole>();
        Make<UpgradeSys>();
    }

    [Fact]
    public void AVendingMachineSellsAnUpgradeForCarriedMoney()
    {
        BuildCore();
        var player = BuildPlayer();
        BuildUpgradeHud();
        // 50 carried money against an upgrade priced 30.
        MainPlayer.GetMoney(50);
        var machine = new GameObject("VendingMachine");
        machine.SetActive(false);
        machine.transform.position = new Vector3(3, 0, 0);
        var vending = machine.AddComponent<VendingMachineMaster>();
        vending.upgradesAvailable = new[] { new UpgradeData { upgradeType = UpgradeBase.UpgradeType.ArmorBoost, price = 30, description = "Plates" } };
        var slot = Ui("Slot", machine).AddComponent<InteractableObject>();
        slot.gameObject.AddComponent<Text>();
        slot.icon = Ui("Icon", slot.gameObject).AddComponent<Image>();
        slot.objectToSend = machine;
        slot.message = "Purchase";
        vending.buttons = new[] { slot };
        machine.SetActive(true);

        Engine.Step();
        // The slot's name becomes "BUY " plus the upgrade type. Its label shows the type in bold,
        // the price, and the description at size 24.
        Assert.Equal("BUY ArmorBoost", slot.name);
        Assert.Equal("<b>ArmorBoost</b>  $ 30\n <size=24>Plates</size>", slot.GetComponentInChildren<Text>().text);
        // Two presses still leave 20, which is 50 minus one price of 30, so only one purchase is
        // charged.
        slot.PressIt();
        slot.PressIt();
        Assert.Equal(20f, MainPlayer.instance.totalMoney);
        Assert.Equal(20, player.armorPoints);
        Assert.True(UpgradeSys.HasUpgrade(UpgradeBase.UpgradeType.ArmorBoost));
        Assert.Equal("GOT EXTRA ARMOR", FPS_GenericConsole.instance.GetComponent<TMPro.TextMeshPro>().text);
        // ClearUpgrades removes the bought upgrade, so HasUpgrade is false again.
        UpgradeSys.instance.ClearUpgrades();
        Assert.False(UpgradeSys.HasUpgrade(UpgradeBase.UpgradeType.ArmorBoost));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void TheClawMachineChargesAPlayAndRunsTheHookBackToRest()
    {
        BuildCore();
        BuildPlayer();
        // 3 money covers one play at 2 and leaves too little for a second.
        MainPlayer.GetMoney(3);
        var g = new GameObject("ClawMachine");
        g.SetActive(false);
        var claw = g.AddComponent<ClawMachine>();
        claw.lineRenderer = g.AddComponent<LineRenderer>();
        claw.transforms = new Transform[0];
        claw.clawAnimator = g.AddComponent<Animator>();
        claw.hookPlatform = Scenes.Child(g, "Platform").transform;
        claw.hookBase = Scenes.Child(g, "Base").transform;
        claw.hb = claw.vb = new Vector2(0, 0.5f);
        claw.interactObj = Scenes.Child(g, "Button");
        g.SetActive(true);
        Engine.Step();
        // The prompt is shown through interactObj's name: "2$ TO PLAY" while idle, "PLAY" once
        // paid.
        Assert.Equal("2$ TO PLAY", claw.interactObj.name);

        // The first press pays for a play: 3 minus 2 leaves 1.
        claw.PressMe();
        Assert.Equal(1f, MainPlayer.instance.totalMoney);
        Assert.Equal("PLAY", claw.interactObj.name);
        // The next two presses, a quarter second apart, move the hook platform until both its
        // local x and y pass 0.2.
        Run(0.25f);
        claw.PressMe();
        Run(0.25f);
        claw.PressMe();
        Assert.True(claw.hookPlatform.localPosition.x > 0.2f && claw.hookPlatform.localPosition.y > 0.2f);
        Run(1f);
        // The claw closes within a second and reopens two seconds later, which puts the machine
        // back to its idle prompt.
        Assert.Equal("claw_close", claw.clawAnimator.CurrentState);
        Run(2f);
        Assert.Equal("claw_open", claw.clawAnimator.CurrentState);
        Assert.Equal("2$ TO PLAY", claw.interactObj.name);
        // With 1 left, a press while idle charges nothing.
        claw.PressMe();
        Assert.Equal(1f, MainPlayer.instance.totalMoney);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ThePortableGameChargesAPlayAndFiringShoots()
    {
        BuildCore();
        var player = BuildPlayer();
        // 7 money; one play costs 5, leaving 2.
        MainPlayer.GetMoney(7);
        var g = new GameObject("PortableGame");
        g.SetActive(false);
        var pickup = g.AddComponent<PickupRifle>();
        pickup.muzzleTransform = new[] { g.transform };
        pickup.colliders = pickup.meleeColliders = new Collider[0];
        var game = g.AddComponent<MaureenPortableGame>();
        // The game is the pickup's firearm component, so fire commands sent to the pickup reach
        // it.
        pickup.firearmComponent = new FirearmComponent[] { game };
        game.gameScreen = Ui("Screen", g);
        game.titleScreen = Ui("Title", game.gameScreen);
        game.hero = Ui("Hero", game.gameScreen).GetComponent<RectTransform>();
        game.timeText = TextOn(game.gameScreen, "Time");
        game.enemyRef = Ui("Enemy", game.gameScreen, false);
        game.playerBulletRef = new[] { Ui("Bullet", game.gameScreen, false) };
        g.SetActive(true);
        Engine.Step();
        // Equipping shows the game's title screen.
        pickup.GotEquipped(player);
        Assert.True(game.titleScreen.activeSelf);

        // A press and release of fire starts a play: it charges 5 and hides the title screen.
        pickup.GetCommandFire(1, true);
        Engine.Step();
        pickup.GetCommandFire(1, false);
        Assert.Equal(2f, MainPlayer.instance.totalMoney);
        Assert.False(game.titleScreen.activeSelf);
        // The next fire spawns a clone of the bullet template, which climbs past y 20 within a
        // quarter second.
        pickup.GetCommandFire(1, true);
        Engine.Step();
        var bullet = game.gameScreen.GetComponentsInChildren<RectTransform>().Single(r => r.name == "Bullet(Clone)");
        Run(0.25f);
        Assert.True(bullet.anchoredPosition.y > 20);
        // Fifteen seconds later the play has ended and the title screen is back, with no further
        // charge.
        Run(15f);
        Assert.True(game.titleScreen.activeSelf);
        Assert.Equal(2f, MainPlayer.instance.totalMoney);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void AVendingOSDispensesTheChosenItemThenGoesOutOfOrder()
    {
        // A fixed seed makes the random choice of goods for each slot repeat across runs.
        Random.InitState(0);
        var g = new GameObject("SnackMachine");
        g.SetActive(false);
        var vending = g.AddComponent<VendingMachineOS>();
        vending.itemsAtSale = new[] { "Soda", "Chips", "Candy", "Gum" }.Select(n => new VendingItem { obj = Engine.CreateAsset(n) }).ToArray();
        vending.itemSlots = Enumerable.Range(0, 4).Select(i =>
        {
            var slot = Ui("Slot" + i, g).AddComponent<InteractableObject>();
            slot.icon = slot.gameObject.AddComponent<Image>();
            slot.objectToSend = g;
            slot.message = "Purchase";
            return slot;
        }).ToArray();
        vending.spawnPoint = Scenes.Child(g, "Tray").transform;
        vending.spawnPoint.position = new Vector3(0, 1, 2);
        vending.messageOutOfOrder = Scenes.Child(g, "OutOfOrder");
        g.SetActive(true);
        Engine.Step();
        Assert.False(vending.messageOutOfOrder.activeSelf);
        var slot0 = vending.itemSlots[0];
        Assert.Contains(slot0.name, new[] { "Soda", "Chips", "Candy", "Gum" });

        slot0.PressIt();
        // Pressing a slot spawns a clone of the good it is named after, at the tray's position.
        Assert.Equal(new Vector3(0, 1, 2), GameObject.Find(slot0.name + "(Clone)").transform.position);
        // After one dispense the machine shows out of order and hides every slot.
        Assert.True(vending.messageOutOfOrder.activeSelf);
        Assert.All(vending.itemSlots, s => Assert.False(s.gameObject.activeSelf));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void VendingMachinesWithFewerGoodsThanSlotsFillWhatTheyCanAndHideTheRest()
    {
        BuildCore();
        BuildPlayer();
        var machine = new GameObject("VendingMachine");
        machine.SetActive(false);
        var master = machine.AddComponent<VendingMachineMaster>();
        // One upgrade for two buttons: the first is named and shown, while the second keeps its
        // name "Slot1" and is hidden.
        master.upgradesAvailable = new[] { new UpgradeData { upgradeType = UpgradeBase.UpgradeType.ArmorBoost, price = 30 } };
        master.buttons = Enumerable.Range(0, 2).Select(i =>
        {
            var slot = Ui("Slot" + i, machine).AddComponent<InteractableObject>();
            TextOn(slot.gameObject, "Label");
            slot.icon = Ui("Icon", slot.gameObject).AddComponent<Image>();
            return slot;
        }).ToArray();
        machine.SetActive(true);
        Engine.Step();
        Assert.Equal(new[] { "BUY ArmorBoost", "Slot1" }, master.buttons.Select(b => b.name));
        Assert.Equal(new[] { true, false }, master.buttons.Select(b => b.gameObject.activeSelf));
        Assert.Empty(Engine.Exceptions);

        // The second machine has two goods for four slots. They fill the first two slots in some
        // order, sorted here before comparing, and the rest are hidden.
        Random.InitState(0);
        var g = new GameObject("SnackMachine");
        g.SetActive(false);
        var vending = g.AddComponent<VendingMachineOS>();
        vending.itemsAtSale = new[] { "Soda", "Chips" }.Select(n => new VendingItem { obj = Engine.CreateAsset(n) }).ToArray();
        vending.itemSlots = Enumerable.Range(0, 4).Select(i => Ui("Slot" + i, g).AddComponent<InteractableObject>()).ToArray();
        foreach (var slot in vending.itemSlots) slot.icon = slot.gameObject.AddComponent<Image>();
        vending.messageOutOfOrder = Scenes.Child(g, "OutOfOrder");
        g.SetActive(true);
        Engine.Step();
        Assert.False(vending.messageOutOfOrder.activeSelf);
        Assert.Equal(new[] { "Chips", "Soda" }, vending.itemSlots.Take(2).Select(s => s.name).OrderBy(n => n));
        Assert.Equal(new[] { true, true, false, false }, vending.itemSlots.Select(s => s.gameObject.activeSelf));
        Assert.Empty(Engine.Exceptions);
    }

    /// <summary>
    /// The shop is built inactive and its products, each priced 100, are placed under saleBankMom
    /// before activation, so it starts with them all.
    /// </summary>
    static NewShopSystem ShopWith(params string[] products)
    {
        var g = new GameObject("Shop");
        g.SetActive(false);
        var shop = g.AddComponent<NewShopSystem>();
        shop.saleBankMom = Scenes.Child(g, "SaleBank").transform;
        shop.adThumbRefs = new GameObject[0];
        foreach (var product in products) OnSale(shop.saleBankMom, product, 100);
        g.SetActive(true);
        return shop;
    }

    [Theory]
    [InlineData(0, 50, 50)]
    [InlineData(1, 25, 75)]
    [InlineData(2, 0, 100)]
    public void TheDiscountShrinksAsMoreOfTheShopIsOwned(int owned, float rate, float price)
    {
        // Marks the first owned products as bought before the shop is built.
        foreach (var product in new[] { "Pistol", "Shotgun" }.Take(owned)) CurrentSaveData.AddString(product, "true");
        // The discount is 50 scaled by the unowned share. With one of two owned that is 50 times
        // 1/2 = 25, so 100 costs 100 times 0.75 = 75.
        var shop = ShopWith("Pistol", "Shotgun");
        Assert.Equal(rate, shop.GetDiscountRate());
        Assert.Equal(price, shop.GetPriceFor(100));
    }

    /// <summary>
    /// The needPickup rows pass only for the Knife, whose equipped key is set. The unlock rows pass
    /// only for MET_DEALER, which is saved. The counter rows pass when the saved count of 1 reaches
    /// extraValue, so 1 passes and 2 fails.
    /// </summary>
    [Theory]
    [InlineData(true, "Knife", "", "", -1, true)]
    [InlineData(true, "Pistol", "", "", -1, false)]
    [InlineData(false, "Pistol", "MET_DEALER", "", -1, true)]
    [InlineData(false, "Pistol", "MET_BOSS", "", -1, false)]
    [InlineData(false, "Pistol", "", "NumCityEntered", 1, true)]
    [InlineData(false, "Pistol", "", "NumCityEntered", 2, false)]
    public void AProductIsOnSaleOnlyOnceItsConditionsAreMet(bool needPickup, string product, string unlock, string counter, int atLeast, bool available)
    {
        // The save state every row is checked against: Knife equipped, MET_DEALER set, and a city
        // entered once.
        CurrentSaveData.AddInt(PickupBase.GetEquippedKeyData("Knife"), 1);
        CurrentSaveData.AddString("MET_DEALER", "yes");
        CurrentSaveData.AddInt(Tagmap.NUM_CITY_ENTERED, 1);
        var shop = ShopWith(product);
        var sale = shop.saleBankMom.GetComponentInChildren<EShopSaleDataComponent>();
        sale.needPickupEntry = needPickup;
        sale.unlockCommand = unlock;
        sale.unlockCommandExtra = counter;
        sale.extraValue = atLeast;
        Assert.Equal(available, shop.FilterProductAvailability(sale));
    }
}
