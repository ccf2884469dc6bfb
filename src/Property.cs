/*
 * An achievement counter stored in PlayerPrefs under "property_" plus its type. By default every
 * change is saved right away.
 */
using UnityEngine;

[System.Serializable]
public class Property 
{
    public PropertyType type;
    public int value;
    private bool autoSave = true;

    
    public Property() {}

    public string GetSaveString()
    {
        return "property_" + type.ToString();
    }
	public int GetValue()
    {
        return PlayerPrefs.GetInt(GetSaveString());
    }

    public void SetValue(int value)
    {
        
        // Only raises the value. A lower or equal value never replaces a higher one.
        if (this.value > value)
        {
            return;
        }
        this.value = value;
        if (autoSave)
        {
            SaveValue();
        }
    }
    public void AddValue(int add)
    {
        // Can change the value in either direction, unlike SetValue.
        value += add;
     
        if(autoSave) 
        {
            SaveValue();
        }
     
    }

    public void SaveValue()
    {
        PlayerPrefs.SetInt(GetSaveString(), value);
    }
    public void LoadValue()
    {
        // Goes through SetValue, so a stored value below the in-memory value is ignored.
        SetValue(GetValue());

    }
    
}
