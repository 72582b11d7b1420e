/*
 * Loads the player's level, experience, coins, wins, purchases and scene unlocks from PlayerPrefs
 * in Awake, creating defaults for any missing key. Each change method updates the field and writes
 * it back at once. Purchases and scene unlocks are stored as comma-separated "1"/"0" strings: an
 * Init method writes defaults with the first entry unlocked, a Get method parses them and a Save
 * method serialises them. Start then scales the inspector price arrays by coinMultiple.
 */
using System.Collections.Generic;
using UnityEngine;

public class DataManager : Singleton<DataManager>
{
    //玩家等级
    [HideInInspector]
    public int level;
    //玩家经验值
    [HideInInspector]
    public int exp;
    //玩家金币
    [HideInInspector]
    public int coin;
    //玩家胜利次数
    [HideInInspector]
    public int winCount;
    //玩家游戏次数
    [HideInInspector]
    public int playCount;
    //玩家杀人数量
    [HideInInspector]
    public int killCount;

    //目标数组
    public int[] targetData;

    /// <summary>
    /// Scales prices once in Start. With 1 the prices stay unchanged.
    /// </summary>
    public int coinMultiple = 1;

    public int[] scenePrice;

    public List<Sprite> spinnerFaces;

    /// <summary>
    /// coinStartIndex and coinEndIndex form an inclusive range. The purchase array holds end -
    /// start + 1 entries; for example, 3..7 gives 5.
    /// </summary>
    public int coinStartIndex;

    public int coinEndIndex;

    //购买信息
    [HideInInspector]
    public int[] buyInforArray;

    //场景解锁信息
    [HideInInspector]
    public int[] sceneUnlockImfor;

    protected override void Awake()
    {
        base.Awake();
        InitData();
        print(sceneUnlockImfor);
    }

    private void Start()
    {
        // Writes to targetData[i - coinStartIndex], so it scales the first (end - start + 1)
        // entries. For example, start 2 and end 4 scale targetData[0..2].
        for(int i = coinStartIndex; i < coinEndIndex + 1; i++)
        {
            targetData[i - coinStartIndex] = targetData[i - coinStartIndex] * coinMultiple;
        }

        for(int i = 0; i < scenePrice.Length; i++)
        {
            scenePrice[i] = scenePrice[i] * coinMultiple;
        }
    }

    private void Update()
    {
        // Wipes every saved key, but the fields keep their values, so the next change method
        // writes current values back.
        if (Input.GetKeyDown(KeyCode.D))
        {
            PlayerPrefs.DeleteAll();
        }
    }

    public void AddExp(int _addExp)
    {
        exp += _addExp;
        // The threshold is level * 2, and a call raises at most one level. For example, level 1
        // with exp 0 plus 10 gives exp 8 at level 2, even though 8 exceeds that level's threshold
        // of 4.
        if (exp >= level * 2)
        {
            exp -= level * 2;
            level++;
            PlayerPrefs.SetInt(Const.PlayerPrefsLevel, level);
        }
        PlayerPrefs.SetInt(Const.PlayerPrefsExp, exp);
    }

    public void ChangeCoin(int _changeCoin)
    {
        // A negative amount spends coins. Nothing here stops the total from going below zero.
        coin += _changeCoin;
        PlayerPrefs.SetInt(Const.PlayerPrefsCoin, coin);
    }

    public void AddWinCount(int _addCount)
    {
        winCount += _addCount;
        PlayerPrefs.SetInt(Const.PlayerPrefsWinCount, winCount);
    }

    private void InitBuyImfor()
    {
        string inforStr = null;
        // The first entry is owned by default. For example, start 2 and end 4 store "1,0,0".
        buyInforArray = new int[coinEndIndex - coinStartIndex + 1];
        for (int i = coinStartIndex; i <= coinEndIndex; i++)
        {
            if (i == coinStartIndex) {
                inforStr = "1";
                buyInforArray[i - coinStartIndex] = 1;
            }
            else {
                inforStr += ",0";
                buyInforArray[i - coinStartIndex] = 0;
            }
        }
        PlayerPrefs.SetString(Const.GunImfor, inforStr);
    }

    public void GetBuyImfor()
    {
        string inforStr = PlayerPrefs.GetString(Const.GunImfor);
        string[] buyArrayStr = inforStr.Split(',');

        // If the stored count differs from the current range, every saved purchase is replaced by
        // the defaults.
        if(buyArrayStr.Length != (coinEndIndex - coinStartIndex + 1))
        {
            InitBuyImfor();
        }
        else {
            buyInforArray = new int[buyArrayStr.Length];
            for (int i = coinStartIndex; i <= coinEndIndex; i++)
            {
                // Any value other than "1" counts as not bought.
                if (buyArrayStr[i - coinStartIndex] == "1")
                {
                    buyInforArray[i - coinStartIndex] = 1;
                }
                else {
                    buyInforArray[i - coinStartIndex] = 0;
                }
            }
        }
    }

    public void ChangeBuyImfor(int index)
    {
        // The index is zero-based within the array, which means it is offset from coinStartIndex.
        buyInforArray[index] = 1;
        SaveBuyImfor();
    }

    public void SaveBuyImfor()
    {
        string inforStr = null;
        // Joins the entries with commas and no trailing comma. For example, [1,0,1] becomes
        // "1,0,1".
        for (int i = 0; i < buyInforArray.Length; i++)
        {
            if (i < buyInforArray.Length - 1)
            {
                if (buyInforArray[i] == 1)
                {
                    inforStr = inforStr + "1" + ",";
                }
                else {
                    inforStr = inforStr + "0" + ",";
                }
            }
            else
            {
                if (buyInforArray[i] == 1)
                {
                    inforStr = inforStr + "1";
                }
                else
                {
                    inforStr = inforStr + "0";
                }
            }
        }
        PlayerPrefs.SetString(Const.GunImfor, inforStr);
    }

    void InitSceneImfor()
    {
        string sceneImforStr = null;
        // Holds one entry fewer than the scenes in Build Settings, and only the first starts
        // unlocked.
        sceneUnlockImfor = new int[UnityEngine.SceneManagement.SceneManager.sceneCountInBuildSettings - 1];
        for(int i = 0; i < sceneUnlockImfor.Length; i++)
        {
            if (i == 0)
            {
                sceneImforStr = "1";
                sceneUnlockImfor[i] = 1;
            }
            else
            {
                sceneImforStr += ",0";
                sceneUnlockImfor[i] = 0;
            }
        }
        PlayerPrefs.SetString(Const.PlayerPrefsUnlockSceneImfor, sceneImforStr);
    }

    void GetSceneImfor()
    {
        string sceneImforStr = PlayerPrefs.GetString(Const.PlayerPrefsUnlockSceneImfor);

        string[] sceneImforStrArray = sceneImforStr.Split(',');

        sceneUnlockImfor = new int[UnityEngine.SceneManagement.SceneManager.sceneCountInBuildSettings - 1];

        for (int i = 0; i < sceneUnlockImfor.Length; i++)
        {
            // Unlike GetBuyImfor, a length mismatch does not reset. Missing entries become 0 and
            // extra stored entries are ignored.
            if(i < sceneImforStrArray.Length && sceneImforStrArray[i] == "1")
            {
                sceneUnlockImfor[i] = 1;
            }
            else {
                sceneUnlockImfor[i] = 0;
            }
        }
    }

    void SaveSceneImfor()
    {
        string sceneImforStr = null;
        for (int i = 0; i < sceneUnlockImfor.Length; i++)
        {
            if (i < sceneUnlockImfor.Length - 1)
            {
                if(sceneUnlockImfor[i] == 1)
                {
                    sceneImforStr = sceneImforStr + "1" + ",";
                }
                else
                {
                    sceneImforStr = sceneImforStr + "0" + ",";
                }
            }
            else
            {
                if (sceneUnlockImfor[i] == 1)
                {
                    sceneImforStr = sceneImforStr + "1";
                }
                else
                {
                    sceneImforStr = sceneImforStr + "0";
                }
            }
        }
        PlayerPrefs.SetString(Const.PlayerPrefsUnlockSceneImfor, sceneImforStr);
    }

    public void ChangeSceneImfor(int index)
    {
        // Unlocks the scene and saves straight away.
        sceneUnlockImfor[index] = 1;
        SaveSceneImfor();
    }

    /// <summary>
    /// playCount and killCount are not loaded here. The spinner index is only seeded in PlayerPrefs
    /// and is not read into a field.
    /// </summary>
    public void InitData()
    {
        if (PlayerPrefs.HasKey(Const.PlayerPrefsLevel))
        {
            level = PlayerPrefs.GetInt(Const.PlayerPrefsLevel);
        }
        else
        {
            PlayerPrefs.SetInt(Const.PlayerPrefsLevel, 1);
            level = 1;
        }


        if (PlayerPrefs.HasKey(Const.PlayerPrefsExp))
        {
            exp = PlayerPrefs.GetInt(Const.PlayerPrefsExp);
        }
        else
        {
            PlayerPrefs.SetInt(Const.PlayerPrefsExp, 0);
            exp = 0;
        }


        if (PlayerPrefs.HasKey(Const.PlayerPrefsCoin))
        {
            coin = PlayerPrefs.GetInt(Const.PlayerPrefsCoin);
        }
        else
        {
            PlayerPrefs.SetInt(Const.PlayerPrefsCoin, 0);
            coin = 0;
        }


        if (PlayerPrefs.HasKey(Const.PlayerPrefsWinCount))
        {
            winCount = PlayerPrefs.GetInt(Const.PlayerPrefsWinCount);
        }
        else
        {
            PlayerPrefs.SetInt(Const.PlayerPrefsWinCount, 0);
            winCount = 0;
        }


        if (PlayerPrefs.HasKey(Const.GunImfor))
        {
            GetBuyImfor();
        }
        else {
            InitBuyImfor();
        }

        if (!PlayerPrefs.HasKey(Const.PlayerPrefsSpinnerIndex))
        {
            PlayerPrefs.SetInt(Const.PlayerPrefsSpinnerIndex, 0);

        }

        if (PlayerPrefs.HasKey(Const.PlayerPrefsUnlockSceneImfor))
        {
            GetSceneImfor();
        }
        else {
            InitSceneImfor();
        }
        
    }
}
