/*
 * Carries a single integer index on a game object.
 */
using UnityEngine;

public class HelixItem : MonoBehaviour
{
    public int index;
}
