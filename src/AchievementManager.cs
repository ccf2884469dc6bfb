/*
 * Keeps one persistent achievement manager. On Awake it registers itself as the shared instance,
 * survives scene loads and restores every listed property and achievement from PlayerPrefs. Game
 * code changes progress by property type through SetValue or AddValue, then calls
 * CheckAchievements. That method unlocks each still-locked achievement whose conditions are all
 * active, saves the unlock and raises the static onUnlockAchievement callback. Achievement carries
 * each entry's data and builds its PlayerPrefs keys from its type.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Runtime;


public class AchievementManager : MonoBehaviour
{
    public const string KEY_PREFIX_PROPERTY = "property_";
    public const string KEY_PREFIX_ACHIEVEMENT = "achievement_";
    public const string KEY_CLAIM_ACHIEVEMENT = "claim_";

    public const string ACTIVE_IF_GREATER_THAN = ">";
    public const string ACTIVE_IF_LESS_THAN = "<";
    public const string ACTIVE_IF_EQUALS_TO = "==";

    public delegate void OnUnlockAchievement(Achievement achievement);
    /// <summary>
    /// Static listener hook that is null while nobody subscribes, which is why UnlockAchievement
    /// checks it before invoking.
    /// </summary>
    public static OnUnlockAchievement onUnlockAchievement = null;

    public List<Property> listProps;
    public List<Achievement> listAchievements;

    private static AchievementManager m_Instance = null;

    public static AchievementManager Instance { get { return m_Instance; } }

    void Awake()
    {
        // The first manager becomes the shared instance, and any later one destroys its own
        // GameObject.
        if (!m_Instance)
            m_Instance = this;
        else
            Destroy(gameObject);

        DontDestroyOnLoad(gameObject);

        // Loading in Awake restores saved state before Start passes the achievement count to the
        // UI panel.
        LoadProperties();
        LoadAchievements();
    }

    void Start()
    {
        UIManager.Instance.panelAchievement.Init(listAchievements.Count);
    }

    [ContextMenu("Clear Data")]
    public void ClearData()
    {
        Debug.Log("ClearData");
        // DeleteAll wipes every PlayerPrefs key, not only the ones written here; the ContextMenu
        // attribute exposes this in the Inspector.
        PlayerPrefs.DeleteAll();
    }

    public void LoadProperties()
    {
        foreach(Property prop in listProps)
        {
            prop.LoadValue();
        }
    }

    public void LoadAchievements()
    {
        foreach (Achievement ach in listAchievements)
        {
            ach.LoadValue();
        }
    }

	// Update is called once per frame
	void Update ()
    {
	
	}

    public void SetValue(PropertyType propType, int value)
    {
        Property prop = GetProperty(propType);
        prop.SetValue(value);
    }

    public void AddValue(PropertyType propType, int value)
    {
        Property prop = GetProperty(propType);
        prop.AddValue(value);
    }

    public List<Achievement> CheckAchievements()
    {
        List<Achievement> unlocked = new List<Achievement>();
        foreach (Achievement ach in listAchievements)
        {
            if(!ach.unclocked)
            {
                // An achievement unlocks only when every condition is active, so two of two passes
                // and one of two does not. An empty conditions array gives 0 == 0 and unlocks on
                // the first check.
                int activeCondCount = 0, totalCond = ach.conditions.Length;
                for(int i=0;i<ach.conditions.Length;i++)
                {
                    Condition cond = ach.conditions[i];
                    if (cond.IsActive())
                        activeCondCount++;
                }

                if(activeCondCount==totalCond)
                {
                    // The unlock is saved before listeners are notified, so they observe the
                    // persisted state.
                    ach.SetValue(true);
                    unlocked.Add(ach);
                    UnlockAchievement(ach);
                }
            }
        }

        return unlocked;
    }

    /// <summary>
    /// Linear search where the first property of the matching type wins; it returns null when none
    /// matches.
    /// </summary>
    public Property GetProperty(PropertyType propType)
    {
        foreach (Property prop in listProps)
        {
            if (prop.type == propType)
                return prop;
        }

        return null;
    }

    public void UnlockAchievement(Achievement achievement)
    {
        Debug.Log("UnlockAchievement " + achievement.ToString());

        if(onUnlockAchievement!=null)
            onUnlockAchievement(achievement);
    }
}

[System.Serializable]
public class Achievement
{
    public Sprite[] avatar;
    public AchievementType type;
    public string name;
    public string androidID;
    public string iosID;
    public bool unclocked;
    public bool claimed;
    public int bonus;
    public Condition[] conditions;

    public string GetSaveString()
    {
        // Produces keys such as "achievement_" followed by the enum name, so each type maps to one
        // saved flag.
        return "achievement_" + type.ToString();
    }

    public string GetSaveClaimString()
    {
        return "claim_" + type.ToString();
    }

    public void SetValue(bool unlocked)
    {
        unclocked = unlocked;

        int n = unlocked == true ? 1 : 0;
        PlayerPrefs.SetInt(GetSaveString(), n);
    }

    public void LoadValue()
    {
        // GetInt returns 0 for a missing key, so achievements that were never saved load as locked
        // and unclaimed.
        unclocked = PlayerPrefs.GetInt(GetSaveString()) == 1 ? true : false;
        claimed = PlayerPrefs.GetInt(GetSaveClaimString()) == 1 ? true : false;
    }

    public override string ToString()
    {
        return type.ToString();
    }

    public void SetClaimd()
    {
        PlayerPrefs.SetInt(GetSaveClaimString(), 1);
    }
}
