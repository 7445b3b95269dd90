using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class TestEdit
{
    [Range(0f,1f)]
    public float a;

    [Range(1,10)]
    public int b;

    [Serializable]
    public delegate void EventCallBack(string result);
}

public class Clickable : MonoBehaviour
{
    public delegate void WorkCompletedCallBack(string result);

    public InputEvenListener clickListenerBehaviour;

    private delegate bool InputDelegate();
    private InputDelegate inputDelegate;
    public List<TestEdit> testEdit;
    public WorkCompletedCallBack OnInputEvent;
    private bool disableInput = true;
    public void TestCallBack (string result)
    {
        Debug.Log(result + " received");
    }

    bool IsTouchBegan(int i)
    {
        return Input.touchCount > 0 && Input.GetTouch (i).phase == TouchPhase.Began;
    }

    LayerMask uiLayerMask;

    void Start ()
    {
        // A single-bit mask for the "UI" layer; it is inverted in the raycast below so that layer
        // is ignored.
        uiLayerMask = 1 << LayerMask.NameToLayer ("UI"); //this returns the value 32 which points to the UI layer which i created in the unity editor for performance reasons

        OnInputEvent += TestCallBack; //user += for events
        disableInput = false;

        bool isMobile = SystemInfo.deviceType == DeviceType.Handheld;
        
        if (isMobile)
        {
            // On handheld devices the input check is whether the most recent touch began this
            // frame; any other device uses the left mouse button.
            inputDelegate += () =>
            {
                return IsTouchBegan(Input.touchCount - 1);
            };
        }
        else
        {
            inputDelegate += () =>
            {
                return Input.GetMouseButtonDown(0);
            };
        }
    }

    Vector3 getInputPosition ()
    {
        Vector3 inputPosition;
        bool isTouch = SystemInfo.deviceType == DeviceType.Handheld;
        if (isTouch)
        {
            // This reads the last touch, the same one IsTouchBegan checked.
            inputPosition = Input.GetTouch (Input.touchCount - 1).position;
        }
        else
        {
            inputPosition = Input.mousePosition;
        }

        return inputPosition;
    }

    private bool moving;
    private GameObject go;

    // Update is called once per frame
    void Update ()
    {
        if (disableInput)
        {
            return; //early exit
        }

        if (inputDelegate()) //invoke the delegate to return the end result, this allows Start() to contain the different implementations of InputDelegate()
        {
            Ray ray = Camera.main.ScreenPointToRay(getInputPosition());
            RaycastHit hit = new RaycastHit();

            moving = Physics.Raycast (ray, out hit, Mathf.Infinity, ~uiLayerMask); //inverse of the layer mask to ignore these layer objects when performing ray cast

            if (hit.transform != null)
            {
                go = hit.transform.gameObject;                
                Debug.Log("Touch Detected on : " + go.name);
                // The click counts only when the hit transform is this object's own transform, not
                // just one with the same name.
                bool isSameTransform = hit.transform.GetHashCode() == transform.GetHashCode();
                
                if (hit.transform.name == transform.name && isSameTransform)
                {   
                    // OnInputEvent runs before clickListenerBehaviour, and clickListenerBehaviour
                    // must be assigned or a matching click throws.
                    OnInputEvent(go.name);
                    clickListenerBehaviour.OnClick(); //user defined logic
                }
            }
        }
    }
}
