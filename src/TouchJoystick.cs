/*
 * On-screen joystick driven by a touch or the left mouse button. InputHelper decides once per run
 * whether the platform is touch-based. A pointer that begins on InputCollider claims the stick
 * through touchID. While that pointer stays down, its offset from the collider's center is scaled
 * by the radius and clamped to the unit circle. That offset moves the Stick object and becomes
 * Position.
 */
using UnityEngine;

public class InputHelper {
    /// <summary>
    /// The platform check runs once; later calls return the cached answer.
    /// </summary>
    private static bool hasSet = false;
    private static bool hasTouchScreen = false;
   
    public static bool HasTouchScreen() {
        if(hasSet)
            return hasTouchScreen;
        
        var platform = Application.platform;
        hasTouchScreen = platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer || platform == RuntimePlatform.WP8Player;
        hasSet = true;
        return hasTouchScreen;
    }
}

public class TouchJoystick : MonoBehaviour 
{
    public GameObject Stick;
    public Collider InputCollider;
    public Camera GuiCamera;
    
    private float radius;
    private int touchID;

   
    public Vector2 Position
    {
        get 
        { 
            return position;
        }
    }
    
    private Vector2 position;
    
    void Start() 
    {
        // -1 means no touch or mouse press currently owns the stick.
        touchID = -1;
        position = Vector2.zero;    
        
        // Half the collider's world-space width serves as the stick's full travel.
        radius = InputCollider.bounds.extents.x;
    }
    
    void Update() 
    {
        // Cleared every frame, so Position stays zero unless the owning pointer is handled this
        // frame.
        position = Vector2.zero;    
        Stick.transform.position = InputCollider.transform.position;        
                            
        if(InputHelper.HasTouchScreen())
          foreach(var touch in Input.touches)
          {
              // Every touch is passed along, but only a touch that begins on the collider, or
              // already owns the stick, moves it.
              HandlePoint(touch.position, touch.phase == TouchPhase.Began, touch.fingerId);
                  
              // Releasing the owning finger frees the stick for the next touch.
              if(touch.phase == TouchPhase.Ended && touch.fingerId == touchID)
                  touchID = -1;
          }
        else
        {
            // The mouse always uses id 0 and claims the stick only on the frame the button goes
            // down.
            if(Input.GetMouseButton(0))
                HandlePoint(new Vector2(Input.mousePosition.x, Input.mousePosition.y), Input.GetMouseButtonDown(0), 0);            
            if(Input.GetMouseButtonUp(0))
                touchID = -1;
        }
            
                                 
    }
    
    void HandlePoint(Vector2 touchPosition, bool began, int id)
    {        
            if(began)
            {               
                RaycastHit hit;
                Ray ray = GuiCamera.ScreenPointToRay(touchPosition);
                
                // The ray's maximum length is this object's local z.
                if(InputCollider.Raycast(ray, out hit, transform.localPosition.z))
                {
                    touchID = id;
                }                
            }
                  
            if(id == touchID)
            {
                //project the position of the click to screen space
                Vector3 center = InputCollider.transform.position;
                // The screen point is converted at the collider's z, keeping the click in the
                // stick's plane.
                Vector3 click = GuiCamera.ScreenToWorldPoint(new Vector3(touchPosition.x, touchPosition.y, center.z));
                
                // With radius 1, a click 2 units right of center gives (2,0), normalized to (1,0);
                // a click 0.5 right stays (0.5,0).
                Vector3 dif = (click-center)/radius;
                if(dif.sqrMagnitude > 1) dif.Normalize();
                
                                
                //stick move
                Stick.transform.position = center + dif*radius;

                // Each component lies in -1..1.
                position = new Vector2(dif.x, dif.y);                
            }        
    }    
}
