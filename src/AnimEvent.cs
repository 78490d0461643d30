/*
 * Unity component with an empty Start method and an empty End method.
 */
using UnityEngine;

public class AnimEvent : MonoBehaviour
{
	void Start()
	{
	}

	void End()
	{

	}
}
