using UnityEngine;

/// <summary>
/// The level's control panel, on the "Controllers" object: the on-screen controls (HandDrag and
/// the others under it) send it their input by message.
/// </summary>
public class UIInputController : MonoBehaviour
{
}
