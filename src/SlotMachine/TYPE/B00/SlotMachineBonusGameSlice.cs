/*
 * Turns a held left mouse button into slicing strokes. Every 0.05 seconds the cursor's world
 * position is recorded and at most five points are kept. Each new point tests lines from every
 * older point to the newest with SpriteSlicer2D, and the stroke is cleared as soon as anything is
 * cut. An optional trail follows the cursor.
 */
using UnityEngine;
using System.Collections.Generic;


namespace SlotMachine.TYPE.B00
{
    public class SlotMachineBonusGameSlice : MonoBehaviour
    {
		protected List<SpriteSlicer2DSliceInfo> slicedSpriteInfo = new List<SpriteSlicer2DSliceInfo>();
		
		protected List<MousePosition> mousePositions = new List<MousePosition>();		
		public struct MousePosition
		{
			public Vector3 worldPosition;
			public float time;
		};
		protected float mouseRecordInterval = 0.05f;
		protected int maxMousePositions = 5;
		public TrailRenderer trailRenderer;	
		public Camera cam;
		public string targetName = string.Empty;
		
		public bool special = false;

		protected float mouseRecordTimer;
		
		void Awake()
		{
		}

        public string TargetName { get { return targetName; } }
		
		protected virtual void Update()
		{
			if ( Input.GetMouseButton( 0 ) )
			{
				//Record mouse inputs:
				bool recordedThisFrame = false;
				// At 60 frames per second the timer runs out about every third frame, so points
				// are 0.05 seconds apart.
				mouseRecordTimer -= Time.deltaTime;
				if( mouseRecordTimer <= 0 )
				{
					Rect bounds = new Rect( 0f, 0f, (float)Screen.width, Screen.height );
					// A cursor outside the screen ends the frame early: no point is recorded and
					// the trail is not moved.
					if( bounds.Contains( Input.mousePosition ) == false )
						return;

					MousePosition newPos = new MousePosition();
					newPos.worldPosition = cam.ScreenToWorldPoint( Input.mousePosition );
					newPos.time = Time.time;
					mousePositions.Add( newPos );			
					mouseRecordTimer = mouseRecordInterval;
					recordedThisFrame = true;
					
					if( mousePositions.Count > maxMousePositions )
					{
						mousePositions.RemoveAt( 0 );
					}
				}
				
				//Check for outdated positions
				if( mousePositions.Count > 0 )
				{
					// Points older than 0.25 seconds (the interval times the count) are dropped,
					// one per frame.
					if( Time.time - mousePositions[0].time > mouseRecordInterval * maxMousePositions )
					{
						mousePositions.RemoveAt( 0 );
					}
				}
				
				//Check for slice if needed:
				if( recordedThisFrame )
				{
					for( int i=0; i<mousePositions.Count-1; i++ )
					{						
						// Slice the sprites:						
						SpriteSlicer2D.SliceAllSprites( mousePositions[i].worldPosition, mousePositions[mousePositions.Count-1].worldPosition, false, ref slicedSpriteInfo, targetName, special );
						
						// If any sprites were target do something:				
						if( slicedSpriteInfo.Count > 0 )
						{
							// Clearing the stroke after a hit stops the same movement from slicing
							// again on later frames.
							mousePositions.Clear();
							break;
						}
					}
				}
				
				if( trailRenderer != null )
				{
					// Update the trail transform
					Vector3 mousePos = cam.ScreenToWorldPoint( Input.mousePosition );
					trailRenderer.transform.position = mousePos;
					// The trail keeps its x and y but is given a local z of 0.
					trailRenderer.transform.localPosition = new Vector3( trailRenderer.transform.localPosition.x, 
					                                                     trailRenderer.transform.localPosition.y, 0 );

				}
			}
			else
			{
				mousePositions.Clear();
			}
			
			// Clear the list so it doesn't get out of hand			
			slicedSpriteInfo.Clear();
		}
	}
}
