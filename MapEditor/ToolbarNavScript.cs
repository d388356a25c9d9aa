/*
 * Moves the main camera from three input sources: toolbar buttons, mouse drags and wheel, and one-
 * or two-finger touch. Buttons step the camera one unit, or with left Shift rotate it by one
 * degree, and the center button cycles through the map's camera presets, with index -1 meaning a
 * default pose relative to the map parent. For drags, set_Down snapshots the screen point, camera
 * pose, field of view and ray-hit distance at press time. Mouse rotation, mouse pan and one-finger
 * rotation then rebuild the pose from that snapshot each frame, while two-finger gestures apply
 * per-frame deltas. All input is ignored while a modal dialog is open.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToolbarNavScript : MonoBehaviour
{
    /// <summary>
    /// Default pose expressed in the map parent's local space; CameraSetPreset converts it to world
    /// space.
    /// </summary>
    public static Vector3 CAMERA_DEFAULT_POS = new Vector3(0f, 1f, -10f);
    public static Vector3 CAMERA_DEFAULT_ROT = new Vector3(0f, 0f, 0f);

    // Touch detector
    // Touch variables
    bool mTouchDetected = false;
    bool mMouseButton1down = false;
    bool mMouseButton2down = false;
    /// <summary>
    /// Touch gesture state: 0 is none, 1 is one-finger rotation armed, and 2 is two-finger
    /// pan/zoom/roll armed. A gesture runs only when this equals the current touch count.
    /// </summary>
    int mTouchesDown = 0;

    // Input variables
    int camera_pose_index = -1;

    /// <summary>
    /// The m1 fields hold the snapshot for the right mouse button and the m2 fields for the middle
    /// button, matching the button numbers used in Update.
    /// </summary>
    Vector3 m1Down_ScreenPos = new Vector3(0, 0, 0);
    Vector3 m1Down_CameraPos = new Vector3(0, 0, 0);
    Quaternion m1Down_CameraRot = new Quaternion(0, 0, 0, 0);
    float m1Down_CameraFOV;
    float m1Down_HitRayDistance;

    Vector3 m2Down_ScreenPos = new Vector3(0, 0, 0);
    Vector3 m2Down_CameraPos = new Vector3(0, 0, 0);
    Quaternion m2Down_CameraRot = new Quaternion(0, 0, 0, 0);
    float m2Down_CameraFOV;
    float m2Down_HitRayDistance;

    /// <summary>
    /// Snapshots for the first finger (t0), the second finger (t1) and the midpoint between them
    /// (tc).
    /// </summary>
    Vector3 t0Down_ScreenPos = new Vector3(0, 0, 0);
    Vector3 t0Down_CameraPos = new Vector3(0, 0, 0);
    Quaternion t0Down_CameraRot = new Quaternion(0, 0, 0, 0);
    float t0Down_CameraFOV;
    float t0Down_HitRayDistance;

    Vector3 t1Down_ScreenPos = new Vector3(0, 0, 0);
    Vector3 t1Down_CameraPos = new Vector3(0, 0, 0);
    Quaternion t1Down_CameraRot = new Quaternion(0, 0, 0, 0);
    float t1Down_CameraFOV;
    float t1Down_HitRayDistance;

    Vector3 tcDown_ScreenPos = new Vector3(0, 0, 0);
    Vector3 tcDown_CameraPos = new Vector3(0, 0, 0);
    Quaternion tcDown_CameraRot = new Quaternion(0, 0, 0, 0);
    float tcDown_CameraFOV;
    float tcDown_HitRayDistance;

    /// <summary>
    /// Buttons are looked up by name, and a missing one is simply not wired. The camera starts at
    /// the default pose.
    /// </summary>
    void Start()
    {
        Debug.Log("PanelNavScript.Start");

        GameObject go;
        go = GameObject.Find("Button_Plus");
        if (go != null)
            go.GetComponent<Button>().onClick.AddListener(Button_Plus_OnClick);
        go = GameObject.Find("Button_Minus");
        if (go != null)
            go.GetComponent<Button>().onClick.AddListener(Button_Minus_OnClick);
        go = GameObject.Find("Button_Up");
        if (go != null)
            go.GetComponent<Button>().onClick.AddListener(Button_Up_OnClick);
        go = GameObject.Find("Button_Down");
        if (go != null)
            go.GetComponent<Button>().onClick.AddListener(Button_Down_OnClick);
        go = GameObject.Find("Button_Left");
        if (go != null)
            go.GetComponent<Button>().onClick.AddListener(Button_Left_OnClick);
        go = GameObject.Find("Button_Right");
        if (go != null)
            go.GetComponent<Button>().onClick.AddListener(Button_Right_OnClick);
        go = GameObject.Find("Button_Center");
        if (go != null)
            go.GetComponent<Button>().onClick.AddListener(Button_Center_OnClick);

        LoadViewData();

        CameraSetPreset(-1);
    }

    private void LoadViewData()
    {
        Debug.Log("PanelNavScript.LoadViewData");

    }

    /// <summary>
    /// Out-of-range indexes fall back to the default pose. For example, with 3 presets,
    /// Button_Center steps -1, 0, 1, 2, and then index 3 wraps back to -1.
    /// </summary>
    void CameraSetPreset(int aPosIndex)
    {
        Debug.Log("PanelNavScript.CameraArrange " + aPosIndex);
        camera_pose_index = aPosIndex;

        if (camera_pose_index < -1)
        {
            camera_pose_index = -1;
            Debug.Log("PanelNavScript.CameraArrange ERROR: pose index set to " + camera_pose_index);
        }
        if (camera_pose_index >= Data.mApp.mMap.mPresets.Count)
        {
            camera_pose_index = -1;
            Debug.Log("PanelNavScript.CameraArrange pose index set to " + camera_pose_index);
        }

        if (camera_pose_index == -1)
        {
            // TransformPoint makes the default pose follow the map parent. For example, a parent
            // at (5,0,0) with no rotation and unit scale puts the camera at (5,1,-10).
            Camera.main.transform.position = Data.mApp.mMap.mGOParent.transform.TransformPoint(CAMERA_DEFAULT_POS);
            Camera.main.transform.rotation = Data.mApp.mMap.mGOParent.transform.rotation * Quaternion.Euler(CAMERA_DEFAULT_ROT);

            MyToast.Show(Data.mApp, "Default Camera");
            return;
        }

        MapPresetScript mps = Data.mApp.mMap.mPresets[camera_pose_index];

        // After copying the preset's pose, the -90° pitch about local X points the camera along
        // the preset's local up axis. The 180° roll about the new forward axis then leaves the
        // camera's top pointing along the preset's forward axis.
        Camera.main.transform.position = mps.transform.position;
        Camera.main.transform.eulerAngles = mps.transform.eulerAngles;
        Camera.main.transform.Rotate(-90f, 0f, 0f, Space.Self);
        Camera.main.transform.Rotate(0f, 0f, 180f, Space.Self);

        MyToast.Show(Data.mApp, "Camera set to: " + Data.mApp.mMap.mPresets[camera_pose_index].mName);
    }

    /// <summary>
    /// Like the other arrow buttons, it works in the camera's local space. Left Shift turns a
    /// one-unit move into a one-degree rotation; here that is a roll about the view axis instead of
    /// a move forward.
    /// </summary>
    private void Button_Plus_OnClick()
    {
        Debug.Log("PanelNavScript.Button_Plus_OnClick");

        // Check mCurrentModalDialog
        if (Data.mApp.mCurrentModalDialog != null)
            return;

        // Check shift pressed
        if (Input.GetKey(KeyCode.LeftShift)) // left shift key code
        {
            Camera.main.transform.Rotate(0, 0, +1);
            return;
        }

        // Move forward
        Camera.main.transform.Translate(0, 0, +1);
    }

    private void Button_Minus_OnClick()
    {
        Debug.Log("PanelNavScript.Button_Minus_OnClick");

        // Check mCurrentModalDialog
        if (Data.mApp.mCurrentModalDialog != null)
            return;

        // Check shift pressed
        if (Input.GetKey(KeyCode.LeftShift)) // left shift key code
        {
            Camera.main.transform.Rotate(0, 0, -1);
            return;
        }

        // Move backwards
        Camera.main.transform.Translate(0, 0, -1);
    }

    /// <summary>
    /// With Shift, Up and Down yaw about the camera's local Y axis instead of moving vertically.
    /// </summary>
    private void Button_Up_OnClick()
    {
        Debug.Log("PanelNavScript.Button_Up_OnClick");

        // Check mCurrentModalDialog
        if (Data.mApp.mCurrentModalDialog != null)
            return;

        // Check shift pressed
        if (Input.GetKey(KeyCode.LeftShift)) // left shift key code
        {
            Camera.main.transform.Rotate(0, +1, 0);
            return;
        }

        // Move up
        Camera.main.transform.Translate(0, +1, 0);
    }

    private void Button_Down_OnClick()
    {
        Debug.Log("PanelNavScript.Button_Down_OnClick");

        // Check mCurrentModalDialog
        if (Data.mApp.mCurrentModalDialog != null)
            return;

        // Check shift pressed
        if (Input.GetKey(KeyCode.LeftShift)) // left shift key code
        {
            Camera.main.transform.Rotate(0, -1, 0);
            return;
        }

        // Move down
        Camera.main.transform.Translate(0, -1, 0);
    }

    /// <summary>
    /// With Shift, Left and Right pitch about the camera's local X axis instead of moving sideways.
    /// </summary>
    private void Button_Left_OnClick()
    {
        Debug.Log("PanelNavScript.Button_Left_OnClick");

        // Check mCurrentModalDialog
        if (Data.mApp.mCurrentModalDialog != null)
            return;

        // Check shift pressed
        if (Input.GetKey(KeyCode.LeftShift)) // left shift key code
        {
            Camera.main.transform.Rotate(-1, 0, 0);
            return;
        }

        // Move left
        Camera.main.transform.Translate(-1, 0, 0);
    }

    private void Button_Right_OnClick()
    {
        Debug.Log("PanelNavScript.Button_Right_OnClick");

        // Check mCurrentModalDialog
        if (Data.mApp.mCurrentModalDialog != null)
            return;

        // Check shift pressed
        if (Input.GetKey(KeyCode.LeftShift)) // left shift key code
        {
            Camera.main.transform.Rotate(+1, 0, 0);
            return;
        }

        // Move right
        Camera.main.transform.Translate(+1, 0, 0);
    }

    private void Button_Center_OnClick()
    {
        Debug.Log("PanelNavScript.Button_Center_OnClick");

        // Check mCurrentModalDialog
        if (Data.mApp.mCurrentModalDialog != null)
            return;

        // Change camera preset
        CameraSetPreset(camera_pose_index + 1);
    }

    /// <summary>
    /// Unity calls this only when the mouse is pressed over a collider on this object; it only
    /// logs.
    /// </summary>
    private void OnMouseDown()
    {
        Debug.Log("PanelNavScript.OnMouseDown ");
    }

    /// <summary>
    /// Captures everything a drag needs at press time. The hit distance is the range to the first
    /// collider along the ray through the screen point, or 10 when the ray hits nothing, and mouse
    /// panning uses it as the depth that should track the cursor.
    /// </summary>
    private void set_Down(Vector3 aScreenPos, out Vector3 aDownScreenPos, out Vector3 aDownCameraPos, out Quaternion aDownCameraRot, out float aDownCameraFoV, out float aDownCameraDistance)
    {
        aDownScreenPos = aScreenPos;
        aDownCameraPos = Camera.main.transform.position;
        aDownCameraRot = Camera.main.transform.rotation;
        aDownCameraFoV = Camera.main.fieldOfView;
        RaycastHit hit;
        Ray ray;

        ray = Camera.main.ScreenPointToRay(aScreenPos);
        if (Physics.Raycast(ray, out hit))
        {
            aDownCameraDistance = hit.distance;
            return;
        }

        aDownCameraDistance = 10;
    }

    void Update()
    {
        // Check mCurrentModalDialog
        if (Data.mApp.mCurrentModalDialog != null)
            return;

        // Any touch cancels mouse drags, so the mouse and touch never steer the camera in the same
        // frame.
        if (Input.touchCount > 0)
        {
            // Touch detected
            mTouchDetected = true;
            mMouseButton1down = false;
            mMouseButton2down = false;
        }
        else
        {
            // No touch
            mTouchDetected = false;
            mTouchesDown = 0;
        }

        if (mTouchDetected)
        {
            if (Input.touchCount == 1)
            {
                mTouchDetected = true;
                // A new single touch arms rotation and snapshots its start; lifting it disarms.
                if (Input.touches[0].phase == TouchPhase.Began)
                {
                    Debug.Log("PanelNavScript.Update t0 down");
                    mTouchesDown = 1;
                    set_Down(Input.touches[0].position, out t0Down_ScreenPos, out t0Down_CameraPos, out t0Down_CameraRot, out t0Down_CameraFOV, out t0Down_HitRayDistance);
                }
                if (Input.touches[0].phase == TouchPhase.Ended)
                {
                    Debug.Log("PanelNavScript.Update t0 up");
                    mTouchesDown = 0;
                }
            }
            if (Input.touchCount == 2)
            {
                mTouchDetected = true;
                // When a second finger lands, both fingers and their midpoint are re-snapshotted
                // and the mode switches to 2. After a two-finger gesture, mTouchesDown ends as 0
                // or 2, so a remaining single finger does nothing until all fingers lift and a new
                // touch begins.
                if (Input.touches[1].phase == TouchPhase.Began)
                {
                    Debug.Log("PanelNavScript.Update t1 down");
                    mTouchesDown = 2;
                    set_Down(Input.touches[0].position, out t0Down_ScreenPos, out t0Down_CameraPos, out t0Down_CameraRot, out t0Down_CameraFOV, out t0Down_HitRayDistance);
                    set_Down(Input.touches[1].position, out t1Down_ScreenPos, out t1Down_CameraPos, out t1Down_CameraRot, out t1Down_CameraFOV, out t1Down_HitRayDistance);
                    set_Down((Input.touches[0].position + Input.touches[1].position) * 0.5f, out tcDown_ScreenPos, out tcDown_CameraPos, out tcDown_CameraRot, out tcDown_CameraFOV, out tcDown_HitRayDistance);
                }
                if (Input.touches[1].phase == TouchPhase.Ended)
                {
                    Debug.Log("PanelNavScript.Update t1 up");
                    mTouchesDown = 0;
                }
            }

            // 1 Touch - Camera Rotation
            if (Input.touchCount == 1 && mTouchesDown == 1)
            {
                // Pixels become degrees by taking the fraction of screen height and scaling it by
                // the vertical field of view. For example, with FOV 60 and 1000 px height, a 500
                // px drag to the right gives x = 30, and the camera yaws 30° left of its rotation
                // at touch-down.
                Vector3 pos = (Vector3)Input.GetTouch(0).position - t0Down_ScreenPos;

                float x = pos[0] / Camera.main.pixelHeight * Camera.main.fieldOfView;
                float y = pos[1] / Camera.main.pixelHeight * Camera.main.fieldOfView;
                // Restoring the snapshot rotation before rotating makes the result depend only on
                // the total drag, not on the frame rate.
                Camera.main.transform.rotation = t0Down_CameraRot;
                Camera.main.transform.Rotate(y, -x, 0);
                return;
            }

            // 2 Touches - Camera Perspective and zoom
            if (Input.touchCount == 2 && mTouchesDown == 2)
            {
                // Store both touches.
                Touch touchZero = Input.GetTouch(0);
                Touch touchOne = Input.GetTouch(1);

                // Find the position in the previous frame of each touch.
                Vector2 touchZeroPrevPos = touchZero.position - touchZero.deltaPosition;
                Vector2 touchOnePrevPos = touchOne.position - touchOne.deltaPosition;

                // Rotate and pan
                // Find the line between the touches in each frame.
                Vector3 line_n1 = touchOnePrevPos - touchZeroPrevPos;
                Vector3 line_n = touchOne.position - touchZero.position;

                // Dis delta
                float magnitudePrev = Vector2.Distance(touchZeroPrevPos, touchOnePrevPos);
                float magnitude = Vector2.Distance(touchZero.position, touchOne.position);

                // Pan movement from t0
                float x = (touchZero.deltaPosition[0]) / Camera.main.pixelHeight * Camera.main.fieldOfView;
                float y = (touchZero.deltaPosition[1]) / Camera.main.pixelHeight * Camera.main.fieldOfView;

                // Rotation angle of line
                float angle_n1 = (180 / Mathf.PI) * Mathf.Atan2(line_n1.y, line_n1.x);
                float angle_n = (180 / Mathf.PI) * Mathf.Atan2(line_n.y, line_n.x);

                // Do rotation and zoom
                Camera.main.transform.Translate(
                    -Mathf.Tan(x * Mathf.PI / 180.0f) * 10.0f,
                    -Mathf.Tan(y * Mathf.PI / 180.0f) * 10.0f,
                    (magnitude - magnitudePrev) / 50);
                // If the finger line turns from 0° to 10°, the camera rolls by -10° about its view
                // axis.
                Camera.main.transform.Rotate(0, 0, (angle_n1 - angle_n));

                return;
            }
        }
        else
        {
            // Mouse

            // Click right
            if (Input.GetMouseButtonDown(1))
            {
                Debug.Log("PanelNavScript.Update m1 down");
                mMouseButton1down = true;
                set_Down(Input.mousePosition, out m1Down_ScreenPos, out m1Down_CameraPos, out m1Down_CameraRot, out m1Down_CameraFOV, out m1Down_HitRayDistance);
            }
            if (Input.GetMouseButtonUp(1))
            {
                Debug.Log("PanelNavScript.Update m1 up");
                mMouseButton1down = false;
            }

            // Click middle (scroll wheel)
            if (Input.GetMouseButtonDown(2))
            {
                Debug.Log("PanelNavScript.Update m2 down");
                mMouseButton2down = true;
                set_Down(Input.mousePosition, out m2Down_ScreenPos, out m2Down_CameraPos, out m2Down_CameraRot, out m2Down_CameraFOV, out m2Down_HitRayDistance);
            }
            if (Input.GetMouseButtonUp(2))
            {
                Debug.Log("PanelNavScript.Update m2 up");
                mMouseButton2down = false;
            }

            // 1 Mouse button - Camera Rotation
            if (mMouseButton1down)
            {
                Vector3 pos = Input.mousePosition - m1Down_ScreenPos;

                float x = pos[0] / Camera.main.pixelHeight * Camera.main.fieldOfView;
                float y = pos[1] / Camera.main.pixelHeight * Camera.main.fieldOfView;
                Camera.main.transform.rotation = m1Down_CameraRot;
                Camera.main.transform.Rotate(y, -x, 0);
            }

            // 2 Mouse buttons - Camera Pan
            if (mMouseButton2down)
            {
                Vector3 pos = Input.mousePosition - m2Down_ScreenPos;

                float x = pos[0] / Camera.main.pixelHeight * Camera.main.fieldOfView;
                float y = pos[1] / Camera.main.pixelHeight * Camera.main.fieldOfView;
                Camera.main.transform.position = m2Down_CameraPos;
                // The tangent of the drag angle times the hit distance moves the camera so the
                // point under the cursor roughly follows it. For example, with FOV 60 and 1000 px
                // height, a 100 px drag gives 6°, and tan 6° ≈ 0.105 times a distance of 20 moves
                // 2.1 units along local -X.
                Camera.main.transform.Translate(-Mathf.Tan(x * Mathf.PI / 180.0f) * m2Down_HitRayDistance, -Mathf.Tan(y * Mathf.PI / 180.0f) * m2Down_HitRayDistance, 0);
            }

            // Mouse wheel - zoom
            var touchProportion = 0.1f * Input.mouseScrollDelta.y;
            Camera.main.transform.Translate(0, 0, touchProportion);
        }


    }
}
