/*
 * Plain data for one touch gesture: finger, positions and deltas, timing, swipe, pinch, twist and
 * two-finger values, and the picked object and camera.
 */
using UnityEngine;


public class Gesture
{
	public int fingerIndex;
	public int touchCount;
	
	public Vector2 startPosition;
	public Vector2 position;
	public Vector2 deltaPosition;
	
	public float actionTime;
	public float deltaTime;
	
	public float swipeLength;
	public Vector2 swipeVector;
	
	public float deltaPinch;
	public float twistAngle;
	
	public float twoFingerDistance;
	
	public GameObject pickObject;
	public Camera pickCamera;
}
