/*
 * Scrolls the map vertically with a one-finger drag while keeping the camera's x at its starting
 * value. Each drag step turns screen movement into a world offset in MoveCamera and applies it
 * through SetPosition, which clamps it in ApplyBounds. Lifting the finger hands off to ApplyFlick,
 * which tweens the camera onward with DOTween. Touch down kills any tween on the transform, so a
 * new drag overrides a flick or a MoveCameraToPosition glide, and scrolling is ignored while
 * IsScrollEnabled is false or a level panel is open.
 */
using Com.LuisPedroFonseca.ProCamera2D;
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MapCamera : TrickBehaviour2D
{
	public static MapCamera Instance;
	
	Vector2 _prevPosition;	
	/// <summary>
	/// Captured in Awake; SetPosition and ApplyFlick write this back as x, so the camera never
	/// moves sideways.
	/// </summary>
	float _initialXposition;
	
	public Camera Camera;
	public GameObject mapBackground;
	public Bounds Bounds;
	public bool IsScrollEnabled;
	
	float _timeDown;
	bool _stopped;
	
	ProCamera2D _proCamera2D;	
	
	public override void Awake()
	{
		base.Awake();
		Instance = this;
		_initialXposition = transform.position.x;
		LevelsMap.IsLevelPanelOpen = false;
		_timeDown = 0;
		_proCamera2D = Camera.main.GetComponent<ProCamera2D>();
		IsScrollEnabled = true;
		
		// Running a 0.01 nudge through MoveCamera sends the start position through SetPosition, so
		// the camera begins clamped to Bounds and the chapter limit.
		Vector3 nudgedPosition = transform.position;
		nudgedPosition.y = nudgedPosition.y + 0.01f;
		MoveCamera(transform.position, nudgedPosition);
	}
	
	public void OnDrawGizmos()
	{
		Gizmos.DrawWireCube(Bounds.center, Bounds.size);
	}
	
	public void Update()
	{
		if (LevelsMap.IsLevelPanelOpen)
			return;
		
		HandleTouchInput();
	}
	
	public void RepositionAtBottom()
	{			
		Vector2 position = new Vector2(0, -200);
		float cameraHeight = 2 * Camera.orthographicSize;
		position.y = Bounds.min.y + cameraHeight/2f;
		
		Vector3 localPos = transform.position;
		localPos.y = position.y;
		transform.position = localPos;
		
		MoveCamera(transform.position, position);
	}
	
	public void CenterCamera(Vector2 position)
	{
		// Only the top edge is clamped here, to the highest y that keeps the view inside Bounds;
		// this path skips ApplyBounds and the chapter limit.
		if (position.y > Bounds.max.y - Camera.orthographicSize)
		{
			position.y = Bounds.max.y - Camera.orthographicSize;
		}
	
		Vector3 localPos = transform.position;
		localPos.y = position.y;
		transform.position = localPos;
	}
	
	public void MoveCameraToPosition(Vector2 toPosition, float duration)
	{
		if (toPosition.y > Bounds.max.y - Camera.orthographicSize)
		{
			toPosition.y = Bounds.max.y - Camera.orthographicSize;
		}
		
		Vector2 from = transform.position;
		Vector2 to = toPosition;		
		// This tweens a local copy so every step passes through CenterCamera. Its id is the
		// transform, so transform.DOKill on touch stops it and the drag takes over.
		DOTween.To(() => from, x => from = x, to, duration).OnUpdate(() => {
			CenterCamera(from);
		}).SetId(transform);
	}
	
	void HandleTouchInput()
	{
		if (Input.touchCount == 1)
		{
			Touch touch = Input.GetTouch(0);
			
			if (touch.phase == TouchPhase.Began)
			{
				this.transform.DOKill();
				_prevPosition = touch.position;
			}
			else if (touch.phase == TouchPhase.Moved)
			{
				_timeDown += Time.deltaTime;
				
				// After 0.1 s of moving, any tween still on the transform is killed once per drag;
				// _stopped keeps this from repeating each frame until ApplyFlick resets both
				// fields.
				if (_timeDown > 0.1f && !_stopped)
				{
					this.transform.DOKill();
					_stopped = true;
				}
				
				Vector2 curPosition = touch.position;
				MoveCamera(_prevPosition, curPosition);
				_prevPosition = curPosition;
			}
			else if (touch.phase == TouchPhase.Ended)
			{
				ApplyFlick(touch.position);
			}
		}
	}
	
	void HandleMouseInput()
	{
		if (Input.GetMouseButtonDown(0))
		{
			_prevPosition = Input.mousePosition;
		}
		
		if (Input.GetMouseButton(0))
		{
			_timeDown += Time.deltaTime;
				
			if (_timeDown > 0.1f && !_stopped)
			{
				this.transform.DOKill();
				_stopped = true;
			}
			
			Vector2 curPosition = Input.mousePosition;
			MoveCamera(_prevPosition, curPosition);
			_prevPosition = curPosition;
		}
		else if (Input.GetMouseButtonUp(0))
		{
			ApplyFlick(Input.mousePosition);
		}
	}
	
	private void MoveCamera(Vector2 prevPosition, Vector2 curPosition)
	{
		if (!IsScrollEnabled)
			return;
	
		Vector3 diff = Camera.ScreenToWorldPoint(prevPosition) - Camera.ScreenToWorldPoint(curPosition);
		SetPosition(transform.localPosition + diff);
	}
	
	public void SetPosition(Vector2 position)
	{
		Vector2 validPosition = ApplyBounds(position);
		transform.position = new Vector3(_initialXposition, validPosition.y, transform.position.z);
	}
	
	private void ApplyFlick(Vector3 curPosition)
	{
		if (!IsScrollEnabled)
			return;
	
		_timeDown = 0;
		_stopped = false;
		
		// The overshoot is five times the last vertical screen movement: if the finger went from y
		// 100 to 140, the target screen point is 140 + 200 = 340.
		Vector3 direction = Vector3.up * (curPosition.y - _prevPosition.y) * 5;
		Vector3 endPosition = curPosition + direction;
		
		MoveCamera(_prevPosition, curPosition);
		// The flick target is the current position plus the world offset of dragging from
		// _prevPosition to that overshoot point, clamped, then reached over one second with an
		// OutSine ease.
		Vector3 diff = Camera.ScreenToWorldPoint(_prevPosition) - Camera.ScreenToWorldPoint(endPosition);
		Vector3 flickEndPos = transform.localPosition + diff;		
		Vector3 validPosition = ApplyBounds(flickEndPos);
		transform.DOMove(new Vector3(_initialXposition, validPosition.y, transform.position.z), 1).SetEase(Ease.OutSine);
		
		_prevPosition = curPosition;
	}
	
	private Vector2 ApplyBounds(Vector2 position)
	{			
		float cameraHeight = 2 * Camera.orthographicSize;
		// Width follows the screen aspect: orthographicSize 5 on a 1080x1920 screen gives height
		// 10 and width 5.625, so the centre stays 2.8125 inside each side of Bounds.
		float cameraWidth = Screen.width * 1.0f / Screen.height * cameraHeight;		
		
		position.x = Mathf.Max(position.x, Bounds.min.x + cameraWidth/2f);
		position.y = Mathf.Max(position.y, Bounds.min.y + cameraHeight/2f);
		
		position.x = Mathf.Min(position.x, Bounds.max.x - cameraWidth/2f);
		
		// The upper limit comes from the current chapter's entry, not from Bounds.max.
		float maxYForCurrentChapter = GetMaxYForCurrentChapter();		
		position.y = Mathf.Min(position.y, maxYForCurrentChapter);
		
		return position;
	}
	
	private float GetMaxYForCurrentChapter()
	{
		int currentChapter = LevelsMap.GetCurrentChapter();
		// Chapters are 1-based, so chapter 1 reads MaxYBounds[0].
		return GlobalDeclarations.MaxYBounds[currentChapter - 1];
	}
	
	public void SetScrollEnabled(float delay, bool state)
	{
		StartCoroutine(SetScrollEnabledInternal(delay, state));
	}
	
	private IEnumerator SetScrollEnabledInternal(float delay, bool state)
	{
		// A realtime wait, so the delay still elapses when Time.timeScale is 0.
		yield return new WaitForSecondsRealtime(delay);
		IsScrollEnabled = state;
	}
}
