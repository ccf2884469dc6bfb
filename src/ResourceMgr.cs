/*
 * Holds three level sprite arrays and exposes the last-awakened instance through a static
 * property, which is null before any Awake runs.
 */
using UnityEngine;

public class ResourceMgr : MonoBehaviour {

    private static  ResourceMgr _instance;
    public static ResourceMgr Instance
    {
        get
        {
            return _instance;
        }
    }

    public Sprite[] arrSpriteLevelCurrent;
    public Sprite[] arrSpriteLevelActive;
    public Sprite[] arrSpriteLevelUnlock;

    // Use this for initialization
    void Awake () {
        _instance = this;
	}
	
}
