using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Each test starts a fresh engine with empty prefs and the example's scenes, and plays through the
    /// start's own commands, as the program joins the game.
    /// </summary>
    public abstract class GameTest
    {
        static GameTest()
        {
            Scenes.Register();
            Engine.FrameStarted += tk2dUITime.Update;
        }

        protected GameTest()
        {
            Engine.Reset();
            tk2dUITime.Init();
        }

        protected static BlockMonsters Game
        {
            get { return BlockMonsters.Instance; }
        }

        protected static Managers.SceneManager.Scene Scene
        {
            get { return Game.SceneManager.CurrentScene; }
        }

        protected static void Boot()
        {
            Engine.LoadScene(0);
            Engine.RunFrame();
        }

        /// <summary>
        /// The level list of a player who has seen the tutorial.
        /// </summary>
        protected static void Levels()
        {
            PlayerPrefs.SetInt("FirstTime", 0);
            Boot();
            Do("click play");
        }

        /// <summary>
        /// A level after its countdown, ready for swipes.
        /// </summary>
        protected static void Play(int level = 1)
        {
            Levels();
            Do("level " + level, "wait 3");
        }

        protected static void Do(params string[] commands)
        {
            foreach (var command in commands)
            {
                Program.Run(command.Split(' '));
                Assert.Empty(Engine.Errors);
            }
        }

        protected static T Find<T>() where T : Component
        {
            return Engine.Roots.Select(r => r.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);
        }

        protected static T Named<T>(string name) where T : Component
        {
            return Engine.Find(name).GetComponent<T>();
        }

        protected static bool Shown(string name)
        {
            var o = Engine.Find(name);
            return o != null && o.activeInHierarchy && Host.OnScreen(o);
        }

        protected static string Text(string name)
        {
            return Named<tk2dTextMesh>(name).text;
        }

        /// <summary>
        /// Puts a piece on the board, as the level file's elements are.
        /// </summary>
        protected static GameObject Place(string prefab, int column, int row)
        {
            var piece = (GameObject)UnityEngine.Object.Instantiate(Resources.Load<GameObject>(prefab));
            piece.transform.parent = Engine.Find("board").transform;
            piece.transform.localPosition = new Vector3(column * Scenes.Cell, row * Scenes.Cell);
            return piece;
        }

        /// <summary>
        /// Runs the action in a culture that writes a decimal comma, as a device may be set to.
        /// </summary>
        protected static void InCommaCulture(Action action)
        {
            var culture = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = new CultureInfo("pl-PL");
            try
            {
                action();
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }

        protected static string Output(Action action)
        {
            var console = Console.Out;
            var output = new StringWriter();
            Console.SetOut(output);
            try
            {
                action();
            }
            finally
            {
                Console.SetOut(console);
            }
            return output.ToString();
        }

        protected static System.Collections.Generic.List<string> PlayGamesRequests
        {
            get { return SA_Singleton<GooglePlayManager>.instance.Requests; }
        }
    }
}
