/*
 * A lazily created singleton over PlayerPrefs. Each property reads its key, falling back to a
 * default when the key is absent, and writes straight back, so no value is cached in fields. Most
 * setters flush with Save at once, but the three enemy stat setters write without calling Save.
 */
using UnityEngine;

public class BaseProfile
{
    static BaseProfile _instance;
    public static BaseProfile instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new BaseProfile();
            }
            return _instance;
        }
    }

    public bool firstLaunch
    {
        // Reading changes state: the first read returns true and stores 0, so every later read
        // returns false until the setter stores true again.
        get
        {
            bool isFirstLaunch = (PlayerPrefs.GetInt("firstLaunch", 1) == 1 ? true : false);

            if (isFirstLaunch) PlayerPrefs.SetInt("firstLaunch", 0);

            return isFirstLaunch;
        }
        set { PlayerPrefs.SetInt("firstLaunch", (value == true ? 1 : 0)); Save(); }
    }

    public bool firstApplicationLaunch
    {
        get { return (PlayerPrefs.GetInt("firstApplicationLaunch", 1) == 1 ? true : false); }
    }

    public bool firstGameLaunch
    {
        get { return (PlayerPrefs.GetInt("firstGameLaunch", 1) == 1 ? true : false); }
    }

    public int DisableBanner
    {
        // Stores 0 when the key is missing, so the first read also creates and saves the key.
        get { if (PlayerPrefs.HasKey("DisableBanner") == false) { PlayerPrefs.SetInt("DisableBanner", 0); Save(); } return PlayerPrefs.GetInt("DisableBanner"); }
        set { PlayerPrefs.SetInt("DisableBanner", value); Save(); }
    }

    public int Money
    {
        // A profile with no saved coins starts with 300.
        get{ return PlayerPrefs.GetInt("Money", 300); }
        set{ PlayerPrefs.SetInt("Money", value); Save(); }
    }
    public int CurrentTeam
    {
        // 666 is returned when no team has been saved.
        get { return PlayerPrefs.GetInt("Team", 666); }
        set { PlayerPrefs.SetInt("Team", value); Save(); }
    }
    public bool Rematch
    {
        // Stored as 1 or 0; any other stored int reads as false.
        get { return PlayerPrefs.GetInt("Rematch", 0) == 1; }
        set { PlayerPrefs.SetInt("Rematch", value == true ? 1 : 0); Save(); }
    }

    public float EnemyStrengthStat
    {
        get {return PlayerPrefs.GetFloat("EnemyStrenghtBoost", 1);  }
        set{PlayerPrefs.SetFloat("EnemyStrenghtBoost", value); }
    }
    public float EnemyStaminaStat
    {
        get { return PlayerPrefs.GetFloat("EnemyStaminaBoost", 1); }
        set { PlayerPrefs.SetFloat("EnemyStaminaBoost", value); }
    }
    public float EnemyMoraleStat
    {
        get { return PlayerPrefs.GetFloat("EnemyMoraleBoost", 1); }
        set { PlayerPrefs.SetFloat("EnemyMoraleBoost", value); }
    }

    public int EnemyCurrentTeam
    {
        get { return PlayerPrefs.GetInt("EnemyTeam", 0); }
        set { PlayerPrefs.SetInt("EnemyTeam", value); Save(); }
    }

    public void Save()
    {
        PlayerPrefs.Save();
    }
}
