/*
 * Runs a single puzzle level. On enable it reads a level text asset, instantiates its board
 * elements under the board transform, counts the stars and passes that count to
 * MonsterManager.Allocate, then waits for StartGame to switch to play. While playing, Update polls
 * gestures and the timer. A swipe either moves a touched monster or asks MonsterManager to spawn
 * one, and monsters report back through MonsterIsMoving, MonsterIsNotMoving and
 * MonsterOutOfBounds. CurrentLevelState gates input, so swipes and the timeout check act only in
 * Play. The level ends in TimesUp, which shows the failure box, or in LevelFinished, which scores
 * the run, records and saves it, and moves to the summary scene.
 */
using Components;
using Components.Game;
using Effects;
using Managers;
using Common;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using SceneManager = Managers.SceneManager;

namespace Controllers
{
    /// <summary>
    /// Instance is set in Awake to the most recently awakened controller and is the public handle
    /// through which monster callbacks and CheckIfFinished can be reached.
    /// </summary>
    public class LevelSceneController : MonoBehaviour
    {
        /// <summary>
        /// Scene references assigned in the Inspector. OnEnable and Update use timer, board,
        /// TimesUpMessageBox, PauseButton, hurryUp, timesUp and the three panels directly, so those
        /// must be set. starsAnimation, pauseMessageBox, resetTimeButton and shakeEffect are
        /// checked for null before use.
        /// </summary>
        [Serializable]
        public class LevelSetup
        {
            /// <summary>
            /// Passed with board to the MonsterManager constructor in OnEnable.
            /// </summary>
            public GameObject[] monsterPrefabs;
            public Transform board;

            [Header("Stars")]
            public tk2dSpriteAnimator starsAnimation;
            public Timer timer;

            [Header("Pause MessageBox")]
            public GameActionBox pauseMessageBox;
          
            public tk2dUIItem resetTimeButton;
            public ShakeEffect shakeEffect;


            [Header("Hurry Up")]
            public Animator hurryUp;

            [Header("Times' Up")]
            public Animator timesUp;

            [Header("In Game GUI")]
            public tk2dUIItem PauseButton;
            public tk2dUIProgressBar TimeLeftPanel;
            public MonstersLeftPanel MonstersLeftPanel;
            public CoinsPanel CoinsPanel;
            public GameActionBox TimesUpMessageBox;
        }

        /// <summary>
        /// The state starts at Start until StartGame sets Play. Play and Pause switch through the
        /// pause and resume handlers. No shown code leaves Failed or Finished once they are set.
        /// </summary>
        private enum LevelState
        {
            Start,
            Countdown,
            Play,
            Pause,
            Failed,
            Finished
        }

        public LevelSetup setup;
        public static LevelSceneController Instance { get; private set; }
        private GestureManager GestureManager { get; set; }
        public EntitiesManager EntitiesManager { get; set; }
        private MonsterManager MonsterManager { get; set; }
        private ResultsManager ResultManager { get; set; }
        private bool IsMonsterMoving { get; set; }
        private LevelState CurrentLevelState { get; set; }
        /// <summary>
        /// Timer value read from the level file, kept so OnResetTimeButtonClick can price the time
        /// used so far.
        /// </summary>
        private TimeSpan _levelTime; 
        public List<Transform> Stars { get; set; }
        public List<Monster> Monsters { get; set; }
        /// <summary>
        /// Counts accepted swipes. LevelFinished passes it to ResultManager to score the run.
        /// </summary>
        public int moves = 0;
        /// <summary>
        /// Number of Star components under the board after loading. Both the count passed to
        /// MonsterManager.Allocate and the finish test in CheckIfFinished depend on it.
        /// </summary>
        private int _numStars;
        
        /// <summary>
        /// Creates the managers before OnEnable runs, because OnEnable subscribes to GestureManager
        /// and uses ResultManager while loading the level.
        /// </summary>
        public void Awake()
        {
            Instance = this;
            GestureManager = new GestureManager();
            EntitiesManager = new EntitiesManager();
            ResultManager = new ResultsManager();
            CurrentLevelState = LevelState.Start;
            Stars = new List<Transform>();
            Monsters = new List<Monster>();
        }

        public void OnEnable()
        {
			SoundManager.StopMusicImmediately();
            BlockMonsters.Instance.CloudsManager.StopClouds();
            // Each subscription here is removed in OnDisable, so an enable and disable pair leaves
            // no handler behind.
            GestureManager.OnSwipeGesture += OnSwipeGesture;

            //Start Animation Completed
            if (setup.starsAnimation != null)
            {
                // Assigned rather than added, so it replaces any completion callback already on
                // this animator.
                setup.starsAnimation.AnimationCompleted = OnStartAnimationCompleted;
            }

            if (setup.pauseMessageBox != null)
            {
                setup.pauseMessageBox.OnResumeClick += OnResumeClick;
                setup.pauseMessageBox.OnResetClick += OnResetClick;
                setup.pauseMessageBox.OnLevelsClick += OnLevelsClick;
              
            }

            setup.TimesUpMessageBox.OnResetClick += OnResetClick;
            setup.TimesUpMessageBox.OnLevelsClick += OnLevelsClick;

            setup.PauseButton.OnClick += OnPauseClick;
            setup.PauseButton.gameObject.SetActive(false);

            // The paid time reset is wired only when GooglePlay is set. Otherwise its button is
            // hidden.
            if (BlockMonsters.Instance.GooglePlay)
            {
                if (setup.resetTimeButton != null)
                {
                    setup.resetTimeButton.OnClick += OnResetTimeButtonClick;
                }
            }

            else
            {
                if (setup.resetTimeButton != null)
                {
                    setup.resetTimeButton.gameObject.SetActive(false);
                }
            }

            //Load InterstitialAd
            BlockMonsters.Instance.AdsManager.LoadInterstitialAd();

            //Load Level
            LoadLevel(BlockMonsters.Instance.SceneManager.CurrentLevel.File);

            //Setup MonsterManager
            MonsterManager = new MonsterManager(setup.monsterPrefabs, setup.board);
            // Must follow LoadLevel, because _numStars is counted only once the board elements
            // exist.
            MonsterManager.Allocate(_numStars);
          
            // One fog effect is created per enable and reused for every monster impact. It stays
            // inactive until MonsterIsNotMoving positions and plays it.
            _fogInstance = (GameObject)Instantiate(fogEffectPrefab);
            _fogInstance.transform.parent = setup.board.transform;
            _fogInstance.SetActive(false);
        }

        public void Start()
        {
            BlockMonsters.Instance.AdsManager.HideBanner();
            BlockMonsters.Instance.AchievementManager.Addicted();
        }

        /// <summary>
        /// Expects a text asset in Resources. The first line is a TimeSpan for the timer, the next
        /// two are the three-star and two-star move limits, and each later line is one element.
        /// Blank lines are dropped by the split, so they don't shift these positions. Because the
        /// split uses Environment.NewLine, the file's line endings must match the platform's.
        /// </summary>
        private void LoadLevel(string file)
		{
			// Open asset text file
            string[] lines = Resources.Load<TextAsset>(file).ToString().Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);

            // Time
            setup.timer.Time = TimeSpan.Parse(lines[0]);
            // Keeps the starting time apart from setup.timer.Time so the reset price can compare
            // the two.
            _levelTime = setup.timer.Time;

			// Moves
            ResultManager.ThreeStarsMoves = int.Parse(lines[1]);
            ResultManager.TwoStarsMoves = int.Parse(lines[2]);

            // Create Game Elements
            for (var i = 3; i < lines.Length; i++)
			{
				var line = lines[i];
				CreateGameElement(setup.board, line);
            }

			//NumStars
            _numStars = setup.board.GetComponentsInChildren<Star>().Length;
        }

        /// <summary>
        /// Parses a line of the form number;x;y, maps the number to a prefab name and instantiates
        /// that prefab under parent at the given local position. For example, 9;1.5;-2 loads the
        /// Star prefab at (1.5, -2, 0). Coordinates use the invariant culture, so the decimal
        /// separator is a dot on every device locale.
        /// </summary>
        private void CreateGameElement(Transform parent, string line)
		{
			var data = line.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
		    var number = int.Parse(data[0]);
		    var element = GetElementName(number);
			var position = new Vector2(float.Parse(data[1], CultureInfo.InvariantCulture), float.Parse(data[2], CultureInfo.InvariantCulture));

		    var prefab = Resources.Load<GameObject>(element);
            var instance = (GameObject)Instantiate(prefab);
			instance.transform.parent = parent;
			instance.transform.localPosition = new Vector3(position.x, position.y);
		}

        /// <summary>
        /// Pauses when focus is reported as gained during play. The banner is hidden on every focus
        /// change in either direction.
        /// </summary>
        private void OnApplicationFocus(bool focusStatus)
        {
            if (focusStatus && CurrentLevelState == LevelState.Play)
            {
                OnPauseClick();
            }

            BlockMonsters.Instance.AdsManager.HideBanner();
        }

        /// <summary>
        /// Maps level-file element numbers 1 to 9 to Resources prefab names. Any other number
        /// yields an empty string.
        /// </summary>
        private String GetElementName(int number)
        {
            switch (number)
            {
                case 1: 
                    return "Arrow_Down";
                case 2:
                    return "Arrow_Left";
                case 3:
                    return "Arrow_Right";
                case 4:
                    return "Arrow_Up";
                case 5:
                    return "Block";
                case 6:
                    return "Bumper";
                case 7:
                    return "Ice";
                case 8:
                    return "Puddle";
                case 9:
                    return "Star";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Does nothing while paused or when the player can't afford the price. Otherwise it
        /// charges coins for the time between the level's starting time and the timer's current
        /// Time, then stops, resets and restarts the timer.
        /// </summary>
        private void OnResetTimeButtonClick()
        {
            if (CurrentLevelState == LevelState.Pause)
            {
                return;
            }

            // Ten coins per second, rounded by Convert.ToInt32. With a level time of 01:00 and
            // 00:45 on the timer, the difference is 15 s and the price is 150.
            var price = Convert.ToInt32((_levelTime - setup.timer.Time).TotalSeconds * 10);
            var canBuy = BlockMonsters.Instance.CoinsManager.TotalCoins >= price;
            if (!canBuy)
            {
                return;
            }

            // The achievement call runs only after the coin check passes.
            BlockMonsters.Instance.AchievementManager.HeartOfSteel();

            setup.CoinsPanel.RemoveCoins(price);
            setup.timer.StopTimer();
            setup.timer.ResetTimer();
			setup.timer.StartTimer();
            
        }

        public void OnDisable()
        {
            GestureManager.OnSwipeGesture -= OnSwipeGesture;

            if (setup.pauseMessageBox != null)
            {
                setup.pauseMessageBox.OnResumeClick -= OnResumeClick;
                setup.pauseMessageBox.OnResetClick -= OnResetClick;
                setup.pauseMessageBox.OnLevelsClick -= OnLevelsClick;
               
            }

            setup.TimesUpMessageBox.OnResetClick -= OnResetClick;
            setup.TimesUpMessageBox.OnLevelsClick -= OnLevelsClick;

            setup.PauseButton.OnClick -= OnPauseClick;

            if (setup.resetTimeButton != null)
            {
                setup.resetTimeButton.OnClick -= OnResetTimeButtonClick;
            }
        }


        private GameObject _fogInstance;
        public GameObject fogEffectPrefab;

        public void Update()
        {
            // Both panels refresh every frame in every state, not only during play.
            setup.MonstersLeftPanel.MonstersLeft = MonsterManager.AvailableMonsters;
            setup.TimeLeftPanel.Value = setup.timer.PercentLeft;
            if (CurrentLevelState == LevelState.Play)
            {
                if (GestureManager != null)
                {
                    GestureManager.DetectGesture();
                }

                // Feeds the fraction of time left to the hurry-up animator each frame of play.
                setup.hurryUp.SetFloat("TimeLeft", setup.timer.PercentLeft);

                // TimesUp sets the state to Failed, so this branch stops running once it fires.
                if (setup.timer.PercentLeft <= 0)
                {
                    TimesUp();
                }

                if (BlockMonsters.Instance.AdsManager.IsBannerOnScreen)
                {
                    BlockMonsters.Instance.AdsManager.HideBanner();
                }

               
            }

            // Escape switches between Play and Pause. In any other state it does nothing.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                if (CurrentLevelState == LevelState.Play)
                {
                    OnPauseClick();
                }
                else if (CurrentLevelState == LevelState.Pause)
                {
                    OnResumeClick();
                }

            }
        }

        /// <summary>
        /// Hides the in-game controls, disables moving entities, swaps the hurry-up animation for
        /// the times-up one and sets Failed. It then calls GameOver at once, or shows an
        /// interstitial first when ads are allowed and one is ready.
        /// </summary>
        private void TimesUp()
        {
            setup.PauseButton.gameObject.SetActive(false);
            setup.TimeLeftPanel.gameObject.SetActive(false);
            setup.MonstersLeftPanel.gameObject.SetActive(false);
            setup.CoinsPanel.gameObject.SetActive(false);
            EntitiesManager.Disable();
            setup.hurryUp.SetBool("IsPlaying", false);
            setup.hurryUp.gameObject.SetActive(false);
            setup.timesUp.SetBool("TimesUp", true);
            CurrentLevelState = LevelState.Failed;

            if (BlockMonsters.Instance.AdsManager.AdsRemoved ||
                !BlockMonsters.Instance.AdsManager.CanShowInterstitialAd)
            {
                GameOver();
            }

            else
            {
                BlockMonsters.Instance.AdsManager.ShowInterstitialAd();
                // Invoke finds GameOver by name after one second, so renaming that method requires
                // changing this string.
                Invoke("GameOver", 1f);
            }
        }

        private void GameOver()
        {
            BlockMonsters.Instance.AchievementManager.UnlockLoseToWin();
            BlockMonsters.Instance.AchievementManager.LoseControl();
		    SoundManager.StopMusicImmediately();
		    SoundManager.PlaySFX("LevelFailed");
            setup.TimesUpMessageBox.Show();
        }

        /// <summary>
        /// Called from outside this controller to begin play. It starts the timer, shows the pause
        /// button and sets Play, which enables swipes and the timeout check in Update.
        /// </summary>
        public void StartGame()
        {
            setup.timer.StartTimer();
            setup.PauseButton.gameObject.SetActive(true);
            setup.hurryUp.SetBool("IsPlaying", true);
            CurrentLevelState = LevelState.Play;
        }

        //Pause Button
        void OnPauseClick()
        {
			// Reached from the pause button, from Escape and on focus gain. Setting Pause stops
			// Update from reading gestures or checking the timer.
			SoundManager.Pause();
            CurrentLevelState = LevelState.Pause;
            setup.pauseMessageBox.Show();
            StopTime();
            EntitiesManager.Disable();
            setup.TimeLeftPanel.gameObject.SetActive(false);
            setup.MonstersLeftPanel.gameObject.SetActive(false);
            setup.CoinsPanel.gameObject.SetActive(false);
            BlockMonsters.Instance.AdsManager.ShowBanner();
        }


        //Resume Button
        private void OnResumeClick()
        {
			// Undoes OnPauseClick: it unpauses sound, hides the box, restarts the timer,
			// re-enables entities, restores Play, hides the banner and shows the panels again.
			SoundManager.UnPause();
            setup.pauseMessageBox.Hide();
            setup.timer.StartTimer();
            EntitiesManager.Enable();
            CurrentLevelState = LevelState.Play;
            BlockMonsters.Instance.AdsManager.HideBanner();
            setup.TimeLeftPanel.gameObject.SetActive(true);
            setup.MonstersLeftPanel.gameObject.SetActive(true);
            setup.CoinsPanel.gameObject.SetActive(true);
        }


        //Reset Button
        private void OnResetClick()
        {
			// Sound is unpaused first because this handler is also reachable from the pause box,
			// where OnPauseClick paused it.
			SoundManager.UnPause();
			SoundManager.StopMusicImmediately();
            BlockMonsters.Instance.SceneManager.ResetLevel();
        }


        //Levels Button
        private void OnLevelsClick()
        {
			SoundManager.UnPause();
			SoundManager.StopMusicImmediately();
            BlockMonsters.Instance.SceneManager.ShowScene(SceneManager.Scene.Levels);
        }

        /// <summary>
        /// Scores the run from the timer's Time and moves, stores it as the level's LastResult,
        /// raises Stars only upward, and replaces BestResult when IsBetter allows. It then unlocks
        /// level-based achievements, saves the profile and moves to the summary scene, with or
        /// without the stars animation.
        /// </summary>
        private void LevelFinished()
        {
			SoundManager.StopMusicImmediately();
		    SoundManager.PlaySFX("LevelClear");
            // Leaving Play here makes Update ignore swipes and the timeout check while the stars
            // animate.
            CurrentLevelState = LevelState.Finished;
            StopTime();
            var level = BlockMonsters.Instance.SceneManager.CurrentLevel;
            var result = ResultManager.GetResult(level, setup.timer.Time, moves);
            level.LastResult = result;

            // Stars never decrease. With 1 star stored and a 3-star result, Stars becomes 3 and
            // StarsCollector receives 2.
            if (result.stars > level.Stars)
            {
                var previousStars = level.Stars;
                level.Stars = result.stars;
                BlockMonsters.Instance.AchievementManager.StarsCollector(result.stars - previousStars);
            }

            if (ResultManager.IsBetter(level.BestResult, result))
            {
                level.BestResult = result;
            }

            // Milestone achievements for finishing levels 1, 5, 10, 25, 50 and 100, at any star
            // count.
            if (level.Number == 1)
            {
                BlockMonsters.Instance.AchievementManager.Unlock1();
            }

            if (level.Number == 5)
            {
                BlockMonsters.Instance.AchievementManager.Unlock5();
            }

            if (level.Number == 10)
            {
                BlockMonsters.Instance.AchievementManager.Unlock10();
            }
            if (level.Number == 25)
            {
                BlockMonsters.Instance.AchievementManager.Unlock25();
            }
            if (level.Number == 50)
            {
                BlockMonsters.Instance.AchievementManager.Unlock50();
            }
            if (level.Number == 100)
            {
                BlockMonsters.Instance.AchievementManager.Unlock100();
            }

			// These compare the moves stored in the result with an exact count for specific
			// levels.
			if (level.Number == 12 && result.moves == 4)
			{
				BlockMonsters.Instance.AchievementManager.UnlockNinjaMoves();
			}

			if (level.Number == 21 && result.moves == 10)
			{
				BlockMonsters.Instance.AchievementManager.UnlockImpossibleDream();
			}

			if (level.Number == 34 && result.moves == 25)
			{
				BlockMonsters.Instance.AchievementManager.UnlockMissionImposible();
			}

			if (level.Number == 38 && result.moves == 24)
			{
				BlockMonsters.Instance.AchievementManager.UnlockYouAreTheOne();
			}

			// Three-star achievements for specific levels.
			if (level.Number == 14 && result.stars == 3)
			{
				BlockMonsters.Instance.AchievementManager.UnlockThreeLittleBirds();
			}

			if (level.Number == 20 && result.stars == 3)
			{
				BlockMonsters.Instance.AchievementManager.UnlockISawThreeShips();
			}

			if (level.Number == 26 && result.stars == 3)
			{
				BlockMonsters.Instance.AchievementManager.UnlockTheThreeRavens();
			}

			if (level.Number == 30 && result.stars == 3)
			{
				BlockMonsters.Instance.AchievementManager.UnlockThreeOClockBlues();
			}

			if (level.Number == 36 && result.stars == 3)
			{
				BlockMonsters.Instance.AchievementManager.UnlockGimmeThreeSteps();
			}

			if (level.Number == 48 && result.stars == 3)
			{
				BlockMonsters.Instance.AchievementManager.UnlockThreeLittlePigs();
			}

            // Saved before the animation starts, so the new result is stored before the summary
            // scene is shown.
            BlockMonsters.Instance.ProfileManager.Save();

            //Animate Stars
            if (setup.starsAnimation != null)
            {
                setup.starsAnimation.Play();
            }
            //If there is not stars animation, then call directly the OnStartAnimationCompleted function
            else
            {
                // Passing nulls works because OnStartAnimationCompleted reads neither argument.
                OnStartAnimationCompleted(null, null);
            }
        }

        private void OnStartAnimationCompleted(tk2dSpriteAnimator tk2DSpriteAnimator, tk2dSpriteAnimationClip tk2DSpriteAnimationClip)
        {
             BlockMonsters.Instance.SceneManager.ShowScene(SceneManager.Scene.Summary);
        }

        private void StopTime()
        {
            if (setup.timer != null)
            {
                setup.timer.StopTimer();
            }
        }

        /// <summary>
        /// The flag blocks further swipes until MonsterIsNotMoving clears it. Adding the monster to
        /// EntitiesManager lets pause and failure disable it.
        /// </summary>
        public void MonsterIsMoving(GameObject monster)
        {
            Debug.Log("[LevelSceneController] - Monster is moving");
            IsMonsterMoving = true;
            EntitiesManager.Add(monster);
        }

        /// <summary>
        /// Clears the moving flag, shakes the board in the monster's direction, and moves the
        /// single fog effect next to the monster before replaying it.
        /// </summary>
        public void MonsterIsNotMoving(GameObject monster)
        {
			SoundManager.PlaySFX("Impact");

            Debug.Log("[LevelSceneController] - Monster is not moving");
            IsMonsterMoving = false;
            var currentMonster = monster.GetComponent<Monster>();
            if (setup.shakeEffect != null)
            {
                setup.shakeEffect.Shake(currentMonster.direction);
            }

            if (currentMonster.direction == Direction.Up)
            {
                
                // Up and Right offset the fog by 0.65 along the travel axis, Down and Left by
                // -0.05, with 0.3 on the other axis in each case.
                _fogInstance.transform.position = monster.transform.position + new Vector3(0.3f, 0.65f);
            }

            if (currentMonster.direction == Direction.Down)
            {
                _fogInstance.transform.position = monster.transform.position + new Vector3(0.3f, -.05f);
            }

            if (currentMonster.direction == Direction.Right)
            {
                _fogInstance.transform.position = monster.transform.position + new Vector3(0.65f, 0.3f);
            }

            if (currentMonster.direction == Direction.Left)
            {
                _fogInstance.transform.position = monster.transform.position + new Vector3(-.05f, 0.3f);
            }
            
            


            // Reactivated and replayed on every impact, so only the latest impact shows fog.
            _fogInstance.SetActive(true);
            
            _fogInstance.GetComponent<ParticleSystem>().Play();
        }

        /// <summary>
        /// Removes the monster from the active entities and hands it back to MonsterManager through
        /// Return.
        /// </summary>
        public void MonsterOutOfBounds(GameObject monster)
        {
            //Return the Monster to the List
            Debug.Log("[LevelSceneController] - Monster is out of bounds");

			SoundManager.PlaySFX("Impact");

            EntitiesManager.Remove(monster);
            MonsterManager.Return(monster);
        }

        private void OnSwipeGesture(GestureManager.SwipeGesture swipeGesture)
        {
           // The whoosh plays for every swipe, including ones ignored just below.
           SoundManager.PlaySFX("Whoosh");
            // Swipes are dropped while a monster is moving, outside Play, or when the gesture or
            // its hit object is missing.
            if (IsMonsterMoving || CurrentLevelState != LevelState.Play || swipeGesture == null || swipeGesture.GameObject == null)
            {
                return;
            }

            // Counted before the branch, so a swipe that finds no monster left to spawn still
            // counts as a move.
            moves++;
            //Monster has been touch
            if (swipeGesture.GameObject.CompareTag("Monster"))
            {
                // A swipe on an object tagged Monster moves it in the swipe direction. Any other
                // hit is treated as a spawn request.
                swipeGesture.GameObject.GetComponent<Monster>().Move(swipeGesture.Direction);
                
                return;
            }
            //Need to spawn a monster
            if (!MonsterManager.HasMonsters)
            {
                return;
            }

            MonsterManager.Spawn(swipeGesture);
        }

        /// <summary>
        /// Counts monsters in Monsters whose IsOnStar is set and finishes the level when the count
        /// equals _numStars exactly. With two stars on the board, two monsters on stars finish it
        /// and one does not. With no stars, an empty list already matches.
        /// </summary>
        public void CheckIfFinished()
        {
            var numStarsComplete = 0;

            foreach (var monster in Monsters)
            {
                if (monster.IsOnStar)
                {
                    numStarsComplete++;
                }
            }

            if (numStarsComplete == _numStars)
            {

                LevelFinished();
            }
        }
    }
}
