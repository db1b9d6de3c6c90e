/*
 * Adds nothing to OTCameraBase; gives the GUI camera its own type.
 */
using UnityEngine;

public class OTGUICamera : OTCameraBase
{
}
