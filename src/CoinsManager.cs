/*
 * Keeps the player's coin balance and the coins earned per level, clamps the balance to 0..999999,
 * and persists both to PlayerPrefs as one Base64 text block. Save writes the balance on the first
 * line, then one line per level in the order of ProfileManager.Levels, looked up by level number.
 * Load reads those lines back. SetCoinsForLevel pays only the increase over what a level already
 * earned and routes it through AddCoins, which can trigger the money achievement. Save reads
 * BlockMonsters.Instance.ProfileManager.Levels, so that list must exist before coins are saved or
 * reset.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public sealed class CoinsManager
{
    /// <summary>
    /// PlayerPrefs key under which the encoded coin block is stored.
    /// </summary>
    private const string Coins = "Coins";
    /// <summary>
    /// Balance that ResetCoins starts from.
    /// </summary>
    private const int BaseCoinsAmount = 2000;
    private const int MaxCoinsPerLevel = 500;
    /// <summary>
    /// Coins already earned, keyed by level; GetCoinsForLevel reads a missing key as 0.
    /// </summary>
    private Dictionary<int, int> _coinsForLevel;
    private int _currentCoins;

    public CoinsManager()
    {
        _coinsForLevel = new Dictionary<int, int>();
    }

    /// <summary>
    /// Restores the starting balance of 2000 and forgets all per-level earnings, so every level can
    /// pay its full reward again; it saves at once, so a later Load finds the key.
    /// </summary>
    public void ResetCoins()
    {
        _currentCoins = BaseCoinsAmount;
        _coinsForLevel.Clear();
        Save();
    }

    public void Load()
    {
        // With no stored key, ResetCoins writes a fresh block, and the parse below then reads that
        // block back.
        if (!PlayerPrefs.HasKey(Coins))
        {
            ResetCoins();
        }

        try
        {
            // Reverses Save: Base64 to UTF-8 text, then a split on the platform newline that
            // AppendLine used; dropping empty entries removes the one after the trailing newline.
            var encodedString = PlayerPrefs.GetString(Coins);
            var decodedByteArray = Convert.FromBase64String(encodedString);
            var decodedString = Encoding.UTF8.GetString(decodedByteArray);
            var decodedSplittedString = decodedString.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);

            _currentCoins = int.Parse(decodedSplittedString[0]);
            // Every line, including the first, is stored under its zero-based index.
            for (var i = 0; i < decodedSplittedString.Length; i++)
            {
                _coinsForLevel.Add(i, int.Parse(decodedSplittedString[i]));
            }

        }
        catch (Exception ex)
        {
            // Any decode or parse failure is logged and falls back to a fresh balance, which also
            // overwrites the stored block.
            Debug.LogException(ex);
            ResetCoins();
        }
    }

    public void Save()
    {
        var stringBuilder = new StringBuilder();
        // Line layout: the balance, then one line of coins per level; a level with no entry writes
        // 0.
        stringBuilder.AppendLine(_currentCoins.ToString());
        foreach (var item in BlockMonsters.Instance.ProfileManager.Levels)
        {
            var coins = GetCoinsForLevel(item.Number);
            stringBuilder.AppendLine(coins.ToString());
        }
        var stringToEncode = stringBuilder.ToString();

        var byteArray = Encoding.UTF8.GetBytes(stringToEncode);
        var encodedString = Convert.ToBase64String(byteArray);
        PlayerPrefs.SetString(Coins, encodedString);
    }

    public void AddCoins(int amount)
    {
        // The result is clamped to 0..999999; for example 999800 plus 500 gives 999999, and a
        // negative amount can lower the balance to 0. Nothing is saved here, so the change
        // persists only when Save runs.
        _currentCoins += amount;
        if (_currentCoins > 999999)
        {
            _currentCoins = 999999;
        }
        else if (_currentCoins < 0)
        {
            _currentCoins = 0;
        }
        // The achievement call happens on every add while the balance is 100000 or more, not only
        // on the first crossing.
        if (_currentCoins >= 100000)
        {
            BlockMonsters.Instance.AchievementManager.Money();
        }
    }

    public void UpdateCoins(int amount)
    {
        // Sets the balance outright, with the same clamp and achievement check as AddCoins.
        _currentCoins = amount;
        if (_currentCoins > 999999)
        {
            _currentCoins = 999999;
        }
        else if (_currentCoins < 0)
        {
            _currentCoins = 0;
        }
        if (_currentCoins >= 100000)
        {
            BlockMonsters.Instance.AchievementManager.Money();
        }
    }

    public void RemoveCoins(int amount)
    {
        // Uses the same clamp as AddCoins but has no achievement check; removing more than the
        // balance leaves 0.
        _currentCoins -= amount;
        if (_currentCoins > 999999)
        {
            _currentCoins = 999999;
        }
        if (_currentCoins < 0)
        {
            _currentCoins = 0;
        }
    }

    public int GetCoinsForLevel(int level)
    {
        if (_coinsForLevel.ContainsKey(level))
        {
            return _coinsForLevel[level];
        }
        return 0;
    }

    /// <summary>
    /// Maps stars to a reward (3 or more gives 500, 2 gives 250, 1 gives 50, otherwise 0) and pays
    /// only the part above what the level already earned. Example: a level that earned 50 is
    /// replayed with three stars, so difference is 450, the level's total becomes 500, and 450 is
    /// added and returned. Fewer stars give a negative difference and return 0; equal stars add 0
    /// and return 0.
    /// </summary>
    public int SetCoinsForLevel(int level, int stars)
    {
        if (!_coinsForLevel.ContainsKey(level))
        {
            _coinsForLevel.Add(level, 0);
        }

        var coins = 0;
        if (stars >= 3)
        {
            coins = MaxCoinsPerLevel;
        }
        else if (stars == 2)
        {
            coins = 250;
        }
        else if (stars == 1)
        {
            coins = 50;
        }

        var current = _coinsForLevel[level];
        var difference = coins - current;

        if (difference < 0)
        {
            return 0;
        }

        _coinsForLevel[level] += difference;
        AddCoins(difference);
        return difference;
    }

    public int TotalCoins { get { return _currentCoins; } private set { _currentCoins = value; } }
}
