/*
 * End-of-match panel: ShowPanel fades it in, picks a win, lose or draw result, shows the time,
 * winner and reward, and updates quest counters, level progress and money in PlayerPrefs, plus
 * diamonds in elite mode. When a rewarded ad is ready it offers one x2, x3 or x4 button chosen by
 * the stored MutlMoney counter, and MultMoney plays the ad and credits the extra coins. The other
 * buttons restart, continue or leave, each fading the panel out.
 */
using cdi.ad;
using UnityEngine;
using UnityEngine.UI;

public class GameEndUI : MonoBehaviour {

    private FadeGroup fadeGroup;

    [SerializeField] private GameObject nextLevelButton;
    [SerializeField] private GameObject restartLevelButton;

    [Header("UI")]
    [SerializeField] private Text gameTime;
    [SerializeField] private Text score;
    [SerializeField] private Text whoWin;
    [SerializeField] private GameObject youWin;
    [SerializeField] private GameObject youLose;
    [SerializeField] private GameObject draw;
    [SerializeField] private Image nickNameBackground;
    [SerializeField] private Image starsFilled;
    [SerializeField] private Image diamond;
    [SerializeField] private GameObject xxButton;
    [SerializeField] private GameObject xxxButton;
    [SerializeField] private GameObject xxxxButton;
    
    [Header("Colors")]
    [SerializeField] private Color winColor;
    [SerializeField] private Color loseColor;
    [SerializeField] private Color drawColor;
    
    /// <summary>
    /// Set only by ActiveDoubleButton to 2, 3 or 4 and stays 0 until it runs; MultMoney uses it
    /// both as a factor and as a divisor.
    /// </summary>
    private int moneyMultiplier=0;

    private void Awake()
    {
        fadeGroup = GetComponent<FadeGroup>();
    }

    /// <summary>
    /// Maps state 0, 1, 2 to multiplier 2, 3, 4 and shows only the matching button; any other state
    /// changes nothing.
    /// </summary>
    public void ActiveDoubleButton(int state)
    {
        switch (state)
        {
            case 0:
                moneyMultiplier = 2;
                xxButton.SetActive(true);
                xxxButton.SetActive(false);
                xxxxButton.SetActive(false);
                break;
            case 1:
                moneyMultiplier = 3;
                xxButton.SetActive(false);
                xxxButton.SetActive(true);
                xxxxButton.SetActive(false);
                break;
            case 2:
                moneyMultiplier = 4;
                xxButton.SetActive(false);
                xxxButton.SetActive(false);
                xxxxButton.SetActive(true);
                break;
        }
    }

    public void ShowPanel() {
        //Show reward button
        if (AdsMaster.HasReward())
        {
            // The MutlMoney counter, cycled 0 to 9 by MultMoney, picks the offered multiplier:
            // e.g. counter 3 offers x4 and counter 5 offers x3. A value outside 0 to 9 leaves
            // buttons and multiplier as they were.
            switch (PlayerPrefs.GetInt("MutlMoney"))
            {
                case 0:
                    ActiveDoubleButton(0);
                    break;
                case 1:
                    ActiveDoubleButton(0);
                    break;
                case 2:
                    ActiveDoubleButton(1);
                    break;
                case 3:
                    ActiveDoubleButton(2);
                    break;
                case 4:
                    ActiveDoubleButton(1);
                    break;
                case 5:
                    ActiveDoubleButton(1);
                    break;
                case 6:
                    ActiveDoubleButton(1);
                    break;
                case 7:
                    ActiveDoubleButton(2);
                    break;
                case 8:
                    ActiveDoubleButton(1);
                    break;
                case 9:
                    ActiveDoubleButton(0);
                    break;
            }


        }else
        {
            // With no rewarded ad ready, every multiplier button is hidden.
            xxButton.SetActive(false);
            xxxButton.SetActive(false);
            xxxxButton.SetActive(false);

        }
        fadeGroup.UnFade();
        float seconds = GameController.instance.gameTime;
        // Seconds are truncated to whole numbers, e.g. 125.7 shows as 2:05.
        gameTime.text = string.Format("{0}:{1:00}", (int)seconds / 60, (int)seconds % 60);

        Nickname winner = GameController.instance.lastAlived.GetComponent<Nickname>();
        bool isWin = false;

        //Check and ready win panel
        if (winner.nickName == GameController.instance.player.GetComponent<Nickname>().nickName) {
	        // A nickname match with the player still becomes a draw unless exactly one of
	        // charParams entries 0 to 3 is alive, so charParams must hold at least four entries.
	        int aliveChars=0;
	        for(int i=0;i!=4;i++) {
	        	CharacterParams charParams = GameController.instance.charParams[i];
	        	if (!charParams.isDeath) {
	        		aliveChars++;
	        	}
	        }
			if(aliveChars>1||aliveChars==0) {
				//it's (a) draw
				draw.SetActive (true);
				isWin = false;
				youWin.SetActive (false);
				youLose.SetActive (false);
				nickNameBackground.color = drawColor;
			} else {
				draw.SetActive(false);
				isWin = true;
				youWin.SetActive(true);
				youLose.SetActive(false);
				nickNameBackground.color = winColor;
			}
        }
        else
        {
            draw.SetActive(false);
            isWin = false;
            youWin.SetActive(false);
            youLose.SetActive(true);
            nickNameBackground.color = loseColor;
        }
        whoWin.text = winner.nickName;


        // Reward is 12 per kill of the winner plus 12, e.g. 3 kills give 48; it uses the winner's
        // kills even when the player lost.
        int getedMoney = winner.kills;
        getedMoney *= 12;
        getedMoney += 12;
        score.text = getedMoney + "";

        //Quests
        PlayerPrefs.SetInt("Quest1", PlayerPrefs.GetInt("Quest1") + 1);
        PlayerPrefs.SetInt("Quest2", PlayerPrefs.GetInt("Quest2") + 1);

        // Quest1 and Quest2 grow above on every match; Quest5 to Quest7, stars and level progress
        // change only on a win.
        if(isWin)
        {
            PlayerPrefs.SetInt("Quest5", PlayerPrefs.GetInt("Quest5") + 1);
            PlayerPrefs.SetInt("Quest6", PlayerPrefs.GetInt("Quest6") + 1);
            PlayerPrefs.SetInt("Quest7", PlayerPrefs.GetInt("Quest7") + 1);
            
            // Stars: 0 or 1 kill gives a third, 2 kills two thirds, 3 kills full; any other count,
            // such as 4, gives zero.
            switch (winner.kills)
            {
                case 0: starsFilled.fillAmount = 0.33f;
                    break;
                case 1: starsFilled.fillAmount = 0.33f;
                    break;
                case 2: starsFilled.fillAmount = 0.66f;
                    break;
                case 3: starsFilled.fillAmount = 1.0f;
                    break;
                default:
                    starsFilled.fillAmount = 0.0f;
                    break;
            }
            // Marks this level completed, which LevelButton reads to unlock the next one, and
            // stores the star fill, overwriting any earlier value.
            PlayerPrefs.SetInt("Level" + GameController.instance.currentLevelID, 1);
            PlayerPrefs.SetFloat("LevelFilled" + GameController.instance.currentLevelID, starsFilled.fillAmount);
            
            nextLevelButton.SetActive(true);
            restartLevelButton.SetActive(false);
        }
        else
        {
            starsFilled.fillAmount = 0.0f;
            nextLevelButton.SetActive(false);
            restartLevelButton.SetActive(true);
        }

        // A match of 10 seconds or less reports full achievement progress; the callback ignores
        // the result.
        if (GameController.instance.gameTime <= 10.0f)
        {
            Social.ReportProgress("ACHIEVEMENT_ID", 100.0f, success => { });
        }

        // The base reward is banked here, so MultMoney later adds only the extra part.
        PlayerPrefs.SetInt("Money", PlayerPrefs.GetInt("Money") + getedMoney);
        
        //Diamond Mode
        if (GameController.instance.eliteMode)
        {
            // Elite mode hides both level buttons and also credits the same amount as diamonds.
            nextLevelButton.SetActive(false);
            restartLevelButton.SetActive(false);
            PlayerPrefs.SetInt("Diamonds", PlayerPrefs.GetInt("Diamonds") + getedMoney);
            diamond.gameObject.SetActive(true);
        } else
        {
            diamond.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Plays a rewarded ad; on success it hides the buttons, recomputes the base reward from the
    /// winner's kills, shows the multiplied total and credits only the difference, e.g. base 48 at
    /// x3 shows 144 and adds 96, since the 48 was already banked by ShowPanel.
    /// </summary>
    public void MultMoney()
    {
        Debug.Log("Mult money");
        AdsMaster.ShowReward(
            delegate(bool success)
            {
                if (success)
                {
                    xxButton.SetActive(false);
                    xxxButton.SetActive(false);
                    xxxxButton.SetActive(false);
                    
                    Nickname winner = GameController.instance.lastAlived.GetComponent<Nickname>();
                    int getedMoney = winner.kills;
                    getedMoney *= 12;
                    getedMoney += 12;
                    getedMoney *= moneyMultiplier;
                    score.text = getedMoney + "";
                    PlayerPrefs.SetInt("Money",PlayerPrefs.GetInt("Money") + getedMoney - getedMoney / moneyMultiplier);
                    // Advances the counter and wraps it from 10 back to 0, so the offers in
                    // ShowPanel cycle through its ten cases.
                    PlayerPrefs.SetInt("MutlMoney",PlayerPrefs.GetInt("MutlMoney")+1);

                    if (PlayerPrefs.GetInt("MutlMoney") > 9)
                    {
                        PlayerPrefs.SetInt("MutlMoney", 0);
                    }
                    
                }
            }
        );
    }

    public void Close() {
        fadeGroup.Fade ();
    }

    public void LoadNextLevel()
    {
        GameController.instance.StartGame(999);
        fadeGroup.Fade();
    }

    public void RestartRound()
    {
        // Replays the level the game controller currently records, then fades the panel out.
        GameController.instance.StartGame(GameController.instance.currentLevelID);
        fadeGroup.Fade();
    }

    public void MainMenu()
    {
        NewMainMenu.instance.StopGame();
        fadeGroup.Fade();
    }
}
