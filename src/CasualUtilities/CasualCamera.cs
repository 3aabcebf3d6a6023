/*
 * Drives an orthographic camera in Unity with timed shake, zoom and move effects, a single pass
 * through cutscene key points, and events that other components subscribe to. Each frame, Update
 * first reports the previous frame's movement and any return to the starting zoom. It then applies
 * shake, zoom and move in that order, so a running move cancels the shake before the position is
 * interpolated. Zoom and move follow the same pattern. A start call records the from value, the to
 * value and the start time, and the matching update samples an AnimationCurve by elapsed seconds
 * until the curve's last key time.
 */
namespace CasualUtilities
{
	using System.Collections.Generic;
	using UnityEngine;

	[ExecuteInEditMode]
	public class CasualCamera : MonoBehaviour
	{
		public delegate void CameraMovedHandler(float p_xDelta, float p_yDelta);
		public delegate void CameraReturnedToInitialZoomHandler();
		public delegate void CameraChangedInitialPositionHandler(Vector3 p_newPosition);

		public event CameraMovedHandler CameraMoved;
		public event CameraReturnedToInitialZoomHandler OnInitialZoomRestored;
		public event CameraChangedInitialPositionHandler CameraChangedInitialPosition;

		#region Singleton
		/// <summary>
		/// Cached instance. Unity's null check also treats a destroyed component as null, so main
		/// looks it up again after that.
		/// </summary>
		private  static CasualCamera m_mainCameraScript;

		public static CasualCamera main
		{
			get
			{
				// Looks up the component on Camera.main and adds one if it is missing, so main
				// returns a component whenever a main camera exists.
				if(m_mainCameraScript == null)
				{
					m_mainCameraScript = Camera.main.GetComponent<CasualCamera>();

					if(m_mainCameraScript == null)
					{
						m_mainCameraScript = Camera.main.gameObject.AddComponent<CasualCamera>();
					}
				}

				return m_mainCameraScript;
			}
		}
		#endregion Singleton

		#region ShakeProperties
		private Vector3 m_v3InitialPosition;

		public Vector3 m_v3BeforeShakePosition;

		/// <summary>
		/// Seconds of shake left. Zero means no shake is running, and Shake only starts a new one
		/// while it is zero.
		/// </summary>
		private float m_fShakeTimer;

		public float m_fShakeLimit = 0.2f;
		public float m_fShakeAmplitude = 15.0f;
		public float m_fShakePerSeconds = 10.0f;
		#endregion ShakeProperties

		#region ZoomProperties
		private float m_fInitialZoom;

		private float m_fZoomFrom;
		private float m_fZoomTo;
		private float m_fZoomingStartTime;

		private bool m_bIsZooming;
		/// <summary>
		/// Sampled by elapsed seconds, so the default curve finishes a zoom in one second. Moving
		/// its last key lengthens the zoom.
		/// </summary>
		public AnimationCurve m_zoomCurve = AnimationCurve.EaseInOut(0.0f, 0.0f, 1.0f, 1.0f);
		#endregion ZoomProperties

		#region MovingProperties
		private bool m_bIsMoving;

		private Vector3 m_v3MovingFrom;
		private Vector3 m_v3MovingTo;
		private float m_fMovingStartTime;

		public AnimationCurve m_moveCurve = AnimationCurve.Linear(0.0f, 0.0f, 1.0f, 1.0f);

		public Vector3 InitialPosition
		{
			get
			{
				return m_v3InitialPosition;
			}
			set
			{
				m_v3InitialPosition = value;
				// Raised on every assignment, even when the value does not change.
				if(CameraChangedInitialPosition!=null)
				{
					CameraChangedInitialPosition(value);
				}
			}
		}
		#endregion MovingProperties

		#region Cutscene support
		public bool m_isCutsceneCamera = false;
		[HideInInspector]
		public Transform m_keypointsParent;
		[HideInInspector]
		public List<CutsceneKeyPoint> m_cutsceneKeyPoints;
		/// <summary>
		/// Index of the next key point to move to. It is never reset, so a cutscene plays once.
		/// </summary>
		private int m_nCutscenePtr;
		#endregion

		#region Layer Support
		/// <summary>
		/// ParallaxSystem offsets layers by the camera's distance from this point. Start sets it to
		/// the starting position.
		/// </summary>
		public Vector3 ParallaxAnchor { get; set;}
		#endregion Layer Support

		#region Camera Events
		private Vector3 m_v3LastUpdatePosition;
		private Vector3 m_v3LastInitialPosition;
		/// <summary>
		/// Lets UpdateCameraEvents raise OnInitialZoomRestored only on the frame the zoom comes
		/// back, not on every frame it stays there.
		/// </summary>
		private bool m_wasAtInitialZoom = true;
		#endregion Camera Events

		public bool IsShaking { get; private set; }

		private void UpdateCameraEvents()
		{
			if(!IsAtInitialZoom()) {
				m_wasAtInitialZoom = false;
			} else {
				//if reset to initial zoom
				if(m_wasAtInitialZoom == false) {
					m_wasAtInitialZoom = true;
					if(OnInitialZoomRestored != null) {
						OnInitialZoomRestored();
					}
				}
			}

			// Computed as old minus new, so moving from x 0 to x 2 gives dx -2. The stored
			// position only advances when something changed, and shake offsets count as movement.
			float dx = m_v3LastUpdatePosition.x - transform.position.x;
			float dy = m_v3LastUpdatePosition.y - transform.position.y;

			if(dx != 0 || dy != 0) {
				if(CameraMoved != null) {
					CameraMoved(dx, dy);
				}
				m_v3LastUpdatePosition = transform.position;
			}
		}

		#region Cutscene Methods
		public void CreateAndAttachCutsceneKeyPoint(Vector3 p_postion)
		{
			GameObject go = new GameObject();
			go.transform.position = p_postion;

			CutsceneKeyPoint p = go.AddComponent<CutsceneKeyPoint>();
			p.Camera = this;
			// The new point's index equals the list count before it is added, which is its slot in
			// the list.
			p.IndexInKeypointsList = m_cutsceneKeyPoints.Count;

			m_cutsceneKeyPoints.Add(p);
		}

		public void RemoveCutsceneKeyPoint(int p_index)
		{
			CutsceneKeyPoint k = m_cutsceneKeyPoints[p_index];

			m_cutsceneKeyPoints.RemoveAt(p_index);
			DestroyImmediate(k.gameObject);
		}

		private void UpdateCutscene()
		{
			// Starts the next leg only after the previous move has finished, so key points are
			// visited in list order.
			if(!m_bIsMoving && m_nCutscenePtr < m_cutsceneKeyPoints.Count)
			{
				MoveTo(m_cutsceneKeyPoints[m_nCutscenePtr].transform.position);
				++m_nCutscenePtr;
			}
		}
		#endregion

		#region MonoBehaviours

		private void Awake()
		{
			// Creates a list only when none was serialized. CreateAndAttachCutsceneKeyPoint needs
			// it to be non-null.
			if(m_cutsceneKeyPoints == null)
			{
				m_cutsceneKeyPoints = new List<CutsceneKeyPoint>();
			}
		}

		private void Start()
		{
			InitialPosition = transform.position;
			ParallaxAnchor = InitialPosition;
			// This starting size is the target of RestoreZoom and the reference for
			// IsAtInitialZoom.
			m_fInitialZoom = camera.orthographicSize;
			m_v3LastUpdatePosition = transform.position;
			m_v3BeforeShakePosition = transform.position;
		}

		private void Update()
		{
			// Events run before the effects, so they report what the previous frame's shake, zoom
			// and move did.
			UpdateCameraEvents();
			UpdateShake();
			UpdateZoom();
			UpdatePosition();

			if(m_isCutsceneCamera)
			{
				UpdateCutscene();
			}
		}
		#endregion MonoBehaviours

		/// <summary>
		/// Uses exact float comparison. RestoreZoom ends on exactly this value so that the check
		/// can pass.
		/// </summary>
		public bool IsAtInitialZoom() { return camera.orthographicSize == m_fInitialZoom; }
		public bool IsAtInitialPosition() { return transform.position == InitialPosition; }

		#region Shake effect methods
		public void Shake(float p_fShakeLimit)
		{
			// Ignored while moving or while a shake is already running.
			if (!m_bIsMoving && m_fShakeTimer == 0.0f)
			{
				m_fShakeTimer = p_fShakeLimit;
				m_v3BeforeShakePosition = transform.position;
				IsShaking = true;
			}
		}

		public void Shake()
		{
			Shake(m_fShakeLimit);
		}

		public void StopShake()
		{
			m_fShakeTimer = 0.0f;
			transform.position = m_v3BeforeShakePosition;
			IsShaking = false;
		}

		public void UpdateShake()
		{
			if (m_bIsMoving)
			{
				// A running move cancels the shake. The IsShaking branch below then restores the
				// pre-shake position before UpdatePosition moves the camera.
				m_fShakeTimer = 0.0f;
			}

			if (m_fShakeTimer > 0.0f)
			{
				// Each frame offsets from the stored anchor rather than from the last shaken
				// position, so offsets do not add up.
				transform.position = m_v3BeforeShakePosition;
				m_fShakeTimer = Mathf.Max(m_fShakeTimer - Time.deltaTime, 0.0f);
				// As the timer falls, the angle grows by m_fShakePerSeconds full turns per second.
				// With the defaults, the camera circles its anchor 10 times a second at radius 15.
				float angle = Mathf.Deg2Rad * (m_fShakeLimit - m_fShakeTimer * m_fShakePerSeconds * 360.0f);
				float x = Mathf.Sin(angle) * m_fShakeAmplitude, y = Mathf.Cos(angle) * m_fShakeAmplitude;
				// Assumes Z is already set, dont wanna spend too much time adding shake along Z axis
				transform.position = new Vector3(transform.position.x + x, transform.position.y + y, transform.position.z);
			}
			else if(IsShaking)
			{
				// Runs on the frame after the timer reaches zero and removes the last offset.
				StopShake();
			}
		}
		#endregion

		#region Zoom effect methods
		public void ZoomIn(float p_fValue)
		{
			// A positive p_fValue shrinks the orthographic size. The zoom starts from the current
			// size, even in the middle of another zoom.
			m_fZoomTo = camera.orthographicSize - p_fValue;
			m_fZoomFrom = camera.orthographicSize;
			m_fZoomingStartTime = Time.time;
			m_bIsZooming = true;
		}

		public void ZoomOut(float p_fValue)
		{
			m_fZoomTo = camera.orthographicSize + p_fValue;
			m_fZoomFrom = camera.orthographicSize;
			m_fZoomingStartTime = Time.time;
			m_bIsZooming = true;
		}

		public void RestoreZoom()
		{
			if (camera.orthographicSize > m_fInitialZoom)
			{
				ZoomIn(camera.orthographicSize - m_fInitialZoom);
			}
			else
			{
				ZoomOut(m_fInitialZoom - camera.orthographicSize);
			}
			// Overwrites the target with the exact initial size, because subtracting the
			// difference can be off by rounding and IsAtInitialZoom compares exactly.
			m_fZoomTo = m_fInitialZoom;
		}

		public void UpdateZoom()
		{
			if (m_bIsZooming)
			{
				// Mathf.Lerp clamps t to the range 0 to 1. Example: zooming from 5 to 3 with the
				// default ease curve, half a second in the curve gives 0.5, so the size is 4.
				camera.orthographicSize = Mathf.Lerp(m_fZoomFrom, m_fZoomTo, m_zoomCurve.Evaluate(Time.time - m_fZoomingStartTime));
				// Finishes once elapsed time reaches the last key's time and snaps to the exact
				// target. The curve must have at least one key.
				if (Time.time - m_fZoomingStartTime >= m_zoomCurve.keys[m_zoomCurve.keys.Length-1].time)
				{
					camera.orthographicSize = m_fZoomTo;
					m_bIsZooming = false;
				}
			}
		}
		#endregion

		#region Moving methods
		public void MoveTo(Vector3 p_position)
		{
			m_v3MovingTo = p_position;
			// Keeps the camera's current depth, so only x and y are animated.
			m_v3MovingTo.z = transform.position.z;
			m_v3MovingFrom = transform.position;
			m_fMovingStartTime = Time.time;
			m_bIsMoving = true;
		}

		public void RestorePosition()
		{
			MoveTo(InitialPosition);
		}

		public void UpdatePosition()
		{
			if (m_bIsMoving)
			{
				// Uses the same timing as zoom. The default linear curve moves at constant speed
				// for one second.
				transform.position = Vector3.Lerp(m_v3MovingFrom, m_v3MovingTo, m_moveCurve.Evaluate(Time.time - m_fMovingStartTime));
				if (Time.time - m_fMovingStartTime >= m_moveCurve.keys[m_moveCurve.keys.Length-1].time)
				{
					m_bIsMoving = false;
					transform.position = m_v3MovingTo;
				}
			}
		}
		#endregion

		#region Deprecated
		[System.Obsolete("Use \"main\" property instead")]
		public static CasualCamera Main ()
		{
			return CasualCamera.main;
		}
		#endregion
	}
}
