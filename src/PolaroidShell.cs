/*
 * Gives the celebrity wall a child transform in which to place its polaroid.
 */
using UnityEngine;

public class PolaroidShell : MonoBehaviour
{
	public Transform positioner;
}
