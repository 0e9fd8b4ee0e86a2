/*
 * Checks the high-score table, the store, the special offer, the share and remove-ads buttons and
 * the sprite search. Each test builds its scene objects by hand, seeds PlayerPrefs, steps frames
 * and then asserts on UI text, positions and saved keys. Builders such as Row, Item, StorePrefab
 * and Offer set every field that a component's display or update code reads. Billing stays unpaid
 * unless a test sets paysForTest. Console output captured with Log is checked for dialogs,
 * analytics events and purchase results.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static UnityEngine.EngineHost;

public class MenuTests : SceneTest {
	/// <summary>
	/// Builds one table row at local height y with every child the row code touches: the rank
	/// image, the name and score texts, the highlight frame, the info root and one star particle
	/// system. An empty specialTween array is assigned, so the row has no tweens.
	/// </summary>
	static HighScoreItem Row(string name, Transform parent, float y) {
		HighScoreItem row = Add<HighScoreItem>(name, parent, true);
		row.transform.localPosition = new Vector3(0, y, 0);
		row.rankId = Add<Image>("Rank", row.transform, true);
		row.rankNameTextMesh = Add<Text>("Name", row.transform, true);
		row.rankScoreTextMesh = Add<Text>("Score", row.transform, true);
		row.specialFrame = Add<Image>("Frame", row.transform, true);
		row.infoRoot = Node("Info", row.transform, true).transform as RectTransform;
		row.flashStarParticleSystem = new[] { Add<ParticleSystem>("Stars", row.transform) };
		row.specialTween = new UITween[0];
		return row;
	}

	[Fact]
	public void HighScoreShowsTheTableAndMovesTheNewRecordIn() {
		// Marks free mode unlocked; without this key Show opens the unlock dialog instead, as the
		// next test shows. The lower score is stored in slot 0, yet the table lists Ann first, so
		// the displayed order follows the scores and not the slots.
		PlayerPrefs.SetInt(FreeModeControl.unlockFreeModeKey, 1);
		PlayerPrefs.SetString("HighScore0", "Bob|200");
		PlayerPrefs.SetString("HighScore1", "Ann|300");
		HighScore table = Add<HighScore>("HighScore", null, true);
		table.itemsParent = Node("Items", table.transform, true);
		On<GridLayoutGroup>(table.itemsParent);
		// Lays out ten rows 60 units apart. Their rank sprites are named 1 to 10, so an assertion
		// can read a row's rank from its sprite name.
		for (int i = 0; i < 10; i++) {
			Row("Row", table.itemsParent.transform, -60 * i);
			table.itemRankSprite.Add(new Sprite { name = (i + 1).ToString() });
		}
		// The special row starts at y 200, away from the table, and is the row that carries the
		// new record into place.
		table.specialItem = Row("Special", table.transform, 200);
		table.specialItemRectTransform = table.specialItem.transform as RectTransform;
		table.gameObject.SetActive(true);
		table.GetItems();
		table.currentHighScoreRecordList = table.LoadModeHighScore();
		// 250 falls between 300 and 200, so the index is 1. The record is filled in and saved in
		// slot 1, checked below as HighScore1. The index is also saved for Show to pick up.
		int index = table.NewModeHighScoreIndex(250);
		table.FillNewHighScoreRecord(table.CreateCurrentNewRecord("You", 250), index);
		HighScore.SaveNewRecordIndex(index);
		table.Show();
		// Right after Show the rows still list the old records; the new one is not in any row yet.
		Assert.Equal(new[] { "Ann", "Bob", "-" }, table.items.Take(3).Select(r => r.rankNameTextMesh.text));
		// 200 frames of 0.02 s give the insertion animation 4 s to finish without logging an
		// error.
		Assert.DoesNotContain("error", Log(() => Frames(200, dt)));
		// When the animation ends, the special row sits at world y -60, the slot of row 1. Rows
		// from index 1 down have each moved one slot lower: row 1 from -60 to -120 and row 2 from
		// -120 to -180, while row 0 stays at 0. Row 1, still holding Bob, now shows rank sprite 3.
		Near(new Vector3(0, -60, 0), table.specialItem.transform.position);
		Assert.Equal(new[] { 0f, -120f, -180f }, new[] { 0, 1, 2 }.Select(i => table.items[i].transform.localPosition.y));
		Assert.Equal("3", table.items[1].rankId.sprite.name);
		Assert.Equal(1, table.specialItem.specialFrame.fillAmount);
		Assert.Equal("You|250", PlayerPrefs.GetString("HighScore1"));
		// Show consumes the saved new-record index, so loading it afterwards gives -1.
		Assert.Equal(-1, HighScore.LoadNewRecordIndex());
	}

	[Fact]
	public void HighScoreWithFreeModeLockedSendsThePlayerToLevelSelect() {
		// Free mode stays locked because the unlock key is never set. A Dialog prefab with a
		// message text and an OK button is registered under Prefab/Dialog for Show to load.
		MainWithSound(true);
		AddResource("BoatUnlockPrices", On<BoatUnlockPrices>(Prefab("BoatUnlockPrices")).gameObject);
		GameObject dialog = Prefab("Dialog", typeof(RectTransform));
		Dialog template = On<Dialog>(dialog);
		template.messageText = Add<Text>("Message", dialog.transform, true);
		template.okButton = Add<Button>("Ok", dialog.transform, true);
		AddResource("Prefab/Dialog", dialog);
		HighScore table = Add<HighScore>("HighScore", null, true);
		table.Show();
		Dialog shown = Object.FindObjectOfType<Dialog>();
		Assert.Contains("unlock the free mode", shown.messageText.text);
		// Pressing OK loads levelselect and destroys the table; Unity's bool conversion of a
		// destroyed object gives false.
		shown.okButton.onClick.Invoke();
		Assert.Equal("levelselect", Application.loadedLevelName);
		Assert.False(table);
	}

	[Fact]
	public void HighScoreRecordsParseAndPrint() {
		// An empty string and a string with three fields both parse to score -1, while a
		// name|score pair round-trips through ToString.
		Assert.Equal(-1, HighScoreRecord.Parse("").score);
		Assert.Equal(-1, HighScoreRecord.Parse("Ann|3|4").score);
		HighScoreRecord record = HighScoreRecord.Parse("Ann|300");
		Assert.Equal("Ann", record.playerName);
		Assert.Equal("Ann|300", record.ToString());
	}

	[Fact]
	public void HighScorePlacesScoresInTheTable() {
		HighScore table = Add<HighScore>("HighScore");
		// Scores 10, 20 … 100 in list order fill all ten slots. 5 is below every entry and gets
		// -1, while 55 gets index 5, past the five entries 10 to 50. Adding at index 10 is outside
		// a ten-slot table and also gives -1.
		table.currentHighScoreRecordList = Enumerable.Range(1, 10).Select(i => new HighScoreRecord { score = i * 10 }).ToList();
		Assert.Equal(-1, table.NewModeHighScoreIndex(5));
		Assert.Equal(5, table.NewModeHighScoreIndex(55));
		Assert.Equal(-1, table.AddModeHighScoreIndex(new HighScoreRecord(), 10));
		// With only 90 and 100 left the table has room, so score 1 goes to index 2, after both,
		// but score 0 still gets -1. Adding at index 2 saves the record under key HighScore2.
		table.currentHighScoreRecordList.RemoveRange(0, 8);
		Assert.Equal(2, table.NewModeHighScoreIndex(1));
		Assert.Equal(-1, table.NewModeHighScoreIndex(0));
		Assert.Equal(2, table.AddModeHighScoreIndex(new HighScoreRecord { playerName = "Low", score = 1 }, 2));
		Assert.Equal("Low|1", PlayerPrefs.GetString("HighScore2"));
	}

	[Fact]
	public void HighScoreKeepsTheBestScoreAndTheNewRecordCount() {
		HighScore table = Add<HighScore>("HighScore");
		// SaveBestScore returns true only when the score beats the stored best, so 50 after 100
		// returns false and leaves 100. The record counter starts from empty PlayerPrefs, so two
		// increments read 2.
		Assert.True(table.SaveBestScore(100));
		Assert.False(table.SaveBestScore(50));
		Assert.Equal(100, table.LoadBestScore().score);
		table.IncreaseNewReocrdCount();
		table.IncreaseNewReocrdCount();
		Assert.Equal(2, table.LoadNewReocrdCount());
	}

	[Fact]
	public void HighScoreItemShowsRecordsAndHighlights() {
		// A zero emptyScoreSpriteScale makes the empty-row case visible. A real record shows its
		// score text at scale one; a null record shows dashes and shrinks the score text to this
		// scale.
		HighScoreItem row = Row("Row", null, 0);
		row.emptyScoreSpriteScale = Vector3.zero;
		row.gameObject.SetActive(true);
		row.FreshItem(new HighScoreRecord { playerName = "Ann", score = 300 });
		Assert.Equal("Ann 300", row.rankNameTextMesh.text + " " + row.rankScoreTextMesh.text);
		Assert.Equal(Vector3.one, row.rankScoreTextMesh.rectTransform.localScale);
		row.FreshItem(null);
		Assert.Equal("- -", row.rankNameTextMesh.text + " " + row.rankScoreTextMesh.text);
		Assert.Equal(Vector3.zero, row.rankScoreTextMesh.rectTransform.localScale);
		// 25 frames are 0.5 s into the highlight: the stars play, the frame is about three
		// quarters filled and the info root is enlarged. ShowNormal then needs only 5 frames to
		// stop the stars, empty the frame and set the scale back to one.
		row.ShowSpecial();
		Frames(25, dt);
		Assert.True(row.flashStarParticleSystem[0].isPlaying);
		Assert.Equal(0.75f, row.specialFrame.fillAmount, 2);
		Assert.True(row.infoRoot.localScale.x > 1);
		row.ShowNormal();
		Frames(5, dt);
		Assert.False(row.flashStarParticleSystem[0].isPlaying);
		Assert.Equal(0, row.specialFrame.fillAmount);
		Assert.Equal(Vector3.one, row.infoRoot.localScale);
	}

	/// <summary>
	/// Builds a store entry whose price image font has six character images, one more than the five
	/// in "$1.50". The unused image stays inactive, and the assertion reads only active ones.
	/// </summary>
	static StoreItem Item(Transform parent, List<Sprite> font) {
		StoreItem item = Add<StoreItem>("Item", parent, true);
		item.item = Add<Image>("Background", item.transform, true);
		item.coinCountText = Add<Text>("Coins", item.transform, true);
		item.priceText = Add<Text>("Price", item.transform, true);
		item.priceImageNumberText = Add<ImageNumberFont>("PriceImage", item.transform, true);
		item.priceImageNumberText.fontSprites = font;
		for (int c = 0; c < 6; c++)
			item.priceImageNumberText.charImages.Add(Add<Image>("Char", item.priceImageNumberText.transform, true));
		item.hot = Add<Image>("Hot", item.transform, true);
		return item;
	}

	[Fact]
	public void StoreControlFillsItsItems() {
		// Each font sprite is named after its character, so the characters the image font shows
		// can be read back as sprite names.
		List<Sprite> font = "0123456789.$".Select(c => new Sprite { name = c.ToString() }).ToList();
		StoreControl store = Add<StoreControl>("Store", null, true);
		store.itemsParent = Node("Items", store.transform, true);
		// Sets up three items with parallel type, coin-count, price and id arrays. Item 1 ends up
		// named StoreItem2 with the first background, b, and shows 1.5 as "$ 1.50" in text and
		// "$1.50" in the image font.
		store.itemsBgs = new[] { "b", "c", "a" }.Select(n => new Sprite { name = n }).ToList();
		for (int i = 0; i < 3; i++)
			Item(store.itemsParent.transform, font);
		store.itemTypes = new List<StoreItemType> { StoreItemType.CoinAndLittleGun, StoreItemType.UnlockCar, StoreItemType.SpecialOffer };
		store.coinCounts = new[] { 100, 2, 900 };
		store.prices = new[] { 0.99f, 1.5f, 10f };
		store.itemsIds = new[] { "coins", "boat", "offer" };
		// With hotCount 1, only the third item shows its hot badge.
		store.hotCount = 1;
		store.gameObject.SetActive(true);
		store.GetItems();
		store.FillItemInfo();
		StoreItem item = store.items[1];
		Assert.Equal("StoreItem2", item.name);
		Assert.Equal("b", item.item.sprite.name);
		Assert.Equal(StoreItemType.UnlockCar, item.itemType);
		Assert.Equal(2, item.targetNumber);
		Assert.Equal("boat", item.goodId);
		Assert.Equal("2", item.coinCountText.text);
		Assert.Equal("$ 1.50", item.priceText.text);
		Assert.Equal("$1.50", string.Concat(item.priceImageNumberText.charImages.Where(c => c.gameObject.activeSelf).Select(c => c.sprite.name)));
		Assert.Equal(new[] { false, false, true }, store.items.Select(i => i.hot.gameObject.activeSelf));
	}

	/// <summary>
	/// Registers an empty StoreControl prefab under Prefab/StoreControl, where ShowStore loads it
	/// from.
	/// </summary>
	static StoreControl StorePrefab() {
		GameObject prefab = Prefab("StoreControl", typeof(RectTransform));
		AddResource("Prefab/StoreControl", prefab);
		return On<StoreControl>(prefab);
	}

	/// <summary>
	/// Instantiates the prefab, so flags set on the prefab beforehand are present on the copy, then
	/// sets the scene that Hide returns to.
	/// </summary>
	static StoreControl StoreFrom(StoreControl prefab, string scene) {
		StoreControl store = ((GameObject)Object.Instantiate(prefab.gameObject)).GetComponent<StoreControl>();
		store.preGameScene = scene;
		return store;
	}

	[Fact]
	public void StoreHidesBackToWhereThePlayerCameFrom() {
		// Hide loads the recorded scene, and with an empty one it loads gamecover. When
		// stateInCurrentWhenComeFromUIMenu is set before cloning and gamecover is recorded, Hide
		// instead deactivates the store in place and reactivates the add-coin button of the active
		// GameCoins; the scene stays gamecover.
		MainWithSound(true).nowlevel = 3;
		StoreControl prefab = StorePrefab();
		StoreFrom(prefab, "Level3").Hide();
		Assert.Equal("Level3", Application.loadedLevelName);
		StoreFrom(prefab, "").Hide();
		Assert.Equal("gamecover", Application.loadedLevelName);
		GameCoins coins = Add<GameCoins>("Coins", null, true);
		coins.addCoinButton = Add<Button>("AddCoin", coins.transform, true);
		coins.addCoinButton.gameObject.SetActive(false);
		coins.gameObject.SetActive(true);
		prefab.stateInCurrentWhenComeFromUIMenu = true;
		StoreControl store = StoreFrom(prefab, "gamecover");
		store.Hide();
		Assert.False(store.gameObject.activeSelf);
		Assert.True(coins.addCoinButton.gameObject.activeSelf);
		Assert.Equal("gamecover", Application.loadedLevelName);
	}

	[Fact]
	public void ShowStoreLoadsTheStoreOrShowsItInPlace() {
		// From Level1 with a running GameRunCtrl, ShowStore loads the Store scene and remembers
		// Level1. From gamecover, with the in-place flag on the prefab, it creates the store in
		// the current scene, and after one frame that store records gamecover as its return scene.
		Application.LoadLevel("Level1");
		Add<GameRunCtrl>("Run").gameObject.SetActive(true);
		StoreControl prefab = StorePrefab();
		StoreControl.ShowStore();
		Assert.Equal("Store", Application.loadedLevelName);
		Assert.Equal("Level1", StoreControl.preStaticGameScene);
		Application.LoadLevel("gamecover");
		prefab.stateInCurrentWhenComeFromUIMenu = true;
		StoreControl.ShowStore();
		StoreControl store = Object.FindObjectOfType<StoreControl>();
		Frame(dt);
		Assert.Equal("gamecover", store.preGameScene);
		Assert.Equal("gamecover", Application.loadedLevelName);
	}

	[Fact]
	public void StoreItemAsksBillingWhichGrantsNothingUnpaid() {
		// paysForTest is false from the base constructor. OnBuyItem therefore logs the analytics
		// event with the default type CoinAndLittleGun, reports the purchase unpaid and adds no
		// coins.
		Main main = MainWithSound(true);
		StoreItem item = Add<StoreItem>("Item");
		item.goodId = "coins";
		item.targetNumber = 100;
		item.gameObject.SetActive(true);
		string log = Log(item.OnBuyItem);
		Assert.Contains("Analytics event: OnBuyItem |  -> coins | CoinAndLittleGun -> 100", log);
		Assert.Contains("Billing: coins not paid", log);
		Assert.Equal(0, main.gameCoins);
	}

	[Fact]
	public void StoreItemGrantsByItemType() {
		Main main = MainWithSound(true);
		GameObject prefab = Prefab("BoatUnlockPrices");
		On<BoatUnlockPrices>(prefab).boatUnlockFlag = new List<bool> { true, false, false };
		AddResource("BoatUnlockPrices", prefab);
		StoreItem item = Add<StoreItem>("Item");
		item.itemType = StoreItemType.UnlockCar;
		item.targetNumber = 2;
		item.gameObject.SetActive(true);
		// Granting a boat before any GarageControl exists logs an error. With a garage present and
		// billing set to pay, buying unlocks boat 2 in memory and under key 2boatUnlockFlag and
		// makes it the current boat.
		Assert.Contains("Error Store Item", Log(item.BuySucceeded));
		Add<GarageControl>("Garage").gameObject.SetActive(true);
		ZallalinSDK.Instance().paysForTest = true;
		item.OnBuyItem();
		Assert.True(BoatUnlockPrices.GetInstance().boatUnlockFlag[2]);
		Assert.Equal(1, PlayerPrefs.GetInt("2boatUnlockFlag"));
		Assert.Equal(2, main.nowBoatIndex);
		// The remove-ads type sets the remove-ads flag. After the special-offer grant, the stored
		// coin total reads 4 and the item has been destroyed.
		item.itemType = StoreItemType.CoinAndRemoveAds;
		item.BuySucceeded();
		Assert.True(ZallalinSDKManager.GetInstance().hasBuyRemoveAds);
		item.itemType = StoreItemType.SpecialOffer;
		item.BuySucceeded();
		Assert.Equal(4, PlayerPrefs.GetInt(PlayPrefKeys.gameCoins));
		Assert.False(item);
	}

	[Fact]
	public void GameLinkButtonsReachTheSdk() {
		GameLinkMethod links = Add<GameLinkMethod>("Links");
		string log = Log(() => {
			// Each button writes one console line; the lines are trimmed and compared in call
			// order.
			links.OnShareFaceBook();
			links.OnShareTwitter();
			links.OnMoreGames();
			links.OnRemoveAds();
		});
		Assert.Equal(new[] { "Share: would open Facebook's share page", "Share: would open Twitter's share page",
			"More games: would open the maker's games page", "Remove ads: billing not paid" }, log.Trim().Split('\n').Select(l => l.Trim()));
	}

	/// <summary>
	/// Seeds the saved show count and gives the frame a 200×100 size at (5, 6), so the created
	/// item's copy of both can be checked. One frame then runs so the offer initialises.
	/// </summary>
	static SpecialOffer Offer(int savedCount) {
		PlayerPrefs.SetInt("CoinAndRemoveAdsSpecialOffer", savedCount);
		SpecialOffer offer = Add<SpecialOffer>("Frame", null, true);
		On<Image>(offer.gameObject);
		RectTransform frame = offer.transform as RectTransform;
		frame.sizeDelta = new Vector2(200, 100);
		frame.anchoredPosition = new Vector2(5, 6);
		offer.specialOfferStoreItemPrefab = Prefab("OfferItem", typeof(RectTransform), typeof(StoreItem));
		offer.gameObject.SetActive(true);
		Frame(dt);
		return offer;
	}

	[Fact]
	public void SpecialOfferShowsItsItemEveryFewShowings() {
		// A saved count of 4 is raised to 5. The offer item is created as a child with the frame's
		// size and position, and the frame's own image becomes fully transparent.
		SpecialOffer offer = Offer(4);
		RectTransform item = offer.specialOfferStoreItem.transform as RectTransform;
		Assert.Equal(5, PlayerPrefs.GetInt("CoinAndRemoveAdsSpecialOffer"));
		Assert.Equal(offer.transform, item.parent);
		Assert.Equal(new Vector2(200, 100), item.sizeDelta);
		Assert.Equal(new Vector2(5, 6), item.anchoredPosition);
		Assert.Equal(0, offer.GetComponent<Image>().color.a);
	}

	[Fact]
	public void SpecialOfferOtherwiseOnlyHidesTheFrame() {
		// Starting from 5, the count moves to 6 and no item is created; the frame is still
		// transparent.
		SpecialOffer offer = Offer(5);
		offer.Init();
		Assert.Null(offer.specialOfferStoreItem);
		Assert.Equal(6, offer.currentShouCount);
		Assert.Equal(0, offer.GetComponent<Image>().color.a);
	}

	[Fact]
	public void ImageSpriteSearchFindsImagesAndTk2dSprites() {
		// Image 1 has a different Sprite object with the same name, image 2 has no sprite and
		// image 3 is named moon. The expected result is images 0 to 2 in order, and the tk2d
		// search finds the single tk2dSprite.
		Sprite star = new Sprite { name = "star" };
		GameObject canvas = Node("Canvas", null, true);
		Image[] images = Enumerable.Range(0, 4).Select(i => Add<Image>("Image", canvas.transform, true)).ToArray();
		images[0].sprite = star;
		images[1].sprite = new Sprite { name = "star" };
		images[3].sprite = new Sprite { name = "moon" };
		Add<tk2dSprite>("Sprite", canvas.transform);
		canvas.SetActive(true);
		ImageSpriteSearch search = Add<ImageSpriteSearch>("Search");
		search.searchTargetSprite = star;
		search.SearchImage();
		Assert.Equal(images.Take(3), search.resultImages);
		search.SearchTk2dSpriteSprite();
		Assert.Single(search.result2dSprite);
	}
}
