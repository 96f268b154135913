/*
 * Builds each scene and each loadable prefab in code and registers them with the engine under the
 * numbers and names the game asks for. Main calls Register before loading scene 0: prefabs come
 * first, then eight builders, and scenes 6 and 7 are both built by BuildPlay. Every builder places
 * a camera, makes a root object with the scene's controller, and wires that controller's fields to
 * child objects made through Make and Add. The object names matter beyond the wiring, since Host
 * finds buttons and toggles by them and Show prints them. Message boxes sit at x 14, outside the
 * band Host treats as on screen.
 */
using System;
using Components;
using Components.Game;
using Components.Levels;
using Controllers;
using Effects;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// The scene files of the engine are assets and are not written: each builder creates, in code, the
    /// scene's controller and only the objects its fields and look-ups need, with no art.
    /// </summary>
    public static class Scenes
    {
        /// <summary>
        /// One board cell in world units. The board is 9 by 14 cells, cell (c, r) is centred at
        /// (c*Cell, r*Cell), and Host.Swipe uses the same value.
        /// </summary>
        public const float Cell = 0.6f;

        public static void Register()
        {
            // The builders load Gui/LevelButton, Monster_1, Monster_2 and Fog through
            // Resources.Load, so the prefabs are registered ahead of the scenes.
            RegisterPrefabs();
            Engine.RegisterScene(0, BuildStart);
            Engine.RegisterScene(1, BuildMainMenu);
            Engine.RegisterScene(2, BuildOptions);
            Engine.RegisterScene(3, BuildLevels);
            Engine.RegisterScene(4, BuildStore);
            Engine.RegisterScene(5, BuildSummary);
            // Two numbers share one builder; the flag picks the tutorial controller and its hand.
            Engine.RegisterScene(6, () => BuildPlay(false));
            Engine.RegisterScene(7, () => BuildPlay(true));
        }

        private static void RegisterPrefabs()
        {
            // None gets no prefab; the four names become Arrow_Down, Arrow_Left, Arrow_Right and
            // Arrow_Up.
            foreach (var arrow in new[] { Direction.Down, Direction.Left, Direction.Right, Direction.Up })
            {
                // Each foreach pass gets its own arrow variable, so every lambda keeps its own
                // direction. Arrows are trigger boxes tagged Entity.
                Engine.RegisterPrefab("Arrow_" + arrow, p => Piece<Arrow>(p, true, "Entity").direction = arrow);
            }
            // Passing LevelEntity itself as T makes Piece skip its extra LevelEntity, so a block
            // has just one.
            Engine.RegisterPrefab("Block", p => Piece<LevelEntity>(p, false, "Entity"));
            // The bumper's box gets bounce set. Bumpers and ice are solid untagged pieces, while
            // puddles are untagged triggers.
            Engine.RegisterPrefab("Bumper", p => Piece<Bumper>(p, false, "Untagged").GetComponent<BoxCollider2D>().bounce = true);
            Engine.RegisterPrefab("Ice", p => Piece<Ice>(p, false, "Untagged"));
            Engine.RegisterPrefab("Puddle", p => Piece<Puddle>(p, true, "Untagged"));
            // A star gets a LevelEntity and a Star only: no collider, tag or layer, unlike the
            // pieces above.
            Engine.RegisterPrefab("Star", p =>
            {
                p.AddComponent<LevelEntity>();
                p.AddComponent<Star>();
            });
            Engine.RegisterPrefab("Gui/Clouds", p =>
            {
                // Three clouds, cloud1 to cloud3, sit at x -10 and y 0, 2 and 4, with durations
                // 20, 25 and 30 and pauses 0, 1 and 2.
                for (var i = 0; i < 3; i++)
                {
                    var cloud = Add<Cloud>("cloud" + (i + 1), p.transform, -10, 2 * i);
                    cloud.duration = 20 + 5 * i;
                    cloud.pause = i;
                }
            });
            for (var i = 1; i <= 2; i++)
            {
                // The lambda does not use i, so Monster_1 and Monster_2 come out the same.
                Engine.RegisterPrefab("Monster_" + i, p =>
                {
                    p.tag = "Monster";
                    p.layer = 8;
                    // A radius of half a Cell, 0.3, makes a monster as wide as one cell; layer 8
                    // is the layer the pieces use too.
                    p.AddComponent<CircleCollider2D>().radius = Cell / 2;
                    p.AddComponent<Rigidbody2D>().isKinematic = true;
                    p.AddComponent<Animator>();
                    p.AddComponent<Monster>().speed = 8;
                });
            }
            Engine.RegisterPrefab("Fog", p =>
            {
                p.AddComponent<ParticleSystem>();
                p.AddComponent<Renderer>();
                // The fog's particles are drawn on the Effects sorting layer at order 1.
                var sorting = p.AddComponent<ParticleSortingLayer>();
                sorting.layerName = "Effects";
                sorting.order = 1;
            });
            Engine.RegisterPrefab("Gui/LevelButton", p =>
            {
                // The tk2dUIItem is what Host.ClickLevel clicks.
                p.AddComponent<tk2dUIItem>();
                var button = p.AddComponent<LevelButton>();
                button.numberText = Add<tk2dTextMesh>("number", p.transform);
                button.stars = new LevelStar[3];
                for (var i = 0; i < 3; i++)
                {
                    // Each of the three stars, star1 to star3, holds gained, locked and notGained
                    // children; show prints only the active ones.
                    var star = Add<LevelStar>("star" + (i + 1), p.transform);
                    star.gained = Make("gained", star.transform);
                    star.locked = Make("locked", star.transform);
                    star.notGained = Make("notGained", star.transform);
                    button.stars[i] = star;
                }
                // The button's own locked, unlocked and paid objects sit beside the stars, so Show
                // lists them in the same brackets.
                button.locked = Make("locked", p.transform);
                button.unlocked = Make("unlocked", p.transform);
                button.paid = Make("paid", p.transform);
            });
        }

        /// <summary>
        /// A board piece: on layer 8 with a box of one cell, and a LevelEntity as every piece has.
        /// </summary>
        private static T Piece<T>(GameObject piece, bool trigger, string tag) where T : Component
        {
            // Every piece shares layer 8 with the monsters and has a one-cell box; trigger sets
            // isTrigger on that box.
            piece.tag = tag;
            piece.layer = 8;
            var box = piece.AddComponent<BoxCollider2D>();
            box.size = new Vector2(Cell, Cell);
            box.isTrigger = trigger;
            if (typeof(T) != typeof(LevelEntity))
            {
                piece.AddComponent<LevelEntity>();
            }
            // T is returned so callers can set its fields in the same lambda, as the arrows and
            // the bumper do.
            return piece.AddComponent<T>();
        }

        private static void BuildStart()
        {
            // The start scene needs only a camera and two root objects.
            Camera(0, 0);
            Add<BlockMonsters>("BlockMonsters", null);
            Add<Loading>("Loading", null);
        }

        private static void BuildMainMenu()
        {
            Camera(0, 0);
            var menu = Add<MainMenuSceneController>("MainMenu", null);
            // The names given here are the names the click command takes, as in "click play".
            menu.playButton = Button("play", menu.transform);
            menu.storeButton = Button("store", menu.transform);
            menu.optionsButton = Button("options", menu.transform);
            menu.facebookButton = Button("facebook", menu.transform);
            menu.googleButton = Button("google", menu.transform);
            menu.twitterButton = Button("twitter", menu.transform);
            menu.googleplayButton = Button("googleplay", menu.transform);
            // The quit box is built with Confirm, so it sits at x 14, off screen.
            menu.quitMessageBox = Confirm("quitBox", menu.transform);
        }

        private static void BuildOptions()
        {
            Camera(0, 0);
            var options = Add<OptionsSceneController>("Options", null);
            options.backButton = Button("back", options.transform);
            options.resetProfileButton = Button("resetProfile", options.transform);
            // Music and sound are toggle buttons, reached by the toggle command and printed as
            // (on) or (off).
            options.musicButton = Add<tk2dUIToggleButton>("music", options.transform);
            options.soundButton = Add<tk2dUIToggleButton>("sound", options.transform);
            options.tutorialButton = Button("tutorial", options.transform);
            options.restorePurchases = Button("restorePurchases", options.transform);
            options.resetMessageBox = Confirm("resetBox", options.transform);
        }

        private static void BuildLevels()
        {
            Camera(0, 0);
            var levels = Add<LevelsSceneController>("Levels", null);
            levels.backButton = Button("back", levels.transform);
            // The Setup object is created and assigned before its fields are filled, so the
            // controller already holds it.
            var setup = levels.setup = new LevelsSceneController.Setup();
            setup.levelsArea = Add<PageableScrollArea>("levelsArea", levels.transform);
            setup.levelsArea.maxPage = 3;
            setup.levelPages = new LevelPage[4];
            for (var i = 0; i < 4; i++)
            {
                // Page i sits at x 5*i: page1 at 0, page2 at 5, page3 at 10, page4 at 15. With the
                // camera at x 0, only page1 lies within 3.7, so the level command finds only its
                // buttons until the area moves.
                var page = Add<LevelPage>("page" + (i + 1), setup.levelsArea.transform, 5 * i);
                // Pages start at levels 1, 26, 51 and 76, each holding 25 in rows of 5, so the
                // four pages cover levels 1 to 100.
                page.startLevel = 1 + 25 * i;
                page.numLevels = 25;
                page.numLevelsPerRow = 5;
                page.levelSize = new Vector2(0.7f, 0.7f);
                page.offset = new Vector2(0.1f, 0.1f);
                page.startX = -1.6f;
                // Loads the prefab registered in RegisterPrefabs.
                page.levelPrefab = Resources.Load<GameObject>("Gui/LevelButton");
                setup.levelPages[i] = page;
            }
            // This box is built with Box rather than Confirm: it has a message text and an accept
            // button, but no cancel.
            setup.missingCoinsMessageBox = Box<MessageBox>("missingCoinsBox", levels.transform);
            Add<tk2dTextMesh>("message", setup.missingCoinsMessageBox.transform);
            setup.missingCoinsMessageBox.acceptButton = Button("accept", setup.missingCoinsMessageBox.transform);
            setup.addCoinsButton = Button("addCoins", levels.transform);
            setup.unlockLevelsPage2 = Button("unlockPage2", levels.transform);
            setup.unlockLevelsPage3 = Button("unlockPage3", levels.transform);
            setup.unlockLevelsPage4 = Button("unlockPage4", levels.transform);
            // Pages gets the same scroll area and one dot per page, each dot with active and
            // inactive children.
            var pages = Add<Pages>("Pages", levels.transform);
            pages.pageableScrollArea = setup.levelsArea;
            pages.dots = new PageDot[4];
            for (var i = 0; i < 4; i++)
            {
                var dot = pages.dots[i] = Add<PageDot>("dot" + (i + 1), pages.transform);
                dot.active = Make("active", dot.transform);
                dot.inactive = Make("inactive", dot.transform);
            }
            // The coins panel hangs under the levels root at x 0, so its plus button is on screen
            // with the level buttons.
            Coins(levels.transform);
        }

        private static void BuildStore()
        {
            Camera(0, 0);
            var store = Add<StoreSceneController>("Store", null);
            store.backButton = Button("back", store.transform);
            // The store's buy buttons all live in one Setup, made in an initializer.
            store.setup = new StoreSceneController.Setup
            {
                buyCoins10000 = Button("coins10000", store.transform),
                buyCoins50000 = Button("coins50000", store.transform),
                buyCoins100000 = Button("coins100000", store.transform),
                buyRemoveAds = Button("removeAds", store.transform)
            };
        }

        private static void BuildSummary()
        {
            Camera(0, 0);
            var summary = Add<SumarySceneController>("Summary", null);
            var setup = summary.setup = new SumarySceneController.Setup();
            // Text<LevelClearText> links coins and points to their own text meshes; timeLeft gets
            // a TimeLeft on a text mesh with no such link.
            setup.coins = Text<LevelClearText>("coins", summary.transform);
            setup.points = Text<LevelClearText>("points", summary.transform);
            setup.timeLeft = Text<TimeLeft>("timeLeft", summary.transform);
            // Summary stars have gained and notGained children but no locked one, unlike the level
            // button's stars.
            setup.stars = new LevelClearStar[3];
            for (var i = 0; i < 3; i++)
            {
                var star = setup.stars[i] = Add<LevelClearStar>("star" + (i + 1), summary.transform);
                star.gained = Make("gained", star.transform);
                star.notGained = Make("notGained", star.transform);
            }
            setup.resetButton = Button("reset", summary.transform);
            setup.levelsButton = Button("levels", summary.transform);
            setup.nextButton = Button("next", summary.transform);
            // shareButton belongs to the controller, not to its Setup.
            summary.shareButton = Button("share", summary.transform);
        }

        /// <summary>
        /// The level and the tutorial share one layout; the tutorial adds the hand.
        /// </summary>
        private static void BuildPlay(bool tutorial)
        {
            // The camera looks at the board's centre: 4*Cell is 2.4 and 6.5*Cell is 3.9.
            Camera(4 * Cell, 6.5f * Cell);
            var root = Make(tutorial ? "Tutorial" : "Level", null);
            var board = Make("board", root.transform);
            board.tag = "Board";
            var area = board.AddComponent<BoxCollider2D>();
            area.isTrigger = true;
            // 9 by 14 cells is 5.4 by 8.4 units. Offset by (2.4, 3.9), the area runs from -0.3 to
            // 5.1 across and from -0.3 to 8.1 up, half a cell past the centres of columns 0 to 8
            // and rows 0 to 13.
            area.size = new Vector2(9 * Cell, 14 * Cell);
            area.offset = new Vector2(4 * Cell, 6.5f * Cell);
            var shake = board.AddComponent<ShakeEffect>();
            var stars = Add<tk2dSpriteAnimator>("starsAnimation", root.transform);
            stars.clip.length = 0.5f;
            var timer = Add<Timer>("timer", root.transform);
            // The pause box sits at x 14 in a root at 0, which is 11.6 from the camera at 2.4, so
            // its buttons stay off screen until it slides in.
            var pause = Box<GameActionBox>("pauseBox", root.transform);
            pause.resumeButton = Button("resume", pause.transform);
            pause.resetButton = Button("reset", pause.transform);
            pause.levelsButton = Button("levels", pause.transform);
            var timesUpBox = Box<GameActionBox>("timesUpBox", root.transform);
            // These buttons are named timesUpReset and timesUpLevels, apart from the pause box's
            // reset and levels, so each can be clicked by its own name.
            timesUpBox.resetButton = Button("timesUpReset", timesUpBox.transform);
            timesUpBox.levelsButton = Button("timesUpLevels", timesUpBox.transform);
            var resetTime = Button("resetTime", root.transform);
            var hurryUp = Add<Animator>("hurryUp", root.transform);
            var timesUp = Add<Animator>("timesUp", root.transform);
            var pauseButton = Button("pause", root.transform);
            var timeBar = Add<tk2dUIProgressBar>("timeBar", root.transform);
            var monstersLeft = Add<MonstersLeftPanel>("monstersLeft", root.transform);
            Add<tk2dTextMesh>("count", monstersLeft.transform);
            var coins = Coins(root.transform);
            // Countdown goes on a text mesh, and the CountdownAnimation beside it calls StartGame
            // three seconds after it starts.
            var countdown = Text<Countdown>("countdown", root.transform);
            countdown.gameObject.AddComponent<CountdownAnimation>();
            // These load the Monster_1 and Monster_2 prefabs registered above.
            var monsters = new[] { Resources.Load<GameObject>("Monster_1"), Resources.Load<GameObject>("Monster_2") };
            var fog = Resources.Load<GameObject>("Fog");

            // Both branches fill the same fields; only the controller type and the tutorial's hand
            // with its Animator differ.
            if (tutorial)
            {
                var controller = root.AddComponent<TutorialSceneController>();
                controller.fogEffectPrefab = fog;
                controller.setup = new TutorialSceneController.LevelSetup
                {
                    monsterPrefabs = monsters, board = board.transform, starsAnimation = stars, timer = timer,
                    pauseMessageBox = pause, resetTimeButton = resetTime, shakeEffect = shake, hurryUp = hurryUp,
                    timesUp = timesUp, PauseButton = pauseButton, TimeLeftPanel = timeBar, MonstersLeftPanel = monstersLeft,
                    CoinsPanel = coins, TimesUpMessageBox = timesUpBox, Hand = Add<TutorialHand>("hand", root.transform)
                };
                controller.setup.Hand.gameObject.AddComponent<Animator>();
            }
            else
            {
                var controller = root.AddComponent<LevelSceneController>();
                controller.fogEffectPrefab = fog;
                controller.setup = new LevelSceneController.LevelSetup
                {
                    monsterPrefabs = monsters, board = board.transform, starsAnimation = stars, timer = timer,
                    pauseMessageBox = pause, resetTimeButton = resetTime, shakeEffect = shake, hurryUp = hurryUp,
                    timesUp = timesUp, PauseButton = pauseButton, TimeLeftPanel = timeBar, MonstersLeftPanel = monstersLeft,
                    CoinsPanel = coins, TimesUpMessageBox = timesUpBox
                };
            }
        }

        private static CoinsPanel Coins(Transform parent)
        {
            // Used by the levels and play scenes; the panel's text object is named coins and its
            // button plus.
            var coins = Add<CoinsPanel>("coinsPanel", parent);
            coins.text = Add<tk2dTextMesh>("coins", coins.transform);
            coins.plusButton = Button("plus", coins.transform);
            return coins;
        }

        private static void Camera(float x, float y)
        {
            // Named Main Camera; Host reads Camera.main for OnScreen and for Swipe's screen
            // points.
            var camera = Add<Camera>("Main Camera", null, x, y);
            camera.orthographicSize = 6.4f;
        }

        /// <summary>
        /// A message box waits off screen, to the right, until it slides in.
        /// </summary>
        private static T Box<T>(string name, Transform parent) where T : Component
        {
            // x 14 is far past the 3.7 that Host.OnScreen allows, so the box and its buttons count
            // as off screen.
            return Add<T>(name, parent, 14);
        }

        /// <summary>
        /// A box with accept and cancel buttons, used for the quit and reset questions.
        /// </summary>
        private static MessageBox Confirm(string name, Transform parent)
        {
            var box = Box<MessageBox>(name, parent);
            box.acceptButton = Button("accept", box.transform);
            box.cancelButton = Button("cancel", box.transform);
            return box;
        }

        private static tk2dUIItem Button(string name, Transform parent)
        {
            // Only a named tk2dUIItem; the click command finds it by that name.
            return Add<tk2dUIItem>(name, parent);
        }

        private static T Text<T>(string name, Transform parent) where T : Component
        {
            var text = Add<tk2dTextMesh>(name, parent);
            var component = text.gameObject.AddComponent<T>();
            // Only LevelClearText gets its value linked to the text mesh; other types just share
            // the object.
            if (component is LevelClearText clear)
            {
                clear.value = text;
            }
            return component;
        }

        private static T Add<T>(string name, Transform parent, float x = 0, float y = 0) where T : Component
        {
            // The defaults put the object at its parent's origin.
            return Make(name, parent, x, y).AddComponent<T>();
        }

        private static GameObject Make(string name, Transform parent, float x = 0, float y = 0)
        {
            var o = new GameObject(name);
            // The parent is set before the local position, so x and y are relative to the parent;
            // a null parent leaves the object as a root.
            o.transform.parent = parent;
            o.transform.localPosition = new Vector3(x, y);
            return o;
        }
    }

    /// <summary>
    /// Plays the countdown's animation, as its animation events would: 2 and 1 a second apart, then the
    /// game starts.
    /// </summary>
    public class CountdownAnimation : MonoBehaviour
    {
        /// <summary>
        /// Start runs as a coroutine: the text turns to 2 after one second and to 1 after two, and
        /// StartGame is called after three.
        /// </summary>
        public System.Collections.IEnumerator Start()
        {
            var countdown = GetComponent<Countdown>();
            foreach (var text in new[] { "2", "1" })
            {
                yield return new WaitForSeconds(1);
                countdown.SetText(text);
            }
            yield return new WaitForSeconds(1);
            countdown.StartGame();
        }
    }
}
