/*
 * Declares another empty component; attaching it adds no behaviour.
 */
using UnityEngine;

public class T4MPlantObjSC : MonoBehaviour {
}
