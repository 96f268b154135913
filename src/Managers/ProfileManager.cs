/*
 * Stores the player profile as a Base64 block in PlayerPrefs, holding the current page and one
 * serialized line per level. Settings, share and visit flags are kept under separate PlayerPrefs
 * keys. Load rebuilds the level list from the block and sums its stars. A missing block or a parse
 * failure falls back to Reset, which creates the level list with only level 1 unlocked and saves
 * it. Save recounts Stars as it writes, so Stars matches the list after a load or save but not
 * after a level changes in between.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace Managers
{
    public sealed class ProfileManager
    {
        private const string Profile = "Profile";

        public bool IsLoaded { get; private set; }

        public int Stars { get; private set; }

        public List<Common.Level> Levels { get; private set; }

        /// <summary>
        /// A missing key reads as on, so music defaults to enabled; the setter stores 1 or 0.
        /// </summary>
        public bool IsMusicOn
        {
            get { return !PlayerPrefs.HasKey("MusicOn") || PlayerPrefs.GetInt("MusicOn") > 0; }
            set { PlayerPrefs.SetInt("MusicOn", value ? 1 : 0); }
        }

        public bool IsSoundOn
        {
            get { return !PlayerPrefs.HasKey("SoundOn") || PlayerPrefs.GetInt("SoundOn") > 0; }
            set { PlayerPrefs.SetInt("SoundOn", value ? 1 : 0); }
        }

        public int CurrentPage { get; set; }

        /// <summary>
        /// Reads true until it is explicitly set to false.
        /// </summary>
        public bool FirstTime
        {
            get { return !PlayerPrefs.HasKey("FirstTime") || PlayerPrefs.GetInt("FirstTime") > 0; }
            set { PlayerPrefs.SetInt("FirstTime", value ? 1 : 0); }
        }

        public bool AddedStarsToAchievement
        {
            // Unlike the settings above, this flag and the visit flags read false when the key is
            // missing.
            get { return PlayerPrefs.HasKey("AddedStarsToAchievement") && PlayerPrefs.GetInt("AddedStarsToAchievement") > 0; }
            set { PlayerPrefs.SetInt("AddedStarsToAchievement", value ? 1 : 0); }
        }

        public int NumShares
        {
            // Number of shares, 0 when never stored.
            get { return PlayerPrefs.HasKey("NumShares") ? PlayerPrefs.GetInt("NumShares") : 0; }
            set { PlayerPrefs.SetInt("NumShares", value); }
        }

        public bool VisitFacebook
        {
            get { return PlayerPrefs.HasKey("VisitFacebook") && PlayerPrefs.GetInt("VisitFacebook") > 0; }
            set { PlayerPrefs.SetInt("VisitFacebook", value ? 1 : 0); }
        }

        public bool VisitTwitter
        {
            get { return PlayerPrefs.HasKey("VisitTwitter") && PlayerPrefs.GetInt("VisitTwitter") > 0; }
            set { PlayerPrefs.SetInt("VisitTwitter", value ? 1 : 0); }
        }

        public bool VisitGooglePlus
        {
            get { return PlayerPrefs.HasKey("VisitGooglePlus") && PlayerPrefs.GetInt("VisitGooglePlus") > 0; }
            set { PlayerPrefs.SetInt("VisitGooglePlus", value ? 1 : 0); }
        }

        public void Load()
        {
            try
            {
                // On a first run there is no block, so Reset builds and saves a fresh profile and
                // Load stops there.
                if (!PlayerPrefs.HasKey(Profile))
                {
                    Debug.Log("[ProfileManager] - Reset profile.");
                    Reset();
                    return;
                }
                Debug.Log("[ProfileManager] - Load profile.");

                // Stars and Levels are rebuilt from scratch, so a second Load does not add to
                // earlier totals.
                Stars = 0;
                Levels = new List<Common.Level>();

                var encodedString = PlayerPrefs.GetString(Profile);
                var decodedByteArray = Convert.FromBase64String(encodedString);
                var decodedString = Encoding.UTF8.GetString(decodedByteArray);
                var decodedSplittedString = decodedString.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);

                CurrentPage = int.Parse(decodedSplittedString[0]);

                for (var i = 1; i < decodedSplittedString.Length; i++)
                {
                    var level = new Common.Level(i);
                    level.Deserialize(decodedSplittedString[i]);
                    Levels.Add(level);
                    Stars += level.Stars;
                }
            }
            catch (Exception ex)
            {
                // A corrupt block is replaced by a rebuilt profile written back to PlayerPrefs.
                Debug.LogException(ex);
                Reset();
                Save();
            }
        }

        public void Save()
        {
            Debug.Log("[ProfileManager] - Save profile.");

            var stringBuilder = new StringBuilder();
            // Stars is recounted from the list on every save.
            Stars = 0;

            stringBuilder.AppendLine(CurrentPage.ToString());
            // Levels must already exist, from Load or Reset.
            foreach (var item in Levels)
            {
                Stars += item.Stars;
                stringBuilder.AppendLine(item.Serialize());
            }
            var stringToEncode = stringBuilder.ToString();

            var byteArray = Encoding.UTF8.GetBytes(stringToEncode);
            var encodedString = Convert.ToBase64String(byteArray);
            PlayerPrefs.SetString(Profile, encodedString);
        }

        /// <summary>
        /// Starts a new profile on page 0 and saves it at once, overwriting any stored block.
        /// </summary>
        public void Reset()
        {
            CreateLevels();
            CurrentPage = 0;
            Save();
        }

        private void CreateLevels()
        {
            Debug.Log("[ProfileManager] - CreateLevels");

            Levels = new List<Common.Level>();

            for (var i = 1; i <= Constants.NumLevels; i++)
            {
                // Levels are numbered 1 to Constants.NumLevels, and all but the first start
                // locked.
                var level = new Common.Level(i) { IsLocked = i != 1 };
                Levels.Add(level);
            }
        }
    }
}
