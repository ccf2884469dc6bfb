/// <summary>
/// Tells which side an object is on: ENEMY or MY_ARMY.
/// </summary>
public enum OBJECT_TYPE
{
    ENEMY,
    MY_ARMY
}
