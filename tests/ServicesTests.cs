/*
 * Runs the game's online-service components, one per test class, in a fresh scene: the social
 * connector, the ad managers, the analytics links, the comic viewer with its slide show, and a
 * JSON text unpacker. Each test builds its objects with the Scene helpers and steps frames through
 * Host. It then checks the UI state and the static records the calls leave behind, such as
 * FB.scores, GA.events, Advertisement.result and Application.openedURLs. Downloads come from a
 * LocalServer and arrive on real time, so those tests poll with LocalServer.StepUntil. Every class
 * inherits GameTest, whose constructor clears those static records before each test, and counts
 * such as Assert.Single(GA.events) depend on that.
 */
using System.Collections.Generic;
using System.Linq;
using GoogleMobileAds.Api;
using MATSDK;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;
using static Scene;

public class ServicesFacebookTests : GameTest, System.IDisposable
{
	/// <summary>
	/// xUnit builds a new instance for each test and calls Dispose after it, so every test gets its
	/// own listener on its own port.
	/// </summary>
	readonly LocalServer server = new LocalServer();
	/// <summary>
	/// Serves a 16×8 PNG as the profile picture, so the login test can tell by width and height
	/// that the texture came from this server.
	/// </summary>
	public ServicesFacebookTests() => FB.pictureUrl = server.Serve("me.png", new Texture2D(16, 8).EncodeToPNG());
	public void Dispose() => server.Dispose();

	/// <summary>
	/// Wires every reference the connector reads. The score board and the social menu start
	/// inactive, so the tests can see them switch on. One Host.Step runs the first frame before the
	/// test calls into the connector.
	/// </summary>
	static FacebookConnector Connector()
	{
		var fb = Add<FacebookConnector>("FacebookConnector");
		fb.popupPanel = Inactive("FacebookPopup");
		fb.popupText = Label("FacebookPopupText", fb.popupPanel.transform);
		fb.scoreBoard = Add<ScoreBoard>("ScoreBoard");
		// The score board shows its lines through a Text component on its own GameObject, and the
		// scores test reads that component.
		fb.scoreBoard.text = fb.scoreBoard.gameObject.AddComponent<Text>();
		fb.scoreBoard.gameObject.SetActive(false);
		fb.blockingOverlay = Inactive("Overlay");
		fb.mainMenu = Add<MenuNavigator>("MainMenu");
		fb.facebookMenu = Add<MenuNavigator>("FacebookMenu");
		fb.facebookMenu.gameObject.SetActive(false);
		Host.Step();
		return fb;
	}

	[Fact]
	public void ServicesLoginOpensMenuAndLoadsPicture()
	{
		FacebookConnector fb = Connector();
		Assert.True(fb.enabled);
		fb.Login();
		Assert.True(FB.IsLoggedIn);
		Assert.True(fb.facebookMenu.gameObject.activeSelf);
		Assert.False(fb.mainMenu.gameObject.activeSelf);
		// The picture arrives on the server's thread, so frames are stepped until the texture is
		// set. StepUntil stops after 500 tries, so a missing picture fails the size asserts below
		// instead of hanging.
		LocalServer.StepUntil(() => fb.texture != null);
		Assert.Equal(16, fb.texture.width);
		Assert.Equal(8, fb.texture.height);
		fb.Logout();
		Assert.False(FB.IsLoggedIn);
		Assert.Empty(Host.exceptions);
	}

	/// <summary>
	/// dialogPosts starts false from GameTest, so the first share and challenge report
	/// cancellation. Once it is set to true, the same calls report success. The callbacks are
	/// appended in call order, so shares[0] holds the cancelled result and shares[1] the posted
	/// one.
	/// </summary>
	[Fact]
	public void ServicesDialogsReportCancelledOrSent()
	{
		FacebookConnector fb = Connector();
		var shares = new List<string>();
		fb.ShareOnFacebook(r => shares.Add(r.Text));
		fb.Challenge();
		// Once the dialog has answered, the overlay is hidden again while the popup stays up
		// showing the result.
		Assert.False(fb.blockingOverlay.activeSelf);
		Assert.True(fb.popupPanel.activeSelf);
		Assert.Equal("Request cancelled", fb.popupText.text);
		FB.dialogPosts = true;
		fb.Challenge();
		fb.ShareOnFacebook(r => shares.Add(r.Text));
		// The sent message ends with a space, and the assert compares it exactly.
		Assert.Equal("Request sent ", fb.popupText.text);
		Assert.Contains("cancelled", shares[0]);
		Assert.Contains("post_id", shares[1]);
	}

	/// <summary>
	/// DummyScore fills the board without logging in and shows two fixed entries, best first, one
	/// "name score" per line.
	/// </summary>
	[Fact]
	public void ServicesScoresParsedBestFirstOnScoreBoard()
	{
		FacebookConnector fb = Connector();
		fb.DummyScore();
		Assert.True(fb.scoreBoard.gameObject.activeSelf);
		Assert.Equal("Test Player One 2\nTest Player Two 0", fb.scoreBoard.text.text);
		// The Friend score of 3 is seeded before login. After posting 7, the board must list the
		// player's 7 above Friend's 3.
		FB.scores["Friend"] = 3;
		fb.Login();
		fb.PostScore(7);
		fb.ViewScores();
		Assert.Equal("Stand-in Player 7\nFriend 3", fb.scoreBoard.text.text);
	}

	/// <summary>
	/// TakeScreenShot captures at Screen.width, which GameTest sets to 640. PostScreenShot logs in
	/// when logged out, and exactly one PNG must reach FB.photos. That PNG is decoded here to check
	/// its height against Screen.height, which is 480.
	/// </summary>
	[Fact]
	public void ServicesScreenShotPostedOnceAfterLogin()
	{
		FacebookConnector fb = Connector();
		var shot = Add<ScreenShot>("ScreenShot");
		shot.image = Add<Image>("ShotImage", shot.transform);
		shot.facebookConnector = fb;
		Host.Step();
		shot.TakeScreenShot();
		Assert.Equal(Screen.width, shot.image.sprite.texture.width);
		shot.PostScreenShot();
		Assert.True(FB.IsLoggedIn);
		var posted = new Texture2D(1, 1);
		Assert.True(posted.LoadImage(Assert.Single(FB.photos)));
		Assert.Equal(Screen.height, posted.height);
	}

	/// <summary>
	/// While logged out, PostScore must write no score even after half a second of frames, and no
	/// picture load may start.
	/// </summary>
	[Fact]
	public void ServicesLoggedOutCallsPostNothing()
	{
		FacebookConnector fb = Connector();
		fb.PostScore(5);
		Host.Run(0.5f);
		Assert.Empty(FB.scores);
		Assert.Null(fb.texture);
		Assert.Empty(Host.exceptions);
		fb.Login();
		// Returning to the main menu by hand and calling Login a second time, while already logged
		// in, must still switch back to the social menu.
		fb.facebookMenu.CloseMenu();
		fb.mainMenu.OpenMenu();
		fb.Login();
		Assert.True(fb.facebookMenu.gameObject.activeSelf);
		Assert.False(fb.mainMenu.gameObject.activeSelf);
	}
}

public class ServicesAdsTests : GameTest
{
	[Fact]
	public void ServicesVideoResultHandedToCallerAndAdMobShown()
	{
		var ads = Add<AdManager>("AdManager");
		var admob = Add<AdMobManager>("AdMob");
		var results = new List<ShowResult>();
		// This first request comes before any frame has run, while Advertisement.isInitialized is
		// still false, so nothing is reported. After one Host.Step the flag is true.
		ads.DisplayVideoAd(results.Add);
		Assert.Empty(results);
		Host.Step();
		Assert.True(Advertisement.isInitialized);
		ads.DisplayPictureAd();
		// Advertisement.result defaults to Skipped, so this call reports Skipped and the next one
		// reports Finished. results therefore holds exactly those two, in that order.
		ads.DisplayVideoAd(results.Add);
		Advertisement.result = ShowResult.Finished;
		ads.DisplayVideoAd(results.Add);
		Assert.Equal(new[] { ShowResult.Skipped, ShowResult.Finished }, results);
		// The first banner is captured here so later asserts can tell it apart from the one
		// LoadRequestBanner creates. That call destroys this banner and leaves a new, hidden
		// banner as BannerView.last.
		BannerView banner = BannerView.last;
		Assert.False(banner.visible);
		// The interstitial is already loaded after the first frame, and RequestInterstitial then
		// shows it.
		Assert.True(InterstitialAd.last.IsLoaded());
		admob.RequestInterstitial();
		Assert.True(InterstitialAd.last.shown);
		admob.RequestBanner();
		Assert.True(banner.visible);
		admob.LoadRequestBanner();
		Assert.True(banner.destroyed);
		Assert.False(BannerView.last.visible);
	}
}

public class ServicesAnalyticsTests : GameTest
{
	/// <summary>
	/// These fields are set by the level callback in LoadMenu, so they point at the objects of the
	/// level that was loaded last.
	/// </summary>
	AnalyticsProxy analytics;
	ClickableLink link;
	SwappableLink swap;
	GameObject mat;

	void LoadMenu()
	{
		// The builder runs when Application.LoadLevel loads menu_scene. The swap object starts
		// inactive, so the link opens its own URL until a test enables it.
		Host.RegisterLevel("menu_scene", () =>
		{
			analytics = Add<AnalyticsProxy>("Analytics");
			mat = Add<MATScript>("MAT").gameObject;
			link = Add<ClickableLink>("Link");
			link.analytics = analytics;
			link.url = "http://127.0.0.1/home";
			swap = Add<SwappableLink>("Swap");
			swap.clickableLink = link;
			swap.urlToSwap = "http://127.0.0.1/promo";
			swap.gameObject.SetActive(false);
		});
		Application.LoadLevel("menu_scene");
		Host.Step();
	}

	[Fact]
	public void ServicesSceneEventSessionsAndLink()
	{
		// GameTest does not reset these counters, so the test compares against their values from
		// before the load.
		int inits = MATBinding.initCount, sessions = MATBinding.sessionCount;
		LoadMenu();
		// Loading the scene logs exactly one event: the scene name with the value 1.
		Assert.Equal(new KeyValuePair<string, float?>("menu_scene", 1f), Assert.Single(GA.events));
		Assert.Equal(inits + 1, MATBinding.initCount);
		Assert.Equal(sessions + 1, MATBinding.sessionCount);
		// Pausing does not count a session. Resuming counts one more.
		mat.SendMessage("OnApplicationPause", true);
		Assert.Equal(sessions + 1, MATBinding.sessionCount);
		mat.SendMessage("OnApplicationPause", false);
		Assert.Equal(sessions + 2, MATBinding.sessionCount);
		// GoToURL opens the URL and logs it as an event with the value 1, so it becomes the last
		// event.
		link.GoToURL();
		Assert.Equal(new[] { "http://127.0.0.1/home" }, Application.openedURLs);
		Assert.Equal(new KeyValuePair<string, float?>("http://127.0.0.1/home", 1f), GA.events.Last());
	}

	[Fact]
	public void ServicesLinkSwappedWhileEnabledAndSilentWhenDisabled()
	{
		LoadMenu();
		swap.gameObject.SetActive(true);
		link.GoToURL();
		swap.gameObject.SetActive(false);
		link.GoToURL();
		Assert.Equal(new[] { "http://127.0.0.1/promo", "http://127.0.0.1/home" }, Application.openedURLs);
		// With Disable set, the link opens nothing and logs nothing. The counts stay at two URLs
		// and three events: the scene load plus the two opened links.
		link.Disable = true;
		link.GoToURL();
		Assert.Equal(2, Application.openedURLs.Count);
		Assert.Equal(3, GA.events.Count);
	}
}

public class ServicesComicsTests : GameTest
{
	GameObject share;
	Image shotTemplate;

	/// <summary>
	/// The viewer starts inactive so a test can finish adding panels before it is enabled. The
	/// screenshot template is inactive too, and every panel holds it as its screenshot.
	/// </summary>
	ComicViewer Viewer()
	{
		share = Inactive("SharePanel");
		shotTemplate = Add<Image>("ScreenshotTemplate");
		shotTemplate.gameObject.SetActive(false);
		GameObject go = Inactive("ComicViewer");
		var viewer = go.AddComponent<ComicViewer>();
		viewer.comicPanels = new List<ComicPanel>();
		viewer.sharePanel = share;
		return viewer;
	}

	/// <summary>
	/// Each panel gets an art image and a caption reading "Template". It starts hidden and shares
	/// the viewer's template and share panel.
	/// </summary>
	ComicPanel Panel(string name, Transform parent)
	{
		var panel = Add<ComicPanel>(name, parent);
		Add<Image>("Art", panel.transform);
		Label("Caption", panel.transform, "Template");
		panel.screenshot = shotTemplate;
		panel.sharePanel = share;
		panel.gameObject.SetActive(false);
		return panel;
	}

	[Fact]
	public void ServicesComicPanelsPageToSharePanel()
	{
		ComicViewer viewer = Viewer();
		viewer.analyticsProxy = Add<AnalyticsProxy>("Analytics");
		ComicPanel first = Panel("Panel1", viewer.transform), second = Panel("Panel2", viewer.transform);
		viewer.comicPanels.AddRange(new[] { first, second });
		var shot = share.AddComponent<ScreenShot>();
		shot.image = Add<Image>("ShareImage", share.transform);
		var fbShare = share.AddComponent<ComicFacebookShare>();
		fbShare.screenShotContainer = Inactive("Container", share.transform);
		Host.Step();
		// Enabling the viewer after one frame, then stepping again, must log ComicViewerOpened and
		// show the first panel.
		viewer.gameObject.SetActive(true);
		Host.Step();
		Assert.Contains(GA.events, e => e.Key == "ComicViewerOpened");
		Assert.True(first.gameObject.activeSelf);
		// The first panel's screenshot is now a copy of the template, parented under the share
		// panel and captured at screen width.
		Image clone = first.screenshot;
		Assert.NotEqual(shotTemplate, clone);
		Assert.Equal(share.transform, clone.transform.parent);
		Assert.Equal(Screen.width, clone.sprite.texture.width);
		viewer.Next();
		Assert.False(first.gameObject.activeSelf);
		Assert.True(second.gameObject.activeSelf);
		// Calling Next past the last panel opens the share panel, which takes a screenshot, while
		// the container stays hidden.
		viewer.Next();
		Assert.True(share.activeSelf);
		Sprite taken = shot.image.sprite;
		Assert.NotNull(taken);
		Assert.False(fbShare.screenShotContainer.activeSelf);

		// Reopening the viewer goes back to the first panel and hides the share panel.
		viewer.gameObject.SetActive(false);
		viewer.gameObject.SetActive(true);
		Host.Step();
		Assert.True(first.gameObject.activeSelf && !share.activeSelf);
		viewer.Next();
		viewer.gameObject.SetActive(false);
		viewer.gameObject.SetActive(true);
		Assert.True(first.gameObject.activeSelf && !second.gameObject.activeSelf);
		// A later open reuses the same copy. Two panels shown over two opens still leave two
		// copies under the share panel, so reopening adds none.
		Assert.Same(clone, first.screenshot);
		Assert.Equal(2, share.GetComponentsInChildren<Image>(true).Count(i => i.name.StartsWith("ScreenshotTemplate")));
		viewer.Next();
		viewer.Next();
		// Reaching the share panel a second time shows the container and keeps the sprite from the
		// first shot.
		Assert.True(fbShare.screenShotContainer.activeSelf);
		Assert.Same(taken, shot.image.sprite);
	}

	/// <summary>
	/// Builds one slide's JSON: a 4×4 cut at (x, 0), a duration of 2 and the given URL. text is
	/// inserted unescaped, so it must not contain quotes.
	/// </summary>
	static string SlideJson(int x, string url, string text) =>
		"{\"duration\":2,\"coordinates\":{\"x\":" + x + ",\"y\":0,\"width\":4,\"height\":4},\"imageUrl\":\"" + url + "\",\"text\":\"" + text + "\"}";

	[Fact]
	public void ServicesSlidesAndComicPanelsCutFromCachedImage()
	{
		using var server = new LocalServer();
		// An 8×4 strip with a red left half and a blue right half, so a cut at x=0 is all red and
		// a cut at x=4 is all blue.
		var strip = new Texture2D(8, 4);
		strip.SetPixels(0, 0, 4, 4, Enumerable.Repeat(Color.red, 16).ToArray());
		strip.SetPixels(4, 0, 4, 4, Enumerable.Repeat(Color.blue, 16).ToArray());
		string url = server.Serve("strip.png", strip.EncodeToPNG());
		var slides = new List<Slide> { new Slide(), new Slide() };
		new JSONDeserialiserVisitor().Deserialise(SlideJson(0, url, "Red"), slides[0]);
		// The second slide has empty text, and the test expects it to keep the template's
		// "Template" caption.
		new JSONDeserialiserVisitor().Deserialise(SlideJson(4, url, ""), slides[1]);

		ComicViewer viewer = Viewer();
		Transform holder = Add<Transform>("Slides");
		GameObject template = Add<Transform>("SlideTemplate", holder).gameObject;
		Label("SlideText", template.transform, "Template");
		Add<Image>("SlideImage", template.transform);
		// The creator starts inactive. Its fields are filled and one frame is stepped before it is
		// enabled.
		GameObject go = Inactive("SlideShowCreator");
		var creator = go.AddComponent<ImageSliderShowCreator>();
		creator.slides = slides;
		creator.slideCoordinates = new List<SlideCoordinates>();
		creator.url = url;
		creator.templateSlide = new Slide { slideGameObject = template };
		creator.templateComicPanel = Panel("ComicPanelTemplate", null);
		creator.comicPanelParent = viewer;
		creator.slideShow = Add<SlideShow>("SlideShow");
		creator.cache = Add<RemoteTextureCache>("Cache");
		Host.Step();
		go.SetActive(true);
		Host.Step();

		// After enabling, the slide show must hold the same slide list, the template must be
		// hidden, and the viewer must be active with one comic panel per slide.
		Assert.Equal(slides, creator.slideShow.slides);
		Assert.False(template.activeSelf);
		Assert.True(viewer.gameObject.activeSelf);
		Assert.Equal(2, viewer.comicPanels.Count);
		Color[] expected = { Color.red, Color.blue };
		string[] texts = { "Red", "Template" };
		// Only the first slide shows at the start. Each slide sits under the template's holder,
		// and each slide's image shares one cut texture with its comic panel.
		for (int i = 0; i < 2; i++)
		{
			GameObject slide = slides[i].slideGameObject;
			Assert.Equal(i == 0, slide.activeSelf);
			Assert.Equal(holder, slide.transform.parent);
			Assert.Equal(texts[i], slide.GetComponentInChildren<Text>(true).text);
			Texture2D cut = slide.GetComponentInChildren<Image>(true).sprite.texture;
			Assert.All(cut.GetPixels(), c => Assert.Equal(expected[i], c));
			ComicPanel panel = viewer.comicPanels[i];
			Assert.Equal(viewer.transform, panel.transform.parent);
			Assert.Same(cut, panel.GetComponentInChildren<Image>(true).sprite.texture);
			Assert.Equal(texts[i], panel.GetComponentInChildren<Text>(true).text);
		}
		// Each slide lasts 2 seconds, so 2.1 seconds of frames moves the show to the second slide.
		Host.Run(2.1f);
		Assert.True(slides[1].slideGameObject.activeSelf);
		Assert.False(slides[0].slideGameObject.activeSelf);
		// Re-enabling the creator must not add the slides again, so the count stays at 2.
		go.SetActive(false);
		go.SetActive(true);
		Assert.Equal(2, creator.slideShow.slides.Count);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void ServicesSlideJsonKeepsWhatItLacks()
	{
		var slide = new Slide { imageUrl = "kept", duration = 1, slideCoordinates = new SlideCoordinates { width = 9 } };
		var visitor = new JSONDeserialiserVisitor();
		// An array is not an object, so it leaves the slide as it was. The object that follows
		// sets only duration, to 2.5, while imageUrl and the coordinates' width keep their earlier
		// values.
		visitor.Deserialise("[1, 2]", slide);
		visitor.Deserialise("{\"duration\":2.5}", slide);
		Assert.Equal(2.5f, slide.duration);
		Assert.Equal("kept", slide.imageUrl);
		Assert.Equal(9, slide.slideCoordinates.width);
	}
}

public class ServicesPromoTests : GameTest
{
	[Fact]
	public void ServicesFeedTextsLandInMatchingNodes()
	{
		using var server = new LocalServer();
		GameObject offer = Add<Transform>("Offer").gameObject, other = Add<Transform>("Other").gameObject;
		// Under Offer, OfferText starts inactive and must still get the feed text, while OfferNote
		// keeps "note".
		Text hidden = Label("OfferText", offer.transform, "old"), second = Label("OfferNote", offer.transform, "note");
		hidden.gameObject.SetActive(false);
		Text otherText = Label("OtherText", other.transform, "other");
		var promo = Add<JsonToTextUnpacker>("Promo");
		// Feed keys are matched to the names of the GameObjects in textParentNodes. Offer gets
		// "Half price", and Missing matches no node and changes nothing.
		promo.url = server.Serve("promo.json", System.Text.Encoding.UTF8.GetBytes("{\"Offer\":{\"text\":\"Half price\"},\"Missing\":{\"text\":\"x\"}}"));
		promo.textParentNodes = new List<GameObject> { offer, other };
		var failed = Add<JsonToTextUnpacker>("FailedPromo");
		// The server holds no such path and answers 404. The test then steps past one second and
		// expects no exception and Other left unchanged.
		failed.url = server.root + "gone.json";
		failed.textParentNodes = new List<GameObject> { other };
		LocalServer.StepUntil(() => hidden.text != "old");
		LocalServer.StepUntil(() => Time.time > 1);
		Assert.Equal("Half price", hidden.text);
		Assert.Equal("note", second.text);
		Assert.Equal("other", otherText.text);
		Assert.Empty(Host.exceptions);
	}
}
