using System.Linq;
using Components;
using Components.Game;
using Components.Levels;
using Controllers;
using Effects;
using Managers;
using UnityEngine;
using Xunit;
using Scene = Managers.SceneManager.Scene;

namespace Tests
{
    /// <summary>
    /// One test a job of the game, from the start's own commands.
    /// </summary>
    public class JobTests : GameTest
    {
        [Fact]
        public void StartLoadsTheProfileCoinsStoreAndAdsThenOpensTheMainMenu()
        {
            // A fresh profile has 100 levels with only the first unlocked, a balance of 2000
            // coins, and only the first of four level pages bought.
            Boot();

            Assert.Equal("2x", tk2dSystem.CurrentPlatform);
            Assert.Equal(100, Game.ProfileManager.Levels.Count);
            Assert.Equal(new[] { false, true }, Game.ProfileManager.Levels.Take(2).Select(l => l.IsLocked));
            Assert.Equal(2000, Game.CoinsManager.TotalCoins);
            Assert.Equal(new[] { true, false, false, false }, Game.StoreManager.BoughtLevels.Take(4));
            Assert.True(Game.StoreManager.IsConnected);
            Assert.NotNull(Find<Cloud>());
            Assert.Equal(Scene.MainMenu, Scene);
            Assert.True(Game.AdsManager.IsBannerOnScreen);
        }

        [Fact]
        public void MainMenuPlayOpensTheTutorialFirstThenTheLevelList()
        {
            Boot();
            // With empty prefs the player has not seen the tutorial, so Play opens it.
            // Engine.Reset then clears prefs, and Levels stores FirstTime as 0 so the same click
            // opens the list.
            Do("click play");
            Assert.NotNull(Find<TutorialSceneController>());

            Engine.Reset();
            Levels();
            Assert.Equal(Scene.Levels, Scene);
        }

        [Fact]
        public void MainMenuSocialButtonsOpenTheirAddressSaveTheirFlagAndTogetherUnlockTheAchievement()
        {
            Boot();
            // Achievement requests are recorded only while connected (see
            // AchievementsAreSkippedWhileNotSignedIn), so the state is forced here.
            GooglePlayConnection.state = GPConnectionState.STATE_CONNECTED;

            var output = Output(() => Do("click facebook", "click google"));
            Assert.Contains("OpenURL https://www.facebook.com/example.game", output);
            Assert.True(Game.ProfileManager.VisitFacebook && Game.ProfileManager.VisitGooglePlus);
            // Two of the three social visits are not enough for the shared achievement; the third
            // visit below completes it.
            Assert.DoesNotContain("unlock achievement YOUR_ACHIEVEMENT_SOCIAL_CLUB_ID", PlayGamesRequests);

            Do("click twitter", "click googleplay");
            // Pressing the most recent plus button is what the plus achievement checked below
            // waits on.
            AN_PlusButton.Last.Click();
            Assert.Equal(1, PlayerPrefs.GetInt("VisitTwitter"));
            Assert.Contains("unlock achievement YOUR_ACHIEVEMENT_SOCIAL_CLUB_ID", PlayGamesRequests);
            Assert.Contains("show achievements", PlayGamesRequests);
            Assert.Contains("unlock achievement YOUR_ACHIEVEMENT_ONE_PLUS_ID", PlayGamesRequests);
        }

        [Fact]
        public void MainMenuEscapeTogglesTheQuitBoxAndAcceptQuits()
        {
            Boot();
            var box = Named<MessageBox>("quitBox");

            // Escape opens the quit box and a second Escape closes it; cancel also closes it, and
            // only accept asks the engine to quit.
            Do("key Escape");
            Assert.False(box.IsHidden);
            Do("key Escape");
            Assert.True(box.IsHidden);
            Do("key Escape", "click cancel");
            Assert.True(box.IsHidden);
            Do("key Escape", "click accept");
            Assert.True(Engine.QuitRequested);
        }

        [Fact]
        public void OptionsToggleSoundAndResetTheProfileOnlyWhenAccepted()
        {
            Boot();
            Do("click options");
            var options = Find<OptionsSceneController>();
            // Turning the controller off and on runs its enable path again. The single mute line
            // expected below then shows that one toggle still runs its handler only once.
            options.enabled = false;
            options.enabled = true;
            Do("toggle music");
            Assert.Single(Output(() => Do("toggle sound")).Split('\n'), l => l.StartsWith("SoundManager.MuteSFX"));
            Assert.False(Game.ProfileManager.IsMusicOn || Game.ProfileManager.IsSoundOn);
            Assert.True(SoundManager.IsMusicMuted && SoundManager.IsSFXMuted);
            Assert.False(Shown("restorePurchases"));

            // Reset with cancel keeps 2000 + 500 = 2500 coins; with accept it returns to the
            // starting 2000 and clears the stars, and the confirm box closes.
            Game.CoinsManager.AddCoins(500);
            Game.ProfileManager.Levels[0].Stars = 2;
            Do("click resetProfile", "click cancel");
            Assert.Equal(2500, Game.CoinsManager.TotalCoins);
            Do("click resetProfile", "click accept");
            Assert.Equal(2000, Game.CoinsManager.TotalCoins);
            Assert.Equal(0, Game.ProfileManager.Levels[0].Stars);
            Assert.False(Shown("accept"));

            // Back, then Options and Escape, both lead to the main menu; the tutorial button
            // starts the tutorial again.
            Do("click back", "click options", "key Escape");
            Assert.Equal(Scene.MainMenu, Scene);
            Do("click options", "click tutorial");
            Assert.NotNull(Find<TutorialSceneController>());
        }

        [Fact]
        public void StoreGrantsOnlyWhatBillingReportsPaid()
        {
            Boot();
            Do("click store");
            var store = Find<StoreSceneController>();
            // Re-enabled as in the options test, so that one purchase click still leads to exactly
            // one purchase line.
            store.enabled = false;
            store.enabled = true;
            Assert.Single(Output(() => Do("click coins10000")).Split('\n'), l => l.StartsWith("[AndroidNative] purchase"));
            // Billing has not reported any of these as paid, so no coins are granted and ads stay
            // on.
            Do("click coins50000", "click coins100000", "click removeAds");
            Assert.Equal(2000, Game.CoinsManager.TotalCoins);
            Assert.False(Game.AdsManager.AdsRemoved);

            // Once billing marks these two products as paid, the same clicks grant them: 2000 +
            // 50000 = 52000 coins, and the removed-ads flag is saved and the banner hidden.
            SA_Singleton<AndroidInAppPurchaseManager>.instance.MarkPaidForTest("coins50000");
            SA_Singleton<AndroidInAppPurchaseManager>.instance.MarkPaidForTest("removeads");
            Do("click coins50000", "click removeAds");
            Assert.Equal(52000, Game.CoinsManager.TotalCoins);
            Assert.True(Game.AdsManager.AdsRemoved && PlayerPrefs.HasKey("AdsRemoved"));
            Assert.False(Game.AdsManager.IsBannerOnScreen);

            Do("click back");
            Assert.Equal(Scene.MainMenu, Scene);
        }

        [Fact]
        public void LevelListShowsTheProfileAndOpensOnlyUnlockedLevels()
        {
            Levels();
            // ToDictionary throws on a repeated levelNumber, so the 100 counted buttons also have
            // distinct numbers.
            var buttons = Engine.Roots.SelectMany(r => r.GetComponentsInChildren<LevelButton>()).ToDictionary(b => b.levelNumber);
            Assert.Equal(100, buttons.Count);
            Assert.True(buttons[1].unlocked.activeSelf && buttons[2].locked.activeSelf);
            Assert.Equal(LevelStarState.NotGained, buttons[1].stars[0].starState);
            // Level 26 opens the second page of 25, which is not bought, so its button carries the
            // paid marker while level 2's does not.
            Assert.True(buttons[26].paid.activeSelf && !buttons[2].paid.activeSelf);
            Assert.Equal("1", buttons[1].numberText.text);

            var page = Find<LevelPage>().gameObject;
            // Reactivating the page runs its setup again; it still holds exactly 25 buttons.
            page.SetActive(false);
            page.SetActive(true);
            Assert.Equal(25, page.GetComponentsInChildren<LevelButton>().Length);
            // Level 2 is locked, so its button opens no level; level 1 does.
            Do("level 2");
            Assert.Null(Find<LevelSceneController>());
            Do("level 1");
            Assert.NotNull(Find<LevelSceneController>());
        }

        [Fact]
        public void LevelListPagesFollowDragsAndArrowsAndAreKept()
        {
            Levels();
            var area = Find<PageableScrollArea>();
            var dots = Find<Pages>().dots;

            // A drag of -40 moves one page forward and +40 one page back, and the dots follow.
            // Three back drags from page 3 end on page 0.
            Do("drag -40");
            Assert.True(dots[1].active.activeSelf && !dots[0].active.activeSelf);
            Do("drag -40", "drag -40");
            Assert.Equal(3, area.page);
            Assert.True(dots[3].active.activeSelf && !dots[2].active.activeSelf);
            Do("drag 40", "drag 40", "drag 40");
            Assert.True(dots[0].active.activeSelf && !dots[1].active.activeSelf);
            Do("key RightArrow", "key RightArrow");
            Assert.True(dots[2].active.activeSelf);
            // Leaving with Escape stores page 2 in the profile, and the list opens on that page
            // again on return.
            Do("key Escape");
            Assert.Equal(2, Game.ProfileManager.CurrentPage);
            Do("click play");
            Assert.Equal(2, Find<PageableScrollArea>().page);
        }

        [Fact]
        public void LevelListUnlocksAPageForItsPriceOrShowsTheShortfall()
        {
            Levels();
            // With 2000 coins in hand the message names 8000 coins, the amount still missing, and
            // accept closes the box.
            Do("click unlockPage2");
            Assert.Contains("8000 coins", Text("message"));
            Assert.False(Named<MessageBox>("missingCoinsBox").IsHidden);
            Do("click accept");
            Assert.True(Named<MessageBox>("missingCoinsBox").IsHidden);

            // Page three costs all of 2000 + 28000 = 30000 coins. IsPageBought(2) and the third
            // saved flag show that pages are counted from zero.
            Game.CoinsManager.AddCoins(28000);
            Do("click unlockPage3");
            Assert.True(Game.StoreManager.IsPageBought(2));
            Assert.Equal(0, Game.CoinsManager.TotalCoins);
            Assert.False(Shown("unlockPage3"));
            Assert.StartsWith("True;False;True;", PlayerPrefs.GetString("BoughtLevels"));

            // Add Coins opens the store, and Escape returns to the level list.
            Do("click addCoins");
            Assert.Equal(Scene.Store, Scene);
            Do("key Escape");
            Assert.Equal(Scene.Levels, Scene);
        }

        [Fact]
        public void PlayingALevelToTheEndKeepsTheResultAndOpensTheSummary()
        {
            // Loading the level under a decimal comma checks that its data is still read correctly
            // whatever the device culture.
            InCommaCulture(() => Play());
            Assert.Equal("1", Text("count"));
            // One upward swipe at column 4, row 2 clears level 1 in a single move, which earns
            // three stars and a best result equal to the last one.
            Do("swipe 4 2 up");

            var level = Game.ProfileManager.Levels[0];
            Assert.Equal(3, level.Stars);
            Assert.Equal(1, level.LastResult.moves);
            Assert.InRange(level.LastResult.points, 8500, 9100);
            Assert.Same(level.LastResult, level.BestResult);
            // A new ProfileManager that loads from prefs sees the three stars, so the result is
            // saved as soon as the level ends, before the summary opens a second later.
            var saved = new ProfileManager();
            saved.Load();
            Assert.Equal(3, saved.Levels[0].Stars);
            Do("wait 1");
            Assert.Equal(Scene.Summary, Scene);
        }

        [Fact]
        public void PauseHidesTheBoardAndStopsTheTimerUntilResumed()
        {
            Play();
            var timer = Find<Timer>();

            Do("click pause");
            // While paused, the blocks are hidden and two seconds pass without the timer moving;
            // after resume it runs again.
            var left = timer.PercentLeft;
            Assert.False(Engine.Find("Block(Clone)").activeSelf);
            Do("wait 2");
            Assert.Equal(left, timer.PercentLeft);
            Do("click resume");
            Assert.True(Engine.Find("Block(Clone)").activeSelf);
            Assert.True(timer.PercentLeft < left);

            Do("key Escape");
            Assert.False(Named<GameActionBox>("pauseBox").IsHidden);
            Do("key Escape");
            Assert.True(Named<GameActionBox>("pauseBox").IsHidden);
            // Levels from the pause box returns to the list after a focus event.
            Do("focus", "click levels");
            Assert.Equal(Scene.Levels, Scene);
        }

        [Fact]
        public void TimeRunningOutShowsTheTimesUpBoxWithAnInterstitialEveryFifthTime()
        {
            Play();
            var ads = SA_Singleton<AndroidAdMobController>.instance;
            for (var attempt = 1; attempt <= 5; attempt++)
            {
                // 64 seconds is longer than the 60-second timer, so time runs out on each loop.
                // Reset with a 3-second countdown starts the next try. The interstitial count
                // stays 0 until the fifth time-up, when it is 1.
                Do("wait 64");
                Assert.False(Named<GameActionBox>("timesUpBox").IsHidden);
                Assert.Equal(attempt == 5 ? 1 : 0, ads.InterstitialsShown);
                Do("click timesUpReset", "wait 3");
            }
            Do("wait 64", "click timesUpLevels");
            Assert.Equal(Scene.Levels, Scene);
        }

        [Fact]
        public void ResetTimeRefillsTheTimerForTenCoinsASecondUsed()
        {
            Play();
            Do("wait 10");
            var timer = Find<Timer>();
            // The price is ten coins per second used: about 10 seconds gone costs about 100 coins,
            // leaving about 1900 after Reset Time refills the timer.
            var price = System.Convert.ToInt32((60 - timer.Time.TotalSeconds) * 10);
            Do("click resetTime");
            Assert.Equal(2000 - price, Game.CoinsManager.TotalCoins);
            Assert.InRange(timer.PercentLeft, 0.98f, 1f);

            // Reset Time does nothing while paused, so no coins are spent.
            Do("click pause", "click resetTime", "click resume");
            Assert.Equal(2000 - price, Game.CoinsManager.TotalCoins);
            // With only 5 coins the refill cannot be paid, so the balance stays at 5 and the timer
            // keeps running down.
            Game.CoinsManager.UpdateCoins(5);
            Do("wait 5", "click resetTime");
            Assert.Equal(5, Game.CoinsManager.TotalCoins);
            Assert.True(timer.PercentLeft < 0.9f);

            var level = Find<LevelSceneController>();
            // After the controller is re-enabled and coins are restored, a paid refill sends
            // exactly one request for that achievement.
            level.enabled = false;
            level.enabled = true;
            GooglePlayConnection.state = GPConnectionState.STATE_CONNECTED;
            Game.CoinsManager.UpdateCoins(2000);
            Do("click resetTime");
            Assert.Single(PlayGamesRequests, r => r.Contains("HEART_OF_STEEL"));
        }

        [Fact]
        public void TutorialCountsOnlyTheScriptedSwipesThenOpensTheLevelList()
        {
            InCommaCulture(() =>
            {
                Boot();
                Do("click play", "wait 3", "swipe 4 2 up");
            });
            // The count is still 3 because the swipe in the comma culture was not the step the
            // tutorial expected.
            Assert.Equal("3", Text("count"));

            // Host.Swipe is called directly here, outside Do's error check. The commands after the
            // wait play the remaining swipes until the tutorial ends on the level list with
            // FirstTime cleared.
            Example.Host.Swipe(7, 8, "left");
            Example.Host.Swipe(4, 2, "up");
            Do("wait 1", "swipe 4 2 up", "swipe 4 8 right", "swipe 4 2 up", "swipe 4 7 right", "swipe 7 8 left");
            Assert.Equal(Scene.Levels, Scene);
            Assert.False(Game.ProfileManager.FirstTime);
        }

        [Fact]
        public void TutorialPauseHidesTheHandAndResumeShowsTheCurrentStep()
        {
            Boot();
            Do("click play", "wait 3", "swipe 7 8 left");
            var hand = Named<Animator>("hand");
            // After the first scripted swipe, the hand animator shows step two. Pause clears both
            // step flags and resume brings back the current one.
            Assert.True(hand.GetBool("Step2"));

            Do("click pause");
            Assert.False(hand.GetBool("Step1") || hand.GetBool("Step2"));
            Do("click resume");
            Assert.True(hand.GetBool("Step2"));

            // Reset from the pause box starts the tutorial again, and the same swipe again leads
            // to step two.
            Do("click pause", "click reset", "wait 3");
            Assert.NotNull(Find<TutorialSceneController>());
            Do("swipe 7 8 left");
            Assert.True(Named<Animator>("hand").GetBool("Step2"));

            // Leaving by Levels also marks the tutorial as seen.
            Do("click pause", "click levels");
            Assert.Equal(Scene.Levels, Scene);
            Assert.False(Game.ProfileManager.FirstTime);
        }

        [Fact]
        public void SummaryCountsUpPaysTheGainUnlocksTheNextLevelAndShowsItsButtons()
        {
            Play();
            Do("swipe 4 2 up", "wait 5");

            // After the five-second count-up, the texts show four-digit values. Three stars pay
            // 500 coins, so the balance is 2500, and level 2 is unlocked.
            Assert.Equal("0500", Text("coins"));
            Assert.Equal("0001", Text("points"));
            Assert.Equal(1, Engine.Find("star3").transform.GetChild(0).localScale.x);
            Assert.Equal(2500, Game.CoinsManager.TotalCoins);
            Assert.False(Game.ProfileManager.Levels[1].IsLocked);
            Assert.True(Shown("next") && Shown("share"));

            // Replaying for the same three stars pays nothing more, since only the gain over the
            // best reward is paid.
            Do("click reset", "wait 3", "swipe 4 2 up", "wait 5");
            Assert.Equal(2500, Game.CoinsManager.TotalCoins);

            Do("click next");
            Assert.Equal(2, Game.SceneManager.CurrentLevel.Number);
            Assert.NotNull(Find<LevelSceneController>());
        }

        [Fact]
        public void SummarySharesAScreenshotAndEscapeOpensTheList()
        {
            Play();
            Do("swipe 4 2 up", "wait 1");
            // Escape during the count-up is ignored and the summary stays.
            Do("key Escape");
            Assert.Equal(Scene.Summary, Scene);

            Do("wait 4");
            var shares = AndroidSocialGate.SharesStarted;
            GooglePlayConnection.state = GPConnectionState.STATE_CONNECTED;
            // Sharing once starts one share and, while connected, increments the share achievement
            // by 1; Escape then opens the list.
            Do("click share");
            Assert.Equal(shares + 1, AndroidSocialGate.SharesStarted);
            Assert.Contains("increment achievement YOUR_ACHIEVEMENT_SHARE_MY_LIFE_ID by 1", PlayGamesRequests);
            Do("key Escape");
            Assert.Equal(Scene.Levels, Scene);

            // An empty result for the current level still leads to a summary that offers the
            // levels button.
            Game.SceneManager.CurrentLevel.LastResult = new Common.Level.Result();
            Game.SceneManager.ShowScene(Scene.Summary);
            Do("wait 3");
            Assert.True(Shown("levels"));
            Do("click levels");
            Assert.Equal(Scene.Levels, Scene);
        }

        [Fact]
        public void ProgressAndSettingsAreReadBackOnTheNextStart()
        {
            var file = System.IO.Path.GetTempFileName();
            // Both runs open the same temporary file, so prefs written in the first run are what
            // the second Boot reads.
            PlayerPrefs.Open(file);
            Play();
            Do("swipe 4 2 up", "wait 5", "click levels", "key Escape", "click options", "toggle music");

            Engine.Reset();
            PlayerPrefs.Open(file);
            Boot();
            Assert.Equal(3, Game.ProfileManager.Levels[0].Stars);
            Assert.False(Game.ProfileManager.Levels[1].IsLocked);
            Assert.Equal(2500, Game.CoinsManager.TotalCoins);
            Assert.Equal(500, Game.CoinsManager.GetCoinsForLevel(1));
            // The second start reads back the stars, the unlocked level 2, 2500 coins, the
            // 500-coin reward for level 1, music off and the tutorial as seen.
            Assert.False(Game.ProfileManager.IsMusicOn || Game.ProfileManager.FirstTime);
            System.IO.File.Delete(file);
        }

        [Fact]
        public void DamagedSavedProfileAndCoinsAreReplacedByFreshOnes()
        {
            // The profile is not base64, and the coins decode to text that is not a number; both
            // are replaced by fresh values and the profile is saved again.
            PlayerPrefs.SetString("Profile", "not base64");
            PlayerPrefs.SetString("Coins", System.Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes("lots\n")));
            Boot();
            Assert.Equal(100, Game.ProfileManager.Levels.Count);
            Assert.False(Game.ProfileManager.Levels[0].IsLocked);
            Assert.Equal(2000, Game.CoinsManager.TotalCoins);
            Assert.NotEqual("not base64", PlayerPrefs.GetString("Profile"));
        }

        [Fact]
        public void BannerShowsOnMenusHidesInPlayAndRemovedAdsAreKept()
        {
            Play();
            // The banner is hidden while a level is played and shown again in the pause box.
            Assert.False(Game.AdsManager.IsBannerOnScreen);
            Do("click pause");
            Assert.True(Game.AdsManager.IsBannerOnScreen);

            // Removing ads hides the banner, and a later Boot keeps the flag and creates no new
            // banner.
            Game.AdsManager.RemoveAds();
            Assert.False(Game.AdsManager.IsBannerOnScreen);
            var banners = SA_Singleton<AndroidAdMobController>.instance.BannersCreated;
            Boot();
            Assert.True(Game.AdsManager.AdsRemoved);
            Assert.Equal(banners, SA_Singleton<AndroidAdMobController>.instance.BannersCreated);
        }

        [Fact]
        public void AchievementsAreSkippedWhileNotSignedIn()
        {
            Play();
            Do("swipe 4 2 up", "wait 5");
            Assert.Equal(GPConnectionState.STATE_DISCONNECTED, GooglePlayConnection.state);
            Assert.Empty(PlayGamesRequests);
        }

        [Fact]
        public void CloudsMoveOnMenusAndStopInPlay()
        {
            Boot();
            var cloud = Find<Cloud>();
            // The cloud drifts over two seconds on the menu; after Play the same cloud is back at
            // its starting position.
            var start = cloud.transform.position;
            Do("wait 2");
            Assert.NotEqual(start, cloud.transform.position);
            Do("click play");
            Assert.Equal(start, cloud.transform.position);
        }

        [Fact]
        public void AnImpactShakesTheBoardAndShowsTheFog()
        {
            Play();
            var board = Engine.Find("board").transform;
            // The swipe is sent directly, and after 43 frames the impact has pushed the board
            // below zero and the fog is playing on the Effects layer.
            Example.Host.Swipe(4, 2, "up");
            Engine.RunFrames(43);
            Assert.True(board.position.y < 0);
            var fog = Find<ParticleSystem>();
            Assert.True(fog.isPlaying);
            Assert.Equal("Effects", fog.renderer.sortingLayerName);
        }

        [Fact]
        public void PulseSwellsAndSettlesBack()
        {
            var pulse = new GameObject("pulse").AddComponent<PulseEffect>();
            // With an amount of 2 over 1 second, the scale is above 1.9 halfway through and
            // returns to exactly one after the pulse ends.
            pulse.amount = new Vector3(2, 2, 1);
            pulse.duration = 1;
            pulse.Pulse();
            Engine.RunSeconds(0.5f);
            Assert.True(pulse.transform.localScale.x > 1.9f);
            Engine.RunSeconds(0.6f);
            Assert.Equal(Vector3.one, pulse.transform.localScale);
        }

        [Fact]
        public void UISpriteAnimatorRunsOnUITimeWhileTheGameIsPaused()
        {
            var completed = 0;
            var ui = new GameObject("ui").AddComponent<tk2dUISpriteAnimator>();
            var game = new GameObject("game").AddComponent<tk2dSpriteAnimator>();
            // The UI animator adds 1 on completion and the game animator adds 100, so a total of 1
            // shows that only the UI one finished while the time scale was 0.
            ui.AnimationCompleted = game.AnimationCompleted = (animator, clip) => completed += animator == ui ? 1 : 100;
            Time.timeScale = 0;
            ui.Play();
            game.Play();
            Engine.RunSeconds(1.1f);
            Assert.Equal(1, completed);
        }

        [Fact]
        public void ParticleSortingLayerSetsTheSystemAndItsChildren()
        {
            var root = new GameObject("fog");
            // The root starts inactive, so the layer and order are applied when it is activated,
            // to the root's renderer and its child's alike.
            root.SetActive(false);
            var child = new GameObject("sparks");
            child.transform.parent = root.transform;
            foreach (var o in new[] { root, child })
            {
                o.AddComponent<ParticleSystem>();
                o.AddComponent<Renderer>();
            }
            var sorting = root.AddComponent<ParticleSortingLayer>();
            sorting.layerName = "Front";
            sorting.order = 7;
            root.SetActive(true);
            Assert.Equal(new[] { "Front:7", "Front:7" }, new[] { root, child }.Select(o => o.GetComponent<Renderer>().sortingLayerName + ":" + o.GetComponent<Renderer>().sortingOrder));
        }
    }
}
