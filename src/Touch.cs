/*
 * Moves the main camera from touch input every frame. A one-finger drag pans the camera across its
 * local x/y plane, and two moving fingers push it along its local z axis. Start enables
 * multi-touch, which the two-finger branch depends on, and a separate method gives a mouse-drag
 * pan at a fixed speed.
 */
using UnityEngine;

public class Touch : MonoBehaviour 
{
   private Vector2 m_screenPos;

   // Use this for initialization
   void Start () 
   {
       // Without this, touchCount stays at 1 and the two-finger depth branch cannot run.
       Input.multiTouchEnabled = true;
   }
    
   void Update () 
   {
       MobileInput();
   }

   // Handle desktop events
   private void DeskopInput()
   {
       // Data for the Horizontal \ Vertical axis
       float l_horizontal = Input.GetAxis( "Mouse X" );
       float l_vertical = Input.GetAxis( "Mouse Y" );

       float moveSpeed = 6.0f;

       // The pan runs only while the mouse moves with the left button held. The motion is negated
       // so the view follows the drag: an axis value of 0.5 at deltaTime 0.02 moves the camera
       // -0.06 in x.
       if( l_horizontal != 0 || l_vertical != 0 )
       {    
           //Check if the mouse is pressed
           if(Input.GetMouseButton(0))
           {
               Camera.main.transform.Translate( 
                   new Vector3
                   ( 
                       -l_horizontal * Time.deltaTime * moveSpeed,
                       -l_vertical * Time.deltaTime * moveSpeed, 
                           0
                   )
                   );
           }
       }
   }

   void MobileInput()
   {
       if(Input.touchCount > 0)
       {
           if (Input.touchCount == 1)
           {
               if(Input.touches[0].phase == TouchPhase.Began)
               {
                   m_screenPos = Input.touches[0].position;
               }
               else if(Input.touches[0].phase == TouchPhase.Moved)
               {
                   // Translate moves in the camera's own space, so a 30 px drag to the right at
                   // deltaTime 0.016 shifts it -0.48 along its local x.
                   Camera.main.transform.Translate(
                       new Vector3
                       (
                           -Input.touches[0].deltaPosition.x * Time.deltaTime,
                           -Input.touches[0].deltaPosition.y * Time.deltaTime,
                           0
                       )
                   );
               }
           }

           if (Input.touchCount > 1)
           {
               Vector2 xa=Input.touches[0].position;   // also when the first finger rests (no Moved phase)
               Vector2 xb=new Vector2();
               Vector2 xap=new Vector2();
               Vector2 xbp=new Vector2();

               // Only the first two touches count, and the loop stops at the first touch that has
               // ended, so no depth step happens that frame.
               for(int i = 0; i < 2; i++)
               {
                   UnityEngine.Touch touch = Input.touches[i];
                   if(touch.phase == TouchPhase.Ended)
                       break;

                   if (touch.phase == TouchPhase.Moved)
                   {
                       float speed = 0;
                       if (i == 0) 
                       { 
                           xa=touch.position; 
                           xap=touch.deltaPosition;
                       }
                       else
                       { 
                           xb=touch.position; 
                           xbp=touch.deltaPosition;

                           // Speed adds the x delta of whichever finger is further right and the y
                           // delta of the higher finger. Spreading the fingers gives a positive
                           // speed and pinching gives a negative one, and a first finger that did
                           // not move adds zero. Example: right finger +20 in x and upper finger
                           // +10 in y gives a speed of 30.
                           if (xa.x>xb.x) speed+=xap.x; else speed+=xbp.x;
                           if (xa.y>xb.y) speed+=xap.y; else speed+=xbp.y;

                           Camera.main.transform.Translate(0,0,speed*Time.deltaTime);
                       }
                   }
               }
           }
       }
   }
}
