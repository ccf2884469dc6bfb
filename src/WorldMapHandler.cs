/*
 * Scrolls the world map horizontally by dragging: touch callbacks from the TouchListener base turn
 * the drag into a clamped desiredPos, and Update eases the map toward it, fast while the button is
 * held and slowly otherwise. Update calls base.Update first so touch events set the target before
 * the move in the same frame.
 */
using UnityEngine;

public class WorldMapHandler : TouchListener, TouchInterface
{
    private Vector3 hit_position = Vector3.zero;
    private Vector3 current_position = Vector3.zero;
    private Vector3 map_position = Vector3.zero;
    public Vector3 desiredPos = Vector3.zero;
    public Vector3 currentPoint;
    public Vector3 orgPosition;

    private Vector3 x;
    
    private float limitLeft;

    private const float zoneSize = 10;

    private float sizeScroll;

    public float speed = .01f;

    void Awake()
    {
        Camera cam = Camera.main;
    }
    // Use this for initialization
    void Start()
    {
        this.Register(this);
        limitLeft = 30;
    }

    // Update is called once per frame
    void Update()
    {
        base.Update();
        if (Input.GetMouseButton(0))
        {
            UpdateMapTouching();
        }
        else
        {
            UpdateMap();
        }
    }

    void UpdateMovingMap()
    {
        // Both screen points get the same depth so their world difference is just the drag; it is
        // added to the map position captured at touch begin, and y stays fixed.
        current_position.z = hit_position.z = map_position.y;
        Vector3 pos = Camera.main.ScreenToWorldPoint(current_position) - Camera.main.ScreenToWorldPoint(hit_position);
        Vector3 desPos = map_position + pos;
        desPos.y = this.transform.position.y;

        // With limitLeft 30 and orgPosition.x 0, a drag is held between x -30 and 3, while
        // UpdateMap pulls a released map back to between -30 and 1.
        if (desPos.x > orgPosition.x + 3)
        {
            desPos.x = orgPosition.x + 3;
        }
        else if (desPos.x < -limitLeft - sizeScroll)
        {
            desPos.x = -limitLeft - sizeScroll;
        }
        desiredPos = desPos;
    }

    void UpdateMap()
    {
        Vector3 pos = this.transform.position;

        if (pos.x > orgPosition.x + 1)
        {
            pos.x = orgPosition.x + 1;
            desiredPos = pos;
        }
        else if (pos.x < -limitLeft)
        {
            pos.x = -limitLeft;
            desiredPos = pos;
        }

        // At 60 frames per second the factor is about 0.08 here and 0.83 while touching, so the
        // map trails slowly after release but follows a drag almost at once.
        this.transform.position = Vector3.Lerp(this.transform.position, desiredPos, Time.deltaTime * 5);
    }

    void UpdateMapTouching()
    {
        this.transform.position = Vector3.Lerp(this.transform.position, desiredPos, Time.deltaTime * 50);
    }

    #region TouchInterface implementation

    public void OnTouchBegin(float x, float y)
    {
        hit_position = new Vector3(x, y, hit_position.z);
        map_position = this.transform.position;
    }

    public void OnTouchMove(float x, float y)
    {
        current_position = new Vector3(x, y, current_position.z);
        UpdateMovingMap();
    }

    public void OnTouchEnd(float x, float y)
    {
        // The last movement step is multiplied by 15 to fling the map; a final 4-pixel step moves
        // the target 60 pixels further, still clamped.
        Vector3 vec = new Vector3(x, y, current_position.z) - current_position;
        current_position = current_position + (vec * 15);

        UpdateMovingMap();
    }

    #endregion
}
