/*
 * Holds shared string keys, most of them PlayerPrefs keys read and written by DataManager.
 * Renaming a value orphans data already saved under the old key.
 */
using UnityEngine;

public static class Const
{
    public static string PlayerPrefsName = "userName";
    
    public static string PlayerPrefIsShake = "IsShake";
    public static string PlayerPrefIsVoice = "IsVoice";
    public static string PlayerPrefsColorIndex = "colorIndex";
    public static string SceneIndex = "scenIndex";
    public static string LevelCount = "LevelCount";
    public static string purchasing = "purchasing";
    public static string RobotTag = "Robot";
    public static string HumanTag = "Human";

    public static string GroundTag = "Ground";
    public static string RingTag = "Ring";

    //玩家等级
    public static string PlayerPrefsLevel = "Level";
    //玩家经验值
    public static string PlayerPrefsExp = "Exp";
    //玩家胜利次数
    public static string PlayerPrefsWinCount = "WinCount";
    //玩家金币数量
    public static string PlayerPrefsCoin = "Coin";
    //场景解锁信息
    public static string PlayerPrefsUnlockSceneImfor = "UnlockSceneImfor";


    /// <summary>
    /// DataManager stores gun purchase flags under this key as a comma-separated list of "1"/"0".
    /// </summary>
    public static string GunImfor = "GunImfor";

    /// <summary>
    /// The value differs from the field name. DataManager only seeds it with 0 when it is missing.
    /// </summary>
    public static string PlayerPrefsSpinnerIndex = "playerIndex";


}
