/// <summary>
/// Connects to Google Play and routes game events to Play Games achievements. Connect attaches two
/// handlers and then starts the connection. When a connection succeeds, players who removed ads get
/// PlentyMoney, and the stored star total is sent to the stars achievement once per profile; a
/// persisted flag records that it was sent. Unlock, Reveal and Increment all apply the same guard:
/// calls are dropped when the GooglePlay flag is off or the connection state is not
/// STATE_CONNECTED. The public wrappers below each pass a fixed achievement id to one of these. An
/// achievement update that reports an unlock adds 500 coins through CoinsManager.
/// </summary>
public class AchievementManager
{
    #region Connection

    public void Connect()
    {
        // The handlers are attached before connect() is called, so the connection result and later
        // achievement updates are routed to this class.
        GooglePlayConnection.ActionConnectionResultReceived += ActionConnectionResultReceived;
        GooglePlayManager.ActionAchievementUpdated += OnAchievementUpdated;

        SA_Singleton<GooglePlayConnection>.instance.connect();
    }

    private void OnAchievementUpdated(GP_GamesResult result)
    {
        // Failed updates are ignored, so they never grant coins.
        if(!result.isSuccess)
        {
            return;
        }

        // Only an update whose response is STATUS_ACHIEVEMENT_UNLOCKED pays out, at 500 coins per
        // update.
        if(result.response == GP_GamesStatusCodes.STATUS_ACHIEVEMENT_UNLOCKED)
        {
            BlockMonsters.Instance.CoinsManager.AddCoins(500);
        }
    }

    private void ActionConnectionResultReceived(GooglePlayConnectionResult result)
    {
        // On failure the star sync below is skipped and stays pending, because its flag is not
        // set.
        if(!result.IsSuccess)
        {
            return;
        }

        // Players with ads removed get PlentyMoney on every successful connection. Unlock still
        // applies its own GooglePlay and connection guard.
        if(BlockMonsters.Instance.AdsManager.AdsRemoved)
        {
            PlentyMoney();
        }

        // The star total is sent only when FirstTime is false and AddedStarsToAchievement is
        // unset. For example, a profile holding 42 stars increments the stars achievement by 42.
        if (!BlockMonsters.Instance.ProfileManager.FirstTime && !BlockMonsters.Instance.ProfileManager.AddedStarsToAchievement)
        {
            //Enviar las estrellas actuales;
            StarsCollector(BlockMonsters.Instance.ProfileManager.Stars);

            // Setting the flag and saving at once keeps later connections from adding the same
            // stars again.
            BlockMonsters.Instance.ProfileManager.AddedStarsToAchievement = true;
            BlockMonsters.Instance.ProfileManager.Save();
        }
    } 
    #endregion

    #region Achievements

    public void UnlockTutorial()
    {
        Unlock("YOUR_ACHIEVEMENT_TUTORIAL_ID");
    }
    public void Unlock1()
    {
        Unlock("YOUR_ACHIEVEMENT_1_ID");
    }

    /// <summary>
    /// Desbloquea los logros de Achievements
    /// </summary>
    /// <param name="achievement">El Id del achievement</param>
    private void Unlock(string achievement)
    {
        // A call made while the flag is off or the player is disconnected is dropped, not queued
        // for later.
        if (!BlockMonsters.Instance.GooglePlay || !IsConnected)
        {
            return;
        }

        SA_Singleton<GooglePlayManager>.instance.UnlockAchievementById(achievement);
    }

    /// <summary>
    /// Muestra el logro de achievements
    /// </summary>
    /// <param name="achievement">El Id del achievement</param>
    private void Reveal(string achievement)
    {
        if (!BlockMonsters.Instance.GooglePlay || !IsConnected)
        {
            return;
        }

        SA_Singleton<GooglePlayManager>.instance.RevealAchievementById(achievement);
    }

    /// <summary>
    /// Incrementa los logros de achievements
    /// </summary>
    /// <param name="achievement">El Id del achievement</param>
    /// <param name="step">La cantidad a incrementar</param>
    private void Increment(string achievement, int step)
    {
        // The step is passed through unchanged, so one call can add many steps, as StarsCollector
        // does.
        if (!BlockMonsters.Instance.GooglePlay || !IsConnected)
        {
            return;
        }

        SA_Singleton<GooglePlayManager>.instance.IncrementAchievementById(achievement, step);
    } 
    #endregion

    #region Properties

    /// <summary>
    /// Verifica si el usuario esta conectado
    /// </summary>
    private bool IsConnected
    {
        get
        {
            // Reads the static connection state on each access, so the answer follows reconnects
            // and disconnects.
            return GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED;
        }
    }
    #endregion
    public void Unlock5()
    {
        Unlock("YOUR_ACHIEVEMENT_5_ID");
    }

    public void Unlock10()
    {
        Unlock("YOUR_ACHIEVEMENT_10_ID");
    }

    public void Unlock25()
    {
        Unlock("YOUR_ACHIEVEMENT_25_ID");
    }

    public void Unlock50()
    {
        Unlock("YOUR_ACHIEVEMENT_50_ID");
    }

    public void Unlock100()
    {
        Unlock("YOUR_ACHIEVEMENT_100_ID");
        Reveal("YOUR_ACHIEVEMENT_100_ID");
    }

    public void StarsCollector(int stars)
    {
        // The star count is used as the increment step, so the achievement grows by the number
        // passed rather than by one.
        Increment("YOUR_ACHIEVEMENT_STARS_COLLECTOR_ID", stars);
    }

    public void ShowAchievements()
    {
        // Unlike Unlock, Reveal and Increment, this checks only the GooglePlay flag and not the
        // connection state.
        if (!BlockMonsters.Instance.GooglePlay)
        {
            return;
        }

        SA_Singleton<GooglePlayManager>.instance.ShowAchievementsUI();
    }

    public void UnlockOnePlus()
    {
        Unlock("YOUR_ACHIEVEMENT_ONE_PLUS_ID");
    }
  
    public void UnlockNinjaMoves()
    {
        Unlock("YOUR_ACHIEVEMENT_NINJA_MOVES_ID");
    }

    public void UnlockImpossibleDream()
    {
        Unlock("YOUR_ACHIEVEMENT_IMPOSSIBLE_DREAM_ID");
    }

    public void UnlockMissionImposible()
    {
        Unlock("YOUR_ACHIEVEMENT_MISSION_IMPOSSIBLE_ID");
    }

    public void UnlockYouAreTheOne()
    {
        Unlock("YOUR_ACHIEVEMENT_YOU_ARE_THE_ONE_ID");
    }
  
    public void UnlockThreeLittleBirds()
    {
        Unlock("YOUR_ACHIEVEMENT_THREE_LITTLE_BIRDS_ID");
    }

    public void UnlockISawThreeShips()
    {
        Unlock("YOUR_ACHIEVEMENT_I_SAW_THREE_SHIPS_ID");
    }

    public void UnlockTheThreeRavens()
    {
        Unlock("YOUR_ACHIEVEMENT_THE_THREE_RAVENS_ID");
    }

    public void UnlockThreeOClockBlues()
    {
        Unlock("YOUR_ACHIEVEMENT_THREE_OCLOCK_BLUES_ID");
    }

    public void UnlockGimmeThreeSteps()
    {
        Unlock("YOUR_ACHIEVEMENT_GIMME_THREE_STEPS_ID");
    }

    public void UnlockThreeLittlePigs()
    {
        Unlock("YOUR_ACHIEVEMENT_THREE_LITTLE_PIGS_ID");
    }

    public void HeartOfSteel()
    {
        // HeartOfSteel, LoseControl, Addicted, MonsterHospital and ShareMyLife each add one step
        // per call, so their progress counts calls.
        Increment("YOUR_ACHIEVEMENT_HEART_OF_STEEL_ID", 1);
    }

    public void UnlockLoseToWin()
    {
        Unlock("YOUR_ACHIEVEMENT_LOSE_TO_WIN_ID");
    }

    public void LoseControl()
    {
        Increment("YOUR_ACHIEVEMENT_LOSE_CONTROL_ID", 1);
    }

    public void Addicted()
    {
        Increment("YOUR_ACHIEVEMENT_ADDICTED_ID", 1);
    }

    public void Money()
    {
        Unlock("YOUR_ACHIEVEMENT_MONEY_ID");
    }

    public void MonsterHospital()
    {
        Increment("YOUR_ACHIEVEMENT_MONSTER_HOSPITAL_ID", 1);
    }

    public void PlentyMoney()
    {
        Unlock("YOUR_ACHIEVEMENT_PLENTY_MONEY_ID");
    }

    public void BueanVistaSocialClub()
    {
        Unlock("YOUR_ACHIEVEMENT_SOCIAL_CLUB_ID");
    }

    public void CandyStoreRock()
    {
        Unlock("YOUR_ACHIEVEMENT_CANDY_STORE_ROCK_ID");
    }

    public void BuyingTime()
    {
        Unlock("YOUR_ACHIEVEMENT_BUYING_TIME_ID");
    }

    public void ShareMyLife()
    {
        Increment("YOUR_ACHIEVEMENT_SHARE_MY_LIFE_ID", 1);
    }

}
