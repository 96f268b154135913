/*
 * Runs the tutorial level. OnEnable wires the UI events, builds the board from a level text file
 * and allocates monsters; StartGame then starts the timer and shows the first hand hint. While the
 * state is Play, Update polls gestures and the timer. A swipe is accepted only when its direction
 * and grid cell match the current tutorial step; an accepted swipe moves or spawns a monster and
 * advances the step and the hint. CheckIfFinished ends the level when every star has a monster on
 * it, and running out of time shows the times-up box. CurrentLevelState decides which input, pause
 * and resume paths apply.
 */
using Components;
using Components.Game;
using Effects;
using Managers;
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace Controllers
{
    public class TutorialSceneController : MonoBehaviour
    {
        #region Setup

        /// <summary>
        /// Serializable so the inspector can fill these fields. starsAnimation, pauseMessageBox,
        /// resetTimeButton and shakeEffect are null-checked in OnEnable, while timer, board,
        /// TimesUpMessageBox and PauseButton are used there without checks.
        /// </summary>
        [Serializable]
        public class LevelSetup
        {
            public GameObject[] monsterPrefabs;
            public Transform board;
            public tk2dSpriteAnimator starsAnimation;
            public Timer timer;
            public GameActionBox pauseMessageBox;
            public tk2dUIItem resetTimeButton;
            public ShakeEffect shakeEffect;
            public Animator hurryUp;
            public Animator timesUp;
            public tk2dUIItem PauseButton;
            public tk2dUIProgressBar TimeLeftPanel;
            public MonstersLeftPanel MonstersLeftPanel;
            public CoinsPanel CoinsPanel;
            public GameActionBox TimesUpMessageBox;
            public TutorialHand Hand;
        }

        public LevelSetup setup;

        #endregion

        #region Monos

        public void Awake()
        {
            Instance = this;

            // The managers and lists are created in Awake because OnEnable, which Unity calls
            // right after, subscribes to GestureManager and fills ResultManager through LoadLevel.
            GestureManager = new GestureManager();

            EntitiesManager = new EntitiesManager();

            ResultManager = new ResultsManager();

            // In the Start state, Update neither polls gestures nor checks the timer until
            // StartGame switches to Play.
            CurrentLevelState = LevelState.Start;

            Stars = new List<Transform>();

            Monsters = new List<Monster>();
        }

        public void OnEnable()
        {
            SoundManager.StopMusicImmediately();

            BlockMonsters.Instance.CloudsManager.StopClouds();

            GestureManager.OnSwipeGesture += OnSwipeGesture;

            if (setup.starsAnimation != null)
            {
                // Plain assignment replaces any completion handler the animator already had.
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
            // The pause button stays hidden until StartGame shows it, and Escape does nothing in
            // the Start state.
            setup.PauseButton.gameObject.SetActive(false);

            // The time-reset button is wired only when the GooglePlay flag is on; otherwise it is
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
            
            BlockMonsters.Instance.AdsManager.LoadInterstitialAd();

            // LoadLevel must run before Allocate, because it sets _numStars from the Star objects
            // it places on the board.
            LoadLevel("level000");

            MonsterManager = new MonsterManager(setup.monsterPrefabs, setup.board);

            MonsterManager.Allocate(_numStars);

            // A single fog instance is reused for every impact. It is parented to the board and
            // stays hidden until a monster stops.
            _fogInstance = (GameObject)Instantiate(fogEffectPrefab);
            _fogInstance.transform.parent = setup.board.transform;
            _fogInstance.SetActive(false);
        }
        
        public void Start()
        {
            // The banner is also hidden on each focus change and on every Play frame in which it
            // is on screen.
            BlockMonsters.Instance.AdsManager.HideBanner();          
        }

        public GameObject fogEffectPrefab;
        GameObject _fogInstance;

        #endregion

        #region Level Loading

        private void LoadLevel(string file)
        {
            string[] lines = Resources.Load<TextAsset>(file).ToString().Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
            setup.timer.Time = TimeSpan.Parse(lines[0]);
            // The full limit is kept so that OnResetTimeButtonClick can work out the elapsed time.
            _levelTime = setup.timer.Time;
            ResultManager.ThreeStarsMoves = Int32.Parse(lines[1]);
            ResultManager.TwoStarsMoves = Int32.Parse(lines[2]);

            for (int i = 3; i < lines.Length; i++)
            {
                string line = lines[i];
                CreateGameElement(setup.board, line);
            }

            // Counts every Star under the board. For example, three lines with code 9 give 3, plus
            // any Star already placed under it.
            _numStars = setup.board.GetComponentsInChildren<Star>().Length;
        }

        private void CreateGameElement(Transform parent, string line)
        {
            // For example, "9;1.2;3.6" loads the Star resource at local position (1.2, 3.6). Empty
            // fields are removed, so ";;" shifts the fields after it.
            string[] data = line.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
            var element = GetElementName(Int32.Parse(data[0]));
            // The files use a decimal point whatever the device's culture.
            var position = new Vector2(float.Parse(data[1], CultureInfo.InvariantCulture), float.Parse(data[2], CultureInfo.InvariantCulture));
            GameObject prefab = Resources.Load<GameObject>(element);
            var instance = (GameObject)Instantiate(prefab);
            instance.transform.parent = parent;
            // The two-argument Vector3 constructor leaves z at 0.
            instance.transform.localPosition = new Vector3(position.x, position.y);
        }

        #endregion

        #region Application Pause

        private void OnApplicationFocus(bool focusStatus)
        {
            // Pauses only when focusStatus is true while playing; a focus change in any other
            // state just hides the banner.
            if (focusStatus && CurrentLevelState == LevelState.Play)
            {
                OnPauseClick();
            }

            BlockMonsters.Instance.AdsManager.HideBanner();
        } 

        #endregion

        private string GetElementName(int number)
        {
            // Codes 1 to 9 map to resource names; any other code returns string.Empty.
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

        #region Reset Time Button Click

        private void OnResetTimeButtonClick()
        {
            // Ignored while paused but allowed in every other state.
            if (CurrentLevelState == LevelState.Pause)
            {
                return;
            }

            // The cost is 10 coins per elapsed second. With a 60 s limit and 45 s left, 15 s have
            // passed, so the reset costs 150 coins. Convert.ToInt32 rounds to the nearest integer,
            // with halves going to the even number.
            var elapsedTime = _levelTime - setup.timer.Time;
            var coins = Convert.ToInt32(elapsedTime.TotalSeconds * 10);

            // With too few coins nothing is charged and the timer keeps running.
            if (BlockMonsters.Instance.CoinsManager.TotalCoins < coins)
            {
                return;
            }

            setup.CoinsPanel.RemoveCoins(coins); 
            setup.timer.StopTimer();
            setup.timer.ResetTimer();
            setup.timer.StartTimer();
        }

        #endregion

        #region Monos

        public void OnDisable()
        {
            // Undoes OnEnable's subscriptions, so a controller that is enabled again does not get
            // each event twice.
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

            // Removed whatever the GooglePlay flag is; in C#, removing a handler that was never
            // added does nothing.
            if (setup.resetTimeButton != null)
            {
                setup.resetTimeButton.OnClick -= OnResetTimeButtonClick;
            }
        }
        
        public void Update()
        {         
            if (MonsterManager != null)
            {
                // The panels update every frame in every state, including Pause.
                setup.MonstersLeftPanel.MonstersLeft = MonsterManager.AvailableMonsters;
            }

            setup.TimeLeftPanel.Value = setup.timer.PercentLeft;

            if (CurrentLevelState == LevelState.Play)
            {
                if (GestureManager != null)
                {
                    GestureManager.DetectGesture();
                }

                // Feeds the remaining fraction of time to the hurry-up animator's TimeLeft
                // parameter.
                setup.hurryUp.SetFloat("TimeLeft", setup.timer.PercentLeft);

                // TimesUp switches the state to Failed, so this check fires only once.
                if (setup.timer.PercentLeft <= 0)
                {
                    TimesUp();
                }

                // Clears any banner that ShowBanner left visible once play resumes.
                if (BlockMonsters.Instance.AdsManager.IsBannerOnScreen)
                {
                    BlockMonsters.Instance.AdsManager.HideBanner();
                }
            }

            // Escape toggles between pause and resume; it is ignored in Start, Failed and
            // Finished.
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

        #endregion

        #region Times Up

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

            // Because || short-circuits, CanShowInterstitialAd is read, and its counter advanced,
            // only when ads are on. In that case every fifth counted time-up shows an
            // interstitial.
            if (BlockMonsters.Instance.AdsManager.AdsRemoved || !BlockMonsters.Instance.AdsManager.CanShowInterstitialAd)
            {
                GameOver();
            }
            else
            {
                BlockMonsters.Instance.AdsManager.ShowInterstitialAd();

                // Invoke looks the method up by name after 1 second, so renaming GameOver would
                // stop this call.
                Invoke("GameOver", 1.0f);
            }
        }

        private void GameOver()
        {
            SoundManager.StopMusicImmediately();

            SoundManager.PlaySFX("LevelFailed");

            setup.TimesUpMessageBox.Show();
        }
        #endregion       

        #region Actions

        public void StartGame()
        {
            setup.timer.StartTimer();
            setup.PauseButton.gameObject.SetActive(true);
            setup.hurryUp.SetBool("IsPlaying", true);
            CurrentLevelState = LevelState.Play;

            setup.Hand.Step1();
            // Step 1 matches the first hint; OnSwipeGesture moves it forward.
            step = 1;
        }

        private void OnPauseClick()
        {
            SoundManager.Pause();
            
            CurrentLevelState = LevelState.Pause;
            setup.pauseMessageBox.Show();
            StopTime();
            EntitiesManager.Disable();
            setup.TimeLeftPanel.gameObject.SetActive(false);
            setup.MonstersLeftPanel.gameObject.SetActive(false);
            setup.CoinsPanel.gameObject.SetActive(false);
            setup.Hand.HideSteps();
            BlockMonsters.Instance.AdsManager.ShowBanner();
        }

        private void OnResumeClick()
        {
            SoundManager.UnPause();
            
            setup.pauseMessageBox.Hide();
            setup.timer.StartTimer();
            EntitiesManager.Enable();
            CurrentLevelState = LevelState.Play;
            BlockMonsters.Instance.AdsManager.HideBanner();
            setup.TimeLeftPanel.gameObject.SetActive(true);
            setup.MonstersLeftPanel.gameObject.SetActive(true);
            setup.CoinsPanel.gameObject.SetActive(true);

            // Shows the hint for the current step again, since OnPauseClick hid all of them. After
            // step 6 is done, step becomes 7 and no hint is shown.
            if (step == 1)
            {
                setup.Hand.Step1();
            }

            if (step == 2)
            {
                setup.Hand.Step2();
            }

            if (step == 3)
            {
                setup.Hand.Step3();
            }

            if (step == 4)
            {
                setup.Hand.Step4();
            }

            if (step == 5)
            {
                setup.Hand.Step5();
            }

            if (step == 6)
            {
                setup.Hand.Step6();
            }
        }

        private void OnResetClick()
        {
            SoundManager.UnPause();
            SoundManager.StopMusicImmediately();

            // Reset reloads the Tutorial scene instead of rebuilding the state in place.
            BlockMonsters.Instance.SceneManager.ShowScene(SceneManager.Scene.Tutorial);
        }

        private void OnLevelsClick()
        {
            SoundManager.UnPause();
            SoundManager.StopMusicImmediately();

            BlockMonsters.Instance.SceneManager.ShowScene(SceneManager.Scene.Levels);
            // Clears FirstTime, as finishing does; AchievementManager's star sync requires
            // FirstTime to be false.
            BlockMonsters.Instance.ProfileManager.FirstTime = false;
        }

        private void LevelFinished()
        {
            SoundManager.StopMusicImmediately();
            SoundManager.PlaySFX("LevelClear");

            setup.Hand.HideSteps();

            CurrentLevelState = LevelState.Finished;

            StopTime();

            if (setup.starsAnimation != null)
            {
                setup.starsAnimation.Play();
            }
            else
            {
                // With no animation, the completion handler is called directly with nulls; it does
                // not use its arguments.
                OnStartAnimationCompleted(null, null);
            }

            BlockMonsters.Instance.ProfileManager.FirstTime = false;

            // Goes through AchievementManager's guard, so finishing while disconnected unlocks
            // nothing.
            BlockMonsters.Instance.AchievementManager.UnlockTutorial();
        }

        private void OnStartAnimationCompleted(tk2dSpriteAnimator tk2DSpriteAnimator, tk2dSpriteAnimationClip tk2DSpriteAnimationClip)
        {
            BlockMonsters.Instance.SceneManager.ShowScene(SceneManager.Scene.Levels);
        }

        private void StopTime()
        {
            if (setup.timer != null)
            {
                setup.timer.StopTimer();
            }
        }
        #endregion

        #region Grid Events

        public void MonsterIsMoving(GameObject monster)
        {
            Debug.Log("[LevelSceneController] - Monster is moving");

            // Blocks new swipes until MonsterIsNotMoving clears the flag.
            IsMonsterMoving = true;
            EntitiesManager.Add(monster);
        }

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

            // 0.3 is half of the 0.6 grid cell used in OnSwipeGesture. Each offset centres the fog
            // on the side the monster was moving toward, just past its edge at 0.65 or -0.05.
            if(currentMonster.direction == Direction.Up) 
            {
                _fogInstance.transform.position = monster.transform.position + new Vector3(0.3f, 0.65f);
            }

            if (currentMonster.direction == Direction.Down)
            {
                _fogInstance.transform.position = monster.transform.position + new Vector3(0.3f, -0.05f);
            }

            if (currentMonster.direction == Direction.Right)
            {
                _fogInstance.transform.position = monster.transform.position + new Vector3(0.65f, 0.3f);
            }

            if (currentMonster.direction == Direction.Left)
            {
                _fogInstance.transform.position = monster.transform.position + new Vector3(-0.05f, 0.3f);
            }

            _fogInstance.SetActive(true);
            _fogInstance.GetComponent<ParticleSystem>().Play();
        }

        public void MonsterOutOfBounds(GameObject monster)
        {
            Debug.Log("[LevelSceneController] - Monster is out of bounds");

            SoundManager.PlaySFX("Impact");

            EntitiesManager.Remove(monster);
            // The monster leaves the entity list and is handed back to MonsterManager.
            MonsterManager.Return(monster);
        }

        private void OnSwipeGesture(GestureManager.SwipeGesture swipeGesture)
        {
            var touchX = swipeGesture.Position.x;
            var touchY = swipeGesture.Position.y;

            // Converts the touch point to a grid cell relative to the board at 0.6 units per cell.
            // A touch 3.1 units right of the board gives x = 5. The int cast truncates toward
            // zero, so -0.5 also gives 0.
            int x = (int)((touchX - setup.board.transform.position.x) / 0.6f);
            int y = (int)((touchY - setup.board.transform.position.y) / 0.6f);

            // Each step accepts one direction in one range of cells; steps 2 and 4 share a
            // condition, as do steps 1 and 6. Swipes that match no step are ignored.
            if (
                (swipeGesture.Direction == Direction.Left && x >= 5 && y == 8 && step == 1) ||
                (swipeGesture.Direction == Direction.Up && x == 4 && y >= 0 && step == 2) ||
                (swipeGesture.Direction == Direction.Right && x == 4 && y == 8 && step == 3) ||
                (swipeGesture.Direction == Direction.Up && x == 4 && y >= 0 && step == 4) ||
                (swipeGesture.Direction == Direction.Right && x == 4 && y == 7 && step == 5) ||
                (swipeGesture.Direction == Direction.Left && x >= 5 && y == 8 && step == 6) 
            )
            {
                SoundManager.PlaySFX("Whoosh");

                if (IsMonsterMoving || CurrentLevelState != LevelState.Play || swipeGesture == null || swipeGesture.GameObject == null)
                {
                    return;
                }

                // Counted before the monster check, so a swipe that then returns for lack of
                // monsters still adds one move.
                moves++;

                // The Monster tag decides between moving the swiped monster and spawning a new
                // one.
                if (swipeGesture.GameObject.CompareTag("Monster"))
                {
                    swipeGesture.GameObject.GetComponent<Monster>().Move(swipeGesture.Direction);
                }
                else
                {
                    // With no monsters left, the swipe returns before the step advances.
                    if (!MonsterManager.HasMonsters)
                    {
                        return;
                    }

                    MonsterManager.Spawn(swipeGesture);
                }

                // The step advances only once the swipe has moved or spawned a monster.
                step++;

                if (step == 2)
                {
                    setup.Hand.Step2();
                }

                if (step == 3)
                {
                    setup.Hand.Step3();
                }

                if (step == 4)
                {
                    setup.Hand.Step4();
                }

                if (step == 5)
                {
                    setup.Hand.Step5();
                }

                if (step == 6)
                {
                    setup.Hand.Step6();
                }
            }
        }
        #endregion
        
        #region Properties
        /// <summary>
        /// Set in Awake, so it points to the last instance that woke.
        /// </summary>
        public static TutorialSceneController Instance { get; private set; }

        private GestureManager GestureManager { get; set; }
        public EntitiesManager EntitiesManager { get; set; }

        private MonsterManager MonsterManager { get; set; }

        private ResultsManager ResultManager { get; set; }

        private bool IsMonsterMoving { get; set; }
        public int moves;
        TimeSpan _levelTime;
        int _numStars;

        private LevelState CurrentLevelState { get; set; }
        private enum LevelState
        {
            Start,
            Countdown,
            Play,
            Pause,
            Failed,
            Finished
        }

        public List<Transform> Stars { get; set; }
        public List<Monster> Monsters { get; set; }
        /// <summary>
        /// 0 before StartGame, 1 to 6 during the tutorial, and 7 after the last swipe.
        /// </summary>
        int step;

        public void CheckIfFinished()
        {
            var finishedStars = 0;

            foreach (var monster in Monsters)
            {
                if (monster.IsOnStar)
                {
                    finishedStars += 1;
                }
            }

            // Finishes only when the count equals the number of stars loaded. For example, with 3
            // stars, 3 monsters with IsOnStar set end the level.
            if (finishedStars == _numStars)
            {
                LevelFinished();
            }

        } 
        #endregion
    }
}
