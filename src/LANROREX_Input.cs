/*
 * Hides the difference between touch and mouse input behind one set of queries. Start sets bMobile
 * from the platform, and each query branches on it. On desktop, mouse button 0 and the mouse
 * position act as touch index 0. GetTouchBegin returns an index in the same form that HitTest and
 * GetTouchEnded take.
 */
using UnityEngine;

public class LANROREX_Input : MonoBehaviour {


    /// <summary>
    /// Stays false until Start runs, so any query made earlier takes the mouse path.
    /// </summary>
    public bool bMobile;

	// Use this for initialization
	void Start () {

        bMobile = ( Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer);
	}

    // return the touch index = touchId
    public int GetTouchBegin ( Rect _pixelInset )
    {
        // Only one or two touches are looked at; three or more return -1. With two touches the
        // second is tested first, so if both began inside the rectangle, 1 is returned.
        if ( bMobile )
        {
            if ( Input.touchCount == 1)
            {
                if ( Input.GetTouch(0).phase == TouchPhase.Began)
                    if ( _pixelInset.Contains( Input.GetTouch(0).position))
                        return 0;
            }
            else if ( Input.touchCount == 2)
            {
                if ( Input.GetTouch(1).phase == TouchPhase.Began)
                    if ( _pixelInset.Contains( Input.GetTouch(1).position))
                        return 1;
               
                if ( Input.GetTouch(0).phase == TouchPhase.Began)
                    if ( _pixelInset.Contains( Input.GetTouch(0).position))
                        return 0;

                return -1;
            }
            else // no touch
                return -1;
        }
        else
            if ( Input.GetMouseButtonDown(0) && _pixelInset.Contains ( Input.mousePosition))
                return 0;

        return -1; // not in this area
    }

    /// <summary>
    /// With two touches only the second is checked. Vector2.zero means nothing began, which looks
    /// the same as a real press at the screen origin.
    /// </summary>
    public Vector2 GetTouchBeginPosition ()
    {
        if ( bMobile )
        {
            if ( Input.touchCount == 1)
            {
                if ( Input.GetTouch(0).phase == TouchPhase.Began)
                    return Input.GetTouch(0).position;
            }
            else if ( Input.touchCount == 2)
            {
                if ( Input.GetTouch(1).phase == TouchPhase.Began)
                    return Input.GetTouch(1).position;
            }
            else // no touch
                return Vector2.zero;
        }
        else
            if ( Input.GetMouseButtonDown(0))
                return Input.mousePosition;
  
        return Vector2.zero; // not in this area
    }

    /// <summary>
    /// On mobile this is true only for exactly one touch, so two fingers down return false.
    /// </summary>
    public bool GetTouch ()
    {
        if ( bMobile )
        {
            if ( Input.touchCount == 1)
                return true;
            else
                return false;
        }
        else
            return Input.GetMouseButton(0);
    }

    public int GetTouchNumber ()
    {
        if ( bMobile)
            return Input.touchCount;
        else
            return Input.GetMouseButton(0) == true? 1:0;
    }

    /// <summary>
    /// The index must be below touchCount; index 1 with a single touch returns false. On desktop
    /// the index is ignored.
    /// </summary>
    public bool HitTest ( int _iTouchIndice, Rect _Rect)
    {
        if ( bMobile )
        {
            if ( _iTouchIndice+1 <= Input.touchCount)
            {
                if ( _Rect.Contains ( Input.GetTouch(_iTouchIndice).position))
                    return true;
            }
            return false;   // touch don't exist
        }
        else
            return _Rect.Contains(Input.mousePosition);
    }

    /// <summary>
    /// On mobile, a touch that no longer exists counts as ended. On desktop this is true on every
    /// frame the left button is up.
    /// </summary>
    public bool GetTouchEnded ( int _iTouchIndice)
    {
        if ( bMobile )
        {
            if ( Input.touchCount > _iTouchIndice)
            {
                if ( Input.GetTouch(_iTouchIndice).phase == TouchPhase.Ended)
                    return true;
                else
                    return false;
            }
            return true;
        }
        else
            return !Input.GetMouseButton(0);
    }

    // Update is called once per frame
    void Update () {

        // back button on droid
        // that only work here it's call just one time per frame
        if ( Application.platform == RuntimePlatform.Android)
            if ( Input.GetKey(KeyCode.Escape))
                return;
    }
}
