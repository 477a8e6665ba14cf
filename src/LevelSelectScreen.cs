/*
 * Builds the mission selection map and scrolls the camera. Start sorts the missions and places a
 * selector for each one, alternating between left and right slots 8 units apart along z, with
 * bridges drawn up to the player's progress. Each frame, DragHandler turns touch or mouse drags
 * into z movement of the CameraPulse root, clamped between cameraMin and cameraMax. New touches
 * are raycast, and Click is called on any IClickable they hit.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LevelSelectScreen : MonoBehaviour {

	public MissionsHandler missionsHandler;
	public GameObject missionObj;
	public GlobalsScripts globals;
	public GameObject missionBridgeEffect;
	public Camera levelCamera;
	public CameraPulse cameraMover;
	public float cameraMin;
	float cameraMax;
	public Vector2 lastPosition;

	// Use this for initialization
	void Start () 
	{
		
		
		List<Mission> missions = missionsHandler.missions.missionsList;
		// Sort orders the list by Number through Mission.CompareTo, so the slots follow mission
		// order.
		missions.Sort();
		int progress = globals.playerData.Progress;
		bool leftHand = true;
		int zPos = 1;
		foreach(Mission  m in missions)
		{
			Vector3 pos = new Vector3(leftHand ? -7.0f : 7.0f,0,8 * zPos);
			GameObject obj = Instantiate(missionObj,pos,new Quaternion()) as GameObject;
			MissionSelector selector = obj.GetComponent( typeof(MissionSelector) ) as MissionSelector;
			selector.mission = m;
			selector.globals = globals;
			// Each bridge links slot zPos to the next slot; progress 3 gives bridges at z 12 and
			// 20.
			if(zPos < progress)
			{
				Vector3 bridgePos = new Vector3(0,0,4 + 8 * zPos);
				Instantiate(missionBridgeEffect,bridgePos,Quaternion.Euler(90,leftHand ? 60 : -60,0));
			}
			
			leftHand = !leftHand;
			zPos ++;
		}
		
		// zPos ends at the mission count plus one, so five missions give a cameraMax of 32, the z
		// of the fourth slot.
		cameraMax = 8 * zPos - 16;
	
	}
	
	public void DragHandler()
	{
		float yVal;
		if(Input.touchCount>0 || Input.GetMouseButton(0))
		{
			// An x of -1 marks that no drag was under way last frame; the first frame of a drag
			// only records its start point.
			if(lastPosition.x > -1)
			{
				if(Input.touchCount > 0)
				{
					yVal = Input.touches[0].deltaPosition.y;
				}
				else
				{
					// For the mouse, the change is measured against the position stored last
					// frame, in the same sense as the touch's deltaPosition.
					yVal = Input.mousePosition.y - lastPosition.y;
					lastPosition = Input.mousePosition;
				}
				
			}
			else
			{
				yVal = 0.0f;
				if(Input.touchCount > 0)
				{
					lastPosition = Input.touches[0].position;
				}
				else
				{
					lastPosition = Input.mousePosition;
				}
				
			}
		}
		else
		{
			yVal = 0.0f;
			lastPosition = new Vector2(-1,0);
		}
		
		Vector3 cameraPos = cameraMover.root;
		// A 10-pixel drag on a 0.02 s frame moves the camera 4 units.
		cameraPos.z += (yVal * 20 * Time.deltaTime);
		
		if(cameraPos.z < cameraMin)
		{
			cameraPos.z = cameraMin;
		}
		
		if(cameraPos.z > cameraMax)
		{
			cameraPos.z = cameraMax;
		}
		// Writing root rather than the transform lets the pulse keep running around the new point.
		cameraMover.root = cameraPos;
	}
	
	// Update is called once per frame
	void Update () 
	{
		DragHandler();
		
		RaycastHit hit;
		hit = new RaycastHit();
		
		for(int i = 0; i < Input.touchCount; i++)
		{
			
			Touch touch = Input.GetTouch(i);
			// Only touches that begin this frame select anything; mouse clicks are not raycast
			// here.
			if(touch.phase.Equals(TouchPhase.Began))
			{
				Ray ray = Camera.main.ScreenPointToRay(Input.GetTouch(i).position);
				if (Physics.Raycast(ray, out hit))
				{
					GameObject hitObject = hit.collider.gameObject;
					IClickable clickable = hitObject.GetComponent(typeof(IClickable)) as IClickable;
					if(clickable != null)
					{
						clickable.Click();
					}
					
				}
			}
		}
	}
}
