/*
 * Holds a single public string field on a GameObject.
 */
using UnityEngine;

public class RuntimeDataEntity : MonoBehaviour
{
    public string data;
}
