/*
 * Checks single rules in isolation, usually by calling managers, components and tween helpers
 * directly instead of going through the UI. Tests that need a running game call Boot, Levels or
 * Play first; tests that only need one component build a bare GameObject and step the engine by
 * frames or seconds. The expected values act as worked examples of each rule, such as star limits,
 * coin caps, the page size of 25 levels and the layout of saved lines.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using Components;
using Components.Game;
using Components.Levels;
using Controllers;
using Example;
using Managers;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The rules, branches and error paths that the jobs rest on, grouped by part.
    /// </summary>
    public class RuleTests : GameTest
    {
        [Fact]
        public void ResultsGiveStarsByMovesAndPointsByTimeLeft()
        {
            var results = new ResultsManager { ThreeStarsMoves = 3, TwoStarsMoves = 5 };
            var level = new Level(1);
            // With limits of 3 and 5 moves, 3 moves give three stars, 4 or 5 give two, and 6 give
            // one. With 12.5 seconds left and 3 moves, the result is 4300 points.
            Assert.Equal(new[] { 3, 2, 2, 1 }, new[] { 3, 4, 5, 6 }.Select(m => results.GetResult(level, TimeSpan.Zero, m).stars));
            Assert.Equal(4300, results.GetResult(level, TimeSpan.FromSeconds(12.5), 3).points);
        }

        [Fact]
        public void ABetterResultHasMorePointsThenFewerMovesThenMoreTimeLeft()
        {
            var results = new ResultsManager();
            Level.Result Result(int points, int moves, int seconds)
            {
                return new Level.Result { points = points, moves = moves, timeLeft = TimeSpan.FromSeconds(seconds) };
            }
            // More points win whatever the moves or time. With equal points, fewer moves win, then
            // more time left; an equal result is not better.
            var old = Result(100, 5, 10);
            Assert.True(results.IsBetter(old, Result(101, 9, 0)));
            Assert.False(results.IsBetter(old, Result(99, 1, 60)));
            Assert.True(results.IsBetter(old, Result(100, 4, 0)));
            Assert.False(results.IsBetter(old, Result(100, 6, 60)));
            Assert.True(results.IsBetter(old, Result(100, 5, 11)));
            Assert.False(results.IsBetter(old, Result(100, 5, 10)));
        }

        [Fact]
        public void ALevelLineReadsBackWhatWasSaved()
        {
            var time = new TimeSpan(0, 0, 1, 5, 250);
            var level = new Level(7) { IsLocked = false, Stars = 2, BestResult = new Level.Result { points = 120, moves = 8, stars = 3, timeLeft = time } };
            var line = level.Serialize();
            var read = new Level(7);
            read.Deserialize(line);
            // The line holds the locked flag, the stars, an unset result of all zeros, and the
            // best result as points-moves-stars-minutes:seconds:milliseconds, so 1 min 5 s 250 ms
            // becomes 1:5:250. The file name pads the number to three digits.
            Assert.Equal("False;2;0-0-0-0:0:0;120-8-3-1:5:250", line);
            Assert.Equal((false, 2, 120, 8, 3, time), (read.IsLocked, read.Stars, read.BestResult.points, read.BestResult.moves, read.BestResult.stars, read.BestResult.timeLeft));
            Assert.Equal("level007", read.File);
        }

        [Fact]
        public void AMalformedResultLineKeepsTheDefaults()
        {
            var result = new Level.Result();
            // A line with too few parts leaves every default, including 30 seconds left. A time
            // without milliseconds still keeps the points read before it, but the time stays at
            // its default.
            result.Deserialize("1-2-3");
            Assert.Equal((0, 0, 0, TimeSpan.FromSeconds(30)), (result.points, result.moves, result.stars, result.timeLeft));
            result.Deserialize("120-8-3-1:5");
            Assert.Equal((120, TimeSpan.FromSeconds(30)), (result.points, result.timeLeft));
        }

        [Fact]
        public void CoinsForALevelPayOnlyTheGainOverTheBestReward()
        {
            Boot();
            var coins = Game.CoinsManager;
            // For level 3, one star pays 50 and three stars pay 450 more, a 500 total; two stars
            // later pay 0. The balance is 2000 + 500 = 2500.
            Assert.Equal(new[] { 50, 450, 0 }, new[] { 1, 3, 2 }.Select(stars => coins.SetCoinsForLevel(3, stars)));
            Assert.Equal(2500, coins.TotalCoins);
            Assert.Equal(500, coins.GetCoinsForLevel(3));
        }

        [Fact]
        public void CoinsStayBetweenZeroAndTheMaximumAndAFortuneCountsAsMoney()
        {
            Boot();
            GooglePlayConnection.state = GPConnectionState.STATE_CONNECTED;
            var coins = Game.CoinsManager;
            // Coins are capped at 999999 (the connected state lets the money achievement request
            // be recorded). Removing more than is held, or a negative update, gives 0, and a large
            // update gives the cap.
            coins.AddCoins(2000000);
            Assert.Equal(999999, coins.TotalCoins);
            Assert.Contains("unlock achievement YOUR_ACHIEVEMENT_MONEY_ID", PlayGamesRequests);
            coins.RemoveCoins(5000000);
            Assert.Equal(0, coins.TotalCoins);
            coins.UpdateCoins(-5);
            Assert.Equal(0, coins.TotalCoins);
            coins.UpdateCoins(1234567);
            Assert.Equal(999999, coins.TotalCoins);
        }

        [Fact]
        public void AnUnlockedAchievementReplyIsWorthFiveHundredCoins()
        {
            Boot();
            // Only a successful reply with the unlocked status pays 500 coins; success alone or
            // the status alone pays nothing.
            GooglePlayManager.ActionAchievementUpdated(new GP_GamesResult { isSuccess = true, response = GP_GamesStatusCodes.STATUS_OK });
            GooglePlayManager.ActionAchievementUpdated(new GP_GamesResult { isSuccess = false, response = GP_GamesStatusCodes.STATUS_ACHIEVEMENT_UNLOCKED });
            Assert.Equal(2000, Game.CoinsManager.TotalCoins);
            GooglePlayManager.ActionAchievementUpdated(new GP_GamesResult { isSuccess = true, response = GP_GamesStatusCodes.STATUS_ACHIEVEMENT_UNLOCKED });
            Assert.Equal(2500, Game.CoinsManager.TotalCoins);
        }

        [Fact]
        public void TheFirstPageIsFreeAndEachBoughtPageCountsForItsOwnLevelsAfterARestart()
        {
            Boot();
            var store = Game.StoreManager;
            var levels = Game.ProfileManager.Levels;
            // Index 24 is level 25, the last on the free page, and index 25 starts page 1. Buying
            // page 1 covers indices 25 to 49 only.
            Assert.True(store.IsLevelBought(levels[24]));
            Assert.False(store.IsLevelBought(levels[25]));
            store.BoughtPage(1);
            Assert.True(store.IsLevelBought(levels[25]) && store.IsLevelBought(levels[49]));
            Assert.False(store.IsLevelBought(levels[50]) || store.IsLevelBought(levels[99]));
            store.BoughtPage(2);
            store.Save();

            // A new StoreManager reads the saved pages, so page 2 covers indices 50 to 74 after a
            // restart.
            var again = new StoreManager();
            again.Initialize();
            Assert.True(again.IsPageBought(1) && again.IsPageBought(2));
            Assert.True(again.IsLevelBought(levels[50]) && again.IsLevelBought(levels[74]));
            Assert.False(again.IsLevelBought(levels[75]));
        }

        [Fact]
        public void DamagedBoughtPagesStartAgainFromTheFirstPage()
        {
            // A flag that is not a boolean makes the whole list fall back to the first page only,
            // and the repaired list is written back with a semicolon after each flag.
            PlayerPrefs.SetString("BoughtLevels", "True;maybe;");
            Boot();
            Assert.Equal(new[] { true, false, false, false }, Game.StoreManager.BoughtLevels);
            Assert.Equal("True;False;False;False;", PlayerPrefs.GetString("BoughtLevels"));
        }

        [Fact]
        public void NextLevelOpensTheListPastLevelFiftyOrWhenTheNextIsLocked()
        {
            Levels();
            var scenes = Game.SceneManager;
            var levels = Game.ProfileManager.Levels;
            levels[49].IsLocked = levels[50].IsLocked = false;
            // From index 49, level 50, NextLevel opens the list even though level 51 is unlocked.
            // RunFrame after each call lets the scene change take effect.
            scenes.LoadLevel(levels[49]);
            Engine.RunFrame();
            scenes.NextLevel();
            Engine.RunFrame();
            Assert.Equal(SceneManager.Scene.Levels, Scene);

            scenes.LoadLevel(levels[0]);
            Engine.RunFrame();
            // From level 1, with level 2 still locked, no level scene opens; once level 2 is
            // unlocked, NextLevel loads it.
            scenes.NextLevel();
            Engine.RunFrame();
            Assert.Null(Find<LevelSceneController>());

            levels[1].IsLocked = false;
            scenes.LoadLevel(levels[0]);
            Engine.RunFrame();
            scenes.NextLevel();
            Engine.RunFrame();
            Assert.Equal(2, scenes.CurrentLevel.Number);
            Assert.NotNull(Find<LevelSceneController>());
        }

        [Fact]
        public void TheNextLevelUnlocksOnlyAfterStarsAndWhenItsPageIsBought()
        {
            Levels();
            var scenes = Game.SceneManager;
            var levels = Game.ProfileManager.Levels;
            // Level 1 has no previous level, and level 2's previous counts as played only once it
            // has stars.
            Assert.False(scenes.IsPreviousPlayed(levels[0]) || scenes.IsPreviousPlayed(levels[1]));
            levels[0].Stars = 1;
            Assert.True(scenes.IsPreviousPlayed(levels[1]));

            levels[24].IsLocked = false;
            // Level 25 unlocks nothing at zero stars, or at two stars while page 1 is not bought;
            // buying that page lets level 26 unlock.
            scenes.LoadLevel(levels[24]);
            scenes.UnlockNextLevel();
            levels[24].Stars = 2;
            scenes.UnlockNextLevel();
            Assert.True(levels[25].IsLocked);
            Game.StoreManager.BoughtPage(1);
            scenes.UnlockNextLevel();
            Assert.False(levels[25].IsLocked);
        }

        [Fact]
        public void MouseSwipesGiveTheirDirectionAndAPressOffTheBoardGivesNone()
        {
            Play();
            var gestures = new GestureManager();
            var seen = new List<Direction>();
            gestures.OnSwipeGesture += gesture => seen.Add(gesture.Direction);
            void Swipe(Vector3 from, Vector3 to)
            {
                Engine.SetMouse(Camera.main.WorldToScreenPoint(from), true, false);
                gestures.DetectGesture();
                Engine.SetMouse(Camera.main.WorldToScreenPoint(to), false, true);
                gestures.DetectGesture();
            }
            // Each swipe starts at one board point and moves 0.6 units. A mainly sideways diagonal
            // counts as Right and a mainly upward one as Up. The press off the board adds nothing,
            // so seven swipes give six directions.
            var cell = new Vector3(2.55f, 2.55f);
            foreach (var step in new[] { new Vector3(0, 0.6f), new Vector3(0, -0.6f), new Vector3(-0.6f, 0), new Vector3(0.6f, 0) })
            {
                Swipe(cell, cell + step);
            }
            Swipe(new Vector3(0.15f, 7.95f), new Vector3(0.75f, 7.45f));
            Swipe(new Vector3(4.5f, 0.15f), new Vector3(4, 0.75f));
            Swipe(new Vector3(-3, -3), new Vector3(-3, -2));
            Assert.Equal(new[] { Direction.Up, Direction.Down, Direction.Left, Direction.Right, Direction.Right, Direction.Up }, seen);
        }

        [Fact]
        public void NoMonsterEntersATakenCellAndOneLeavingTheBoardGoesBackToThePool()
        {
            Play();
            // The block takes the cell the first swipe would fill, so no monster appears. The
            // swipe in the next column sends its monster off the board within a second, leaving
            // the count at 1 after 2 moves.
            Place("Block", 4, 0);
            Do("swipe 4 2 up");
            Assert.Null(Find<Monster>());
            Do("swipe 3 2 up", "wait 1");
            Assert.Null(Find<Monster>());
            Assert.Equal("1", Text("count"));
            Assert.Equal(2, Find<LevelSceneController>().moves);

            // Moving the board by one cell changes where the swipe lands, and again no monster
            // appears.
            Engine.Find("board").transform.position = new Vector3(Scenes.Cell, 0);
            Do("swipe 5 2 up");
            Assert.Null(Find<Monster>());
        }

        [Fact]
        public void AnArrowTurnsAMonster()
        {
            Play();
            Place("Arrow_Right", 4, 4);
            Place("Block", 7, 4);
            Do("swipe 4 2 up");
            var monster = Find<Monster>();
            Assert.Equal(Direction.Right, monster.direction);
            // The arrow turns the upward monster right, and it stops at (3.6, 2.4), column 6, row
            // 4, just before the block at column 7 when a cell is 0.6 units.
            Assert.Equal(new Vector3(3.6f, 2.4f), monster.transform.localPosition);
        }

        [Fact]
        public void ABumperSendsAMonsterBack()
        {
            Play();
            Place("Bumper", 4, 5);
            Host.Swipe(4, 2, "up");
            // After 30 frames the monster has hit the bumper and is moving down.
            Engine.RunFrames(30);
            var monster = Find<Monster>();
            Assert.Equal(Direction.Down, monster.direction);
            Assert.True(monster.rigidbody2D.velocity.y < 0);
        }

        [Fact]
        public void IceBreaksAfterItsHits()
        {
            Play();
            // With two hits, the first swipe leaves the ice in place, the second breaks it, and
            // the third swipe finishes the level.
            Place("Ice", 4, 6).GetComponent<Ice>().numHits = 2;
            Do("swipe 4 2 up");
            Assert.NotNull(Find<Ice>());
            Do("swipe 4 5 up");
            Assert.Null(Find<Ice>());
            Do("swipe 4 5 up", "wait 1");
            Assert.Equal(SceneManager.Scene.Summary, Scene);
        }

        [Fact]
        public void APuddleHoldsAMonsterUntilItIsPushedOut()
        {
            Play();
            Place("Puddle", 4, 3);
            Do("swipe 4 2 up");
            // The puddle at column 4, row 3 holds the monster at (2.4, 1.8); a swipe from that
            // cell pushes it out and finishes the level.
            Assert.Equal(new Vector3(2.4f, 1.8f), Find<Monster>().transform.localPosition);
            Do("swipe 4 3 up", "wait 1");
            Assert.Equal(SceneManager.Scene.Summary, Scene);
        }

        [Fact]
        public void TimerCountsDownRaisesElapsedOnceAndResetsToTheFullTime()
        {
            var timer = new GameObject("timer").AddComponent<Timer>();
            var elapsed = 0;
            timer.TimeElapsed += () => elapsed++;
            timer.Time = TimeSpan.FromSeconds(2);
            // The timer does not count before StartTimer. One second of two leaves about half, and
            // ResetTimer restores the full 2 seconds.
            Engine.RunSeconds(0.5f);
            Assert.Equal(1, timer.PercentLeft);
            timer.StartTimer();
            Engine.RunSeconds(1);
            Assert.InRange(timer.PercentLeft, 0.45f, 0.55f);
            timer.ResetTimer();
            Assert.Equal(TimeSpan.FromSeconds(2), timer.Time);
            // Running past zero raises TimeElapsed once and leaves the timer at 0 with a zeroed
            // text.
            Engine.RunSeconds(3);
            Assert.Equal((1, 0f, "00:00:000"), (elapsed, timer.PercentLeft, timer.TimeString));
        }

        [Fact]
        public void AnInterstitialMayShowEveryFifthTime()
        {
            Boot();
            // Each read of CanShowInterstitialAd counts as one ask, and only the fifth and tenth
            // asks, indices 4 and 9, are true.
            var answers = Enumerable.Range(0, 10).Select(_ => Game.AdsManager.CanShowInterstitialAd).ToArray();
            Assert.Equal(new[] { 4, 9 }, Enumerable.Range(0, 10).Where(i => answers[i]));
        }

        [Fact]
        public void TheLevelPagesSnapTowardTheDragAndTheDotsIgnoreAMissingPage()
        {
            Levels();
            var area = Find<PageableScrollArea>();
            // A drag past page 0 stays at page 0 and x 0. A drag of -300 stops at the last page,
            // 3, at x -15, and a small drag back moves to page 2.
            Do("drag 30");
            Assert.Equal((0, 0f), (area.page, area.transform.position.x));
            Do("drag -300");
            Assert.Equal((3, -15f), (area.page, area.transform.position.x));
            Do("drag 30");
            Assert.Equal(2, area.page);

            var pages = Find<Pages>();
            // There is no eighth page, and the dot for page 2 stays active.
            pages.SetPage(7);
            Assert.True(pages.dots[2].active.activeSelf);
        }

        [Fact]
        public void ClearTextsCountUpInTheirFormats()
        {
            // This local helper hides the base Text helper and builds a bare text component with
            // its own text mesh.
            T Text<T>() where T : LevelClearText
            {
                var o = new GameObject(typeof(T).Name);
                var text = o.AddComponent<T>();
                text.value = o.AddComponent<tk2dTextMesh>();
                return text;
            }
            var points = Text<LevelClearText>();
            var time = Text<TimeLeft>();
            var done = false;
            points.ShowComplete = () => done = true;
            // After the count-up, 37.6 points show as 0038 and 83450 ms as 01:23.450, and
            // ShowComplete has fired.
            points.Show(0, 37.6f);
            time.Show(0, 83450);
            Engine.RunSeconds(1.1f);
            Assert.Equal(("0038", "01:23.450", true), (points.value.text, time.value.text, done));
        }

        [Fact]
        public void SetSpriteTweensTheSpritesAlphaOrScaleAndRefusesTheRest()
        {
            var sprite = new GameObject("sprite").AddComponent<tk2dSprite>();
            // The scale tween, changed to an alpha tween, finds the sprite on its object and fades
            // it to 0. The sprite scale tween sets the sprite's own scale, keeps z at 1, and
            // leaves the transform's scale unchanged.
            var fade = LeanTween.scale(sprite.gameObject, Vector3.zero, 0.5f);
            fade.type = TweenAction.ALPHA;
            fade.setSprite();
            LeanTween.scale(sprite.gameObject, new Vector3(3, 3, 3), 0.5f).setSprite(sprite);
            Engine.RunSeconds(0.6f);
            Assert.Equal(0, sprite.color.a);
            Assert.Equal(new Vector3(3, 3, 1), sprite.scale);
            Assert.Equal(Vector3.one, sprite.transform.localScale);

            // A move tween cannot target a sprite, and an object without a sprite cannot be found,
            // so both throw.
            Assert.Throws<UnityException>(() => LeanTween.moveX(sprite.gameObject, 1, 1).setSprite(sprite));
            Assert.Throws<UnityException>(() => LeanTween.scale(new GameObject("bare"), Vector3.one, 1).setSprite());
        }
    }
}
