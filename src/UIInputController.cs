using UnityEngine;

/// <summary>
/// The level's control panel, on the "Controllers" object: the on-screen controls under it send it
/// their input by message (the names their callMethods and messageString hold), and it drives the
/// player's ExcavatorController. The track levers set the tracks (LeftTrack, RightTrack); the boom,
/// stick and bucket levers (Arms1, Arms2, Arms3) turn their joint at armsRotateSpeed degrees a
/// second times the lever's value, within the controller's limits; the swing buttons turn the cab
/// while held (RotateLeft, RotateRight, then NoRotate). The screens hide and show the controls
/// (HideControls, ShowControls), and the mode button picks which show (SetControlState): the arm
/// levers and swing buttons to dig, the track levers to move.
/// </summary>
public class UIInputController : MonoBehaviour
{
    public float armsRotateSpeed = 30f;
    public ControlState controlState = ControlState.MOVE;

    private ExcavatorController excavatorController;
    private float arms1Input;
    private float arms2Input;
    private float arms3Input;
    private float rotateInput;

    // In Awake: the screens hide the controls from their Start, and a hidden lever lets go.
    void Awake()
    {
        excavatorController = FindObjectOfType<ExcavatorController>();
    }

    void Update()
    {
        float step = armsRotateSpeed * Time.deltaTime;
        if (arms1Input != 0)
        {
            excavatorController.SetArms1(Turn(excavatorController.Axis1, arms1Input * step, excavatorController.MinAxis1Angle, excavatorController.MaxAxis1Angle));
        }
        if (arms2Input != 0)
        {
            excavatorController.SetArms2(Turn(excavatorController.Axis2, arms2Input * step, excavatorController.MinAxis2Angle, excavatorController.MaxAxis2Angle));
        }
        if (arms3Input != 0)
        {
            excavatorController.SetArms3(Turn(excavatorController.Axis3, arms3Input * step, excavatorController.MinAxis3Angle, excavatorController.MaxAxis3Angle));
        }
        if (rotateInput != 0)
        {
            excavatorController.BodyRotate(rotateInput);
        }
    }

    /// <summary>
    /// The joint's angle turned by the step and kept in [min, max]; a minimum that the controller
    /// wrapped past the maximum (-35 kept as 325) counts from below zero again.
    /// </summary>
    static float Turn(Transform axis, float step, float min, float max)
    {
        if (min > max)
        {
            min -= 360f;
        }
        return MathTools.ClampAngle(axis.localEulerAngles.z + step, min, max);
    }

    void LeftTrack(float value)
    {
        excavatorController.SetLeftTrack(value);
    }

    void RightTrack(float value)
    {
        excavatorController.SetRightTrack(value);
    }

    void Arms1(float value)
    {
        arms1Input = value;
        HandSound(value);
    }

    void Arms2(float value)
    {
        arms2Input = value;
        HandSound(value);
    }

    void Arms3(float value)
    {
        arms3Input = value;
        HandSound(value);
    }

    // The arm's hydraulics sound with the lever; the lever silences them back at its centre.
    void HandSound(float value)
    {
        if (value != 0)
        {
            SoundController.Instance.HandUpDownVolume = Mathf.Abs(value);
        }
    }

    void RotateLeft()
    {
        rotateInput = -1;
    }

    void RotateRight()
    {
        rotateInput = 1;
    }

    void NoRotate()
    {
        rotateInput = 0;
    }

    /// <summary>
    /// A hidden control lets go (its OnDisable sends 0 or NoRotate) and takes no touches.
    /// </summary>
    void HideControls()
    {
        foreach (Transform control in transform)
        {
            control.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// A lever shows at rest, as it starts, not springing back from where a finger held it when hidden.
    /// </summary>
    void ShowControls()
    {
        foreach (Transform control in transform)
        {
            control.gameObject.SetActive((control.name == "MoveController_Double") == (controlState == ControlState.MOVE));
            foreach (HandDrag lever in control.GetComponents<HandDrag>())
            {
                lever.SetRect(lever.pointx, lever.pointy, lever.width);
            }
        }
    }

    void SetControlState(ControlState state)
    {
        controlState = state;
        ShowControls();
    }
}
