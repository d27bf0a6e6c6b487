/*
 * Drives an orthographic camera that moves in its own XY plane. Each LateUpdate turns one-finger
 * drag, two-finger pinch, or mouse drag and zoom flags into a target position and a target
 * orthographic size, then eases the camera toward them. Other code sets the same targets through
 * public commands, choosing a movement strategy (ICameraMovement) or a zoom strategy
 * (ICameraZoom). Position and follow commands are checked against MinCommandPriority, so raising
 * it blocks lower requests, user drags included. Target positions are clamped by
 * ICameraConstraints, and the visible area is recalculated whenever the size changes.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.EventSystems;

public class CameraController : MonoBehaviour
{
    /// <summary>
    /// IsCommandValid compares these values by their numeric order (Default &lt; FUE &lt; Drag &lt;
    /// High). For example, with MinCommandPriority = Drag, user drags and High commands pass, while
    /// Default and FUE moves are ignored.
    /// </summary>
    public enum CommandPriority
    {
        Default,
        FUE,
        Drag,
        High,
    }

    /// <summary>
    /// Supplies the ZoomIn/ZoomOut flags that are read only in the no-touch branch of LateUpdate.
    /// </summary>
    public BaseInputController inputController;

    public float movingSpeed;
    
    public float zoomSpeed;                                         // скорость камеры при приближении 
    public float initialOrthographicSize;                           // начальное значение приближения камеры

    public float minOrthographicSize;                               // минимальное значение приближения камеры
    public float maxOrthographicSize;                               // максимальное значение приближения камеры
    public float defaultOrthographicSize;                           // стандартное значение для приближения камеры

    public float minOrthographicSizeTouch;                          // минимальное значение приближения камеры for touch
    public float maxOrthographicSizeTouch;                          // максимальное значение приближения камеры for touch

    /// <summary>
    /// Reference size for zoom values: a value v maps to a target size of this / v, and
    /// GetCurrentZoomValue reverses the mapping. For example, with 10 here and v = 2, the target
    /// size is 5 before clamping.
    /// </summary>
    [SerializeField] float                                  _defaultZoomOrthographicSize;  // стандартное значение приближения камеры

    public Rect                                             cameraVisibleRect; // прямоугольная область, в пределах которой камера может перемещаться 

    public float                                            defaultLerpValue = 15f; // дефолтный коэффициент для lerp-перемещения
    public float                                            CutsceneLerpValue = 3; // коэффициент для lerp-перемещения во время катсцены

    public float                                            zoomLerpValue = 3f; // коэффициент для lerp-зума
    public float                                            zoomCoefficient = 5f; // множитель изменения зума при драге

    public float                                            maxToleranceForCameraMovement; // максимальная разница между центром экрана и точкой тапа для старта драга

    /// <summary>
    /// Used in two units: world distance in IsTargetPositionAchieved, and orthographic-size
    /// difference when LateUpdate decides whether a zoom is still running.
    /// </summary>
    public float                                            epsilon; // точность проверки достижения конечной точки

    [SerializeField] AnimationCurve                         _slideCurve; // кривая для плавного завершения драга камеры
    [SerializeField] AnimationCurve                         _questCurve; // кривая для перемещения камеры при квестах
    [SerializeField] float                                  _defaultQuestMovementDurationMultiplier; // множитель длительности перемещения камеры при квестах
    [SerializeField] AnimationCurve                         _zoomCurve; // кривая для зума камеры при квестах
    [SerializeField] float                                  _defaultQuestZoomDurationMultiplier; // множитель длительности зума камеры при квестах

    public Camera MainCamera { get; private set; }  // камера

    /// <summary>
    /// While true, LateUpdate ignores input and cancels drag and pinch, but pending zoom and
    /// movement still run; FixedUpdate also stops re-clamping the target.
    /// </summary>
    public bool IsFreezed { get; set; } // true, если нужно заморозить касание к камере

    /// <summary>
    /// True from the first accepted press until release. It is also cleared by a new finger, a
    /// Began phase, two or more touches, or freezing.
    /// </summary>
    private bool                                            _drag = false;

    /// <summary>
    /// Destination in the camera plane's XY; the camera's own z is never changed by movement.
    /// </summary>
    private Vector2                                         _targetPosition; // конечная позиция камеры
    private Vector2                                         _initialTouchPosition; // позиция касания, являющаяся началом движения камеры
    private Vector2                                         _initialCameraPosition; // первоначальная позиция камеры

    private bool                                            _zoomingByTouch; // true, если камера сейчас находится в состоянии зумирования
    private float                                           _targetOrthograpicSize; // целевое значение зума

    private float                                           _initialOrthograpicSize; // первоначальное состояние зума
    private float                                           _initialTouchDistance; // дистанция между двумя касаниями при старте зумирования
    private Vector2                                         _initialMidPointScreen; // точка на экране между двумя касаниями
    private Vector2                                         _initialWorldPointBeforeZoom; // точка в мире между двумя касаниями

    private List<RaycastResult>                             _cachedList = new List<RaycastResult>();

    /// <summary>
    /// Delegates to the current movement strategy, so each strategy decides on its own when it has
    /// arrived.
    /// </summary>
    public bool IsMovingToTarget
    {
        get
        {
            return _cameraMovement != null && _cameraMovement.IsMoving(this);
        }
    }

    private float                                           _ascpectRatio; // соотношение ширины экрана к высоте
    private Rect                                            _currentCameraRectLimits; // область, в пределах которой камере можно перемещаться      
    /// <summary>
    /// Direction used to project world points back onto the camera plane. Awake sets it to the
    /// camera's facing in the old system, otherwise to world forward.
    /// </summary>
    public Vector3 _targetForward;

    /// <summary>
    /// Set to -1 whenever there is not exactly one touch, so the next single touch always counts as
    /// a new finger and restarts the drag.
    /// </summary>
    private int                                             _lastFingerId = -1; // идентификатор пальца для тача

    public bool IsTargetPositionAchieved()
    {
        return GetDistanceToTargetPosition() <= epsilon;
    }

    public bool IsZooming { get; private set; }

    /// <summary>
    /// Left at its enum default (Default) unless set, which lets every command through.
    /// </summary>
    public CommandPriority MinCommandPriority { get; set; }

    public bool Drag { get { return _drag; } }

    /// <summary>
    /// Clamps every target position. It must be updated after each change to the orthographic size,
    /// as Awake, LateUpdate and the pinch path do.
    /// </summary>
    ICameraConstraints _cameraConstraints = new PolygonCameraConstraints();

    // Ограничение камеры
    Plane _cameraPlane;

    // Перемещение камеры
    public bool _followTransform;
    public Transform _targetTransform;
    GraphicRaycaster _graphicRaycaster;

    /// <summary>
    /// Reused for every UI raycast to avoid an allocation per check; only its position is changed.
    /// </summary>
    readonly PointerEventData _cashedPointerEventData = new PointerEventData(null);

    /// <summary>
    /// Picks the max size by graphics variant (SD or HD) and makes the touch maximum match it.
    /// Values already applied are not re-clamped here.
    /// </summary>
    public void UpdateCameraSettings()
    {
        var settings = ResourceManager.GetSceneSettings();
        maxOrthographicSize = AppUtils.GetAssetBundleVariant() == AssetBundlesVariant.GraphicsSD ? settings.maxOrthographicSizeSD : settings.maxOrthographicSizeHD;
        maxOrthographicSizeTouch = maxOrthographicSize;
    }

    public void MoveCameraToPosition( Vector2 worldPosition, CommandPriority commandPriority = CommandPriority.Default )
    {
        MoveCameraToPosition( worldPosition, defaultLerpValue, commandPriority );
    }

    /// <summary>
    /// Replaces the movement strategy with a lerp and clamps the target right away; FixedUpdate
    /// keeps re-clamping it. A followed transform is not cleared, so an active follow overrides
    /// this target on the next LateUpdate.
    /// </summary>
    public void MoveCameraToPosition( Vector2 worldPosition, float lerpValue, CommandPriority commandPriority = CommandPriority.Default )
    {
        if ( !IsCommandValid( commandPriority ) )
        {
            return;
        }
        
        _targetPosition = worldPosition;
        _cameraMovement = new LerpCameraMovement(lerpValue);

        ClampTargetPosition();
    }

    /// <summary>
    /// Eases along _slideCurve from the current position; DragRelease uses it for the slide after a
    /// drag.
    /// </summary>
    public void MoveCameraToPositionByAnimCurve( Vector2 worldPosition, CommandPriority commandPriority = CommandPriority.Default )
    {
        if ( !IsCommandValid( commandPriority ) )
        {
            return;
        }

        _targetPosition = worldPosition;

        _cameraMovement = new AnimCurveCameraMovement(transform.position, _slideCurve);

        ClampTargetPosition();
    }

    // Перемещение за один кадр
    public void MoveCameraByTargetPositionImmediately( Vector3 targetPosition, CommandPriority commandPriority = CommandPriority.Default )
    {
        if ( !IsCommandValid( commandPriority ) )
        {
            return;
        }
        
        Vector2 cameraPosition;
        var success = GetPointOnCameraPlane(targetPosition, out cameraPosition);
        if (success)
        {
            _targetPosition = cameraPosition;
            _cameraMovement = new ImmediateCameraMovement();

            ClampTargetPosition();
        }
        else
        {
            Debug.LogError("Wrong targetPosition");
        }
    }

    /// <summary>
    /// Stops following, projects the point and moves along _questCurve. A durationMultiplier of 0
    /// or less falls back to _defaultQuestMovementDurationMultiplier.
    /// </summary>
    public void MoveCameraByQuestTargetPosition(Vector3 targetPosition, float durationMultiplier, CommandPriority commandPriority = CommandPriority.Default )
    {
        if ( !IsCommandValid( commandPriority ) )
        {
            return;
        }

        Vector2 cameraPosition;
        var success = GetPointOnCameraPlane(targetPosition, out cameraPosition);

        if (success)
        {
            // Uses the same priority, so the reset always passes the check that just succeeded.
            ResetTargetTransform( commandPriority );

            _targetPosition = cameraPosition;
            _cameraMovement = new QuestCameraMovement(transform.position, cameraPosition, _questCurve, durationMultiplier > 0 ? durationMultiplier : _defaultQuestMovementDurationMultiplier);
            
            ClampTargetPosition();
        }
        else
        {
            Debug.LogError("Wrong targetPosition");
        }
    }

    /// <summary>
    /// Projects the point, stops following, then hands off to MoveCameraToPosition, which checks
    /// the priority again and clamps.
    /// </summary>
    public void MoveCameraByTargetPosition( Vector3 targetPosition, float lerpValue, CommandPriority commandPriority = CommandPriority.Default )
    {
        if ( !IsCommandValid( commandPriority ) )
        {
            return;
        }

        Vector2 cameraPosition;
        var success = GetPointOnCameraPlane(targetPosition, out cameraPosition);

        if (success)
        {
            ResetTargetTransform( commandPriority );
            MoveCameraToPosition( cameraPosition, lerpValue, commandPriority );
        }
        else
        {
            Debug.LogError("Wrong targetPosition");
        }
    }

    /// <summary>
    /// Follows a transform with a curve movement that wraps a lerp movement. _targetPosition is not
    /// set here; LateUpdate fills it from the transform on the next frame.
    /// </summary>
    public void SetTargetTransformByQuest( Transform targetTransform, float lerpValue,
        float durationMultiplier, CommandPriority commandPriority = CommandPriority.Default )
    {
        if ( !IsCommandValid( commandPriority ) )
        {
            return;
        }
        
        var lerpCameraMovment = new LerpCameraMovement(lerpValue);
        _cameraMovement = new AnimCurveCameraMovementWithFallback(transform.position, _questCurve, lerpCameraMovment, 
            durationMultiplier > 0 ? durationMultiplier : _defaultQuestMovementDurationMultiplier);

        _followTransform = true;
        _targetTransform = targetTransform;
    }
    
    /// <summary>
    /// Follows a transform with plain lerp easing; the position is taken from the transform in each
    /// LateUpdate.
    /// </summary>
    public void SetTargetTransform( Transform targetTransform, float lerpValue, CommandPriority commandPriority = CommandPriority.Default )
    {
        if ( !IsCommandValid( commandPriority ) )
        {
            return;
        }

        _cameraMovement = new LerpCameraMovement(lerpValue);
        _followTransform = true;
        _targetTransform = targetTransform;
    }
    #region Commands

    // Зумирование
    public void ZoomCameraByQuest(float value, bool immediately = false, bool useDefaultOrthographicSizeIfValueLessThanOne = false)
    {
        _zoomingByTouch = false;
        _targetOrthograpicSize = (useDefaultOrthographicSizeIfValueLessThanOne && value < 1) ? defaultOrthographicSize : ClampCameraOrtographicZoom(_defaultZoomOrthographicSize / value);
        _cameraZoom = immediately ? (ICameraZoom) _immediateCachedZoom : new AnimCurveCameraZoom(MainCamera.orthographicSize, _zoomCurve, _defaultQuestZoomDurationMultiplier);
    }

    /// <summary>
    /// Same mapping as ZoomCameraByQuest, but it uses the cached lerp or immediate zoom strategy,
    /// so no new object is allocated.
    /// </summary>
    public void ZoomCamera(float value, bool immediately = false, bool useDefaultOrthographicSizeIfValueLessThanOne = false)
    {
        _zoomingByTouch = false;
        _targetOrthograpicSize = (useDefaultOrthographicSizeIfValueLessThanOne && value < 1) ? defaultOrthographicSize : ClampCameraOrtographicZoom(_defaultZoomOrthographicSize / value);
        _cameraZoom = immediately ? (ICameraZoom)_immediateCachedZoom : _lerpCachedZoom;
    }

    /// <summary>
    /// Uses the non-touch limits; pinch zoom clamps to the separate *Touch limits instead.
    /// </summary>
    private float ClampCameraOrtographicZoom(float value)
    {
        return Mathf.Clamp(value, minOrthographicSize, maxOrthographicSize);
    }

    /// <summary>
    /// For example, with a reference size of 10 and a current size of 5, the result is 2.
    /// </summary>
    public float GetCurrentZoomValue()
    {
        return _defaultZoomOrthographicSize / MainCamera.orthographicSize;
    }

    // Сброс слежения за трансформом
    public void ResetTargetTransform( CommandPriority commandPriority = CommandPriority.Default )
    {
        if ( !IsCommandValid( commandPriority ) )
        {
            return;
        }

        _followTransform = false;
        _targetTransform = null;
    }

    /// <summary>
    /// Compares only X and Y, so the camera's z offset does not count.
    /// </summary>
    public float GetDistanceToTargetPosition()
    {
        return Vector2.Distance( transform.position, _targetPosition );
    }
    #endregion

    #region MonoBehaviour
    Transform _cameraTr;
    private ICameraZoom _cameraZoom;
    private ICameraMovement _cameraMovement;

    private ICameraZoom _lerpCachedZoom;
    private ICameraZoom _immediateCachedZoom;

    /// <summary>
    /// The transform and camera are cached first. The zoom strategies are created before the size
    /// is set. Constraints are initialised last, after the size is applied, so clamping is valid
    /// from the first frame.
    /// </summary>
    private void Awake()
    {
        _cameraTr = transform;
        MainCamera = GetComponent<Camera>();
        _ascpectRatio = Screen.width / Screen.height;

        _targetPosition = _cameraTr.position;
        _cameraMovement = new LerpCameraMovement(defaultLerpValue);

        _lerpCachedZoom = new LerpCameraZoom(zoomLerpValue);
        _immediateCachedZoom = new ImmediateCameraZoom();
        // The initial size is clamped and applied directly, so the first LateUpdate sees no zoom
        // difference.
        _targetOrthograpicSize = ClampCameraOrtographicZoom(initialOrthographicSize);
        MainCamera.orthographicSize = _targetOrthograpicSize;
        _targetForward = ResourceManager.GetSceneSettings().oldSystem ? _cameraTr.rotation * Vector3.forward : Vector3.forward;

        _cameraPlane = new Plane(Vector3.forward, _cameraTr.position);

        _cameraConstraints.Init(this);
        _cameraConstraints.Update();

    }

    /// <summary>
    /// The UI raycaster is fetched here; until then CheckUIRaycast reports no UI hit.
    /// </summary>
    private void Start()
    {
        _graphicRaycaster = UIMainController.Instance.GetUICanvas().GetComponent<GraphicRaycaster>();
    }

    /// <summary>
    /// Re-clamps the target at the physics rate, so a target left outside the area after a zoom
    /// change is pulled back in without a new command.
    /// </summary>
    private void FixedUpdate()
    {   
        if (IsFreezed)
            return;

        ClampTargetPosition();
    }

    /// <summary>
    /// Counts frames with exactly one touch. A two-touch pinch is handled only while this is zero,
    /// and it is reset only in the branch for three or more touches.
    /// </summary>
    int _touchTime = 0;
    private Vector2 _prevTouchPosition;
    /// <summary>
    /// The last frame's drag movement and its frame time; DragRelease turns them into a release
    /// velocity.
    /// </summary>
    private Vector2 _lastDelta;
    private float _lastDeltaTime;

    /// <summary>
    /// Runs after all Update calls. Order per frame: read input, then apply zoom (which refreshes
    /// constraints), then update the follow target, then move the camera.
    /// </summary>
    private void LateUpdate()
    {
        if (!IsFreezed)
        {
            if (Input.touchCount > 0)
            {
                if (Input.touchCount == 1)
                {
                    _touchTime++;
                    ProcessSingleTouch(Input.GetTouch(0));
                }
                else if (Input.touchCount == 2 && _touchTime == 0)
                {
                    ProcessDoubleTouch(Input.GetTouch(0), Input.GetTouch(1));
                }
                else
                {
                    _touchTime = 0;
                    _zoomingByTouch = false;
                    _drag = false;
                }

                _lastFingerId = (Input.touchCount == 1) ? Input.GetTouch(0).fingerId : -1;
            }
            else
            {
                // Mouse input is read only when there are no touches, so touch and mouse never
                // drive the camera in the same frame.
                ProcessMouse();

                // True when no UI element is under the mouse, so zoom flags over UI are ignored.
                var checkUIRaycast = !CheckUIRaycast(Input.mousePosition);
                if ((inputController.ZoomOut) && checkUIRaycast)
                {
                    // ZoomOut lowers the target size by zoomSpeed and ZoomIn raises it; both
                    // switch to lerp zoom, and the clamp happens below.
                    _targetOrthograpicSize -= zoomSpeed;
                    _cameraZoom = _lerpCachedZoom;
                }

                if ((inputController.ZoomIn) && checkUIRaycast)
                {
                    _targetOrthograpicSize += zoomSpeed;
                    _cameraZoom = _lerpCachedZoom;
                }
            }
        }
        else
        {
            _zoomingByTouch = false;
            _drag = false;
        }

        // During a pinch the size is written directly by ChangeOrthographicSizeByMultiTouch, so
        // the strategy zoom is skipped and IsZooming keeps its last value.
        if (!_zoomingByTouch)
        {
            var delta = Mathf.Abs(_targetOrthograpicSize - MainCamera.orthographicSize);
            IsZooming = delta > epsilon;
            if (IsZooming && _cameraZoom != null)
            {
                // The target is clamped before each step so that wheel steps cannot push it past
                // the limits.
                _targetOrthograpicSize = ClampCameraOrtographicZoom(_targetOrthograpicSize);
                MainCamera.orthographicSize = _cameraZoom.Zoom(MainCamera.orthographicSize, _targetOrthograpicSize);

                _cameraConstraints.Update();    // Перерассчитать область видимости
            }
        }


        Vector2 cameraPosition;
        // If the followed transform cannot be projected onto the plane, the previous target is
        // kept for this frame.
        if (_followTransform && _targetTransform != null && GetPointOnCameraPlane(_targetTransform.position, out cameraPosition))
        {
            _targetPosition = cameraPosition;
        }

        if (IsMovingToTarget)
        {
            // The strategy may supply a replacement target; it is clamped again before use.
            var newTargetPosition = _cameraMovement.ShouldUpdateTargetPosition(this);

            if (newTargetPosition != null)
            {
                _targetPosition = newTargetPosition.Value;
                ClampTargetPosition();
            }

            var newPosition = _cameraMovement.Move(_cameraTr, _targetPosition);

            // Only X and Y come from the strategy; z is kept so the camera stays on its plane.
            _cameraTr.position = new Vector3(newPosition.x, newPosition.y, _cameraTr.position.z);
        }
    }

    /// <summary>
    /// While the button is held, each frame drags and stores that frame's screen delta for the
    /// release slide. When a press starts a drag, DragCamera has just set _prevTouchPosition to the
    /// press point, so the first delta is zero.
    /// </summary>
    private void ProcessMouse()
    {
        if (Input.GetMouseButton(0))
        {
            DragCamera(Input.mousePosition);

            _lastDelta = ((Vector2)(Input.mousePosition) - _prevTouchPosition);
            _lastDeltaTime = Time.deltaTime;

            _prevTouchPosition = Input.mousePosition;
        }
        else if (_drag)
            DragRelease(Input.mousePosition);
    }

    /// <summary>
    /// A different finger or a Began phase ends the old drag, so the new touch becomes the anchor
    /// instead of making the camera jump. Began also counts as touching, so the drag starts in the
    /// same frame.
    /// </summary>
    private void ProcessSingleTouch(Touch touch0)
    {
        _zoomingByTouch = false;
        if (_lastFingerId != touch0.fingerId || IsTouchBegan(touch0))
            _drag = false;

        if (IsTouching(touch0))
        {
            DragCamera(touch0.position);

            _lastDelta = touch0.deltaPosition;
            _lastDeltaTime = touch0.deltaTime;
        }

        if (IsTouchEnded(touch0))
            DragRelease(touch0.position);
    }

    /// <summary>
    /// The first call records the anchor, unless the press, clamped to the screen, hits UI. Later
    /// calls convert both screen points with the camera's current transform, so their world
    /// difference depends only on the screen offset and the size. Moving the camera by the opposite
    /// amount keeps the grabbed point under the finger. For example, a shift of (+2, 0) gives a
    /// target of initial - (2, 0).
    /// </summary>
    private void DragCamera(Vector2 point)
    {
        if (!_drag)
        {
            var clampdMousePosition = ClampMousePositionByGameView(point);
            if (CheckUIRaycast(clampdMousePosition))
                return;

            _initialTouchPosition = point;
            _initialCameraPosition = MainCamera.transform.position;
            _prevTouchPosition = point;
            _drag = true;
        }
        else
        {
            var delta = (Vector2)MainCamera.ScreenToWorldPoint(point) - (Vector2)MainCamera.ScreenToWorldPoint(_initialTouchPosition);
            
            Vector3 pos = _initialCameraPosition;
            pos.x -= delta.x;
            pos.y -= delta.y;
            
            MoveCameraToPosition(pos, CommandPriority.Drag);
        }
    }
  
    /// <summary>
    /// Projects the release point forward by the last velocity: point += lastDelta *
    /// slideCoefficient / dt. For example, 10 px in 0.02 s is 500 px/s, and times 0.3 that adds 150
    /// px. The camera then slides there along _slideCurve. With dt = 0 there is no slide, and the
    /// lerp target from the last drag frame stays.
    /// </summary>
    private void DragRelease(Vector2 point)
    {
        if (!_drag)
            return;
        
        _drag = false;

        if (_lastDeltaTime > 0)
        {
            point += _lastDelta * (slideCoefficient / _lastDeltaTime);

            var delta = (Vector2)MainCamera.ScreenToWorldPoint(point) - (Vector2)MainCamera.ScreenToWorldPoint(_initialTouchPosition);

            Vector2 pos = _initialCameraPosition;
            pos.x -= delta.x;
            pos.y -= delta.y;

            MoveCameraToPositionByAnimCurve(pos, CommandPriority.Drag);
        }
    }

    /// <summary>
    /// Seconds of the last drag velocity added to the release point in DragRelease.
    /// </summary>
    public float slideCoefficient = 0.3f;

    /// <summary>
    /// Keeps the press point inside the screen rectangle; it is used only for the UI check when a
    /// drag starts.
    /// </summary>
    Vector2 ClampMousePositionByGameView(Vector2 pos)
    {
        Vector2 mousePos = new Vector2(pos.x, pos.y);
        mousePos.x = Mathf.Clamp(mousePos.x, 0, Screen.width);
        mousePos.y = Mathf.Clamp(mousePos.y, 0, Screen.height);

        return mousePos;
    }

    /// <summary>
    /// On the first frame, the baseline size and finger distance are recorded, provided at least
    /// one finger is not on UI. Later frames scale the baseline size by the distance ratio.
    /// </summary>
    private void ProcessDoubleTouch(Touch touch0, Touch touch1)
    {
        _drag = false;
        if (!_zoomingByTouch)
        {
            if (!CheckUIRaycast(touch0.position) || !CheckUIRaycast(touch1.position))
            {
                Vector2 p0 = touch0.position;
                Vector2 p1 = touch1.position;

                _initialOrthograpicSize = MainCamera.orthographicSize;

                _initialTouchDistance = Vector2.Distance(p0, p1);
                _initialMidPointScreen = (touch0.position + touch1.position) * 0.5f;
                _initialWorldPointBeforeZoom = MainCamera.ScreenToWorldPoint(_initialMidPointScreen);

                _zoomingByTouch = true;
            }
        }
        else
        {       
            var currentDistance = Vector2.Distance(touch0.position, touch1.position);
            var scaleFactor = GetScaleFactor(currentDistance);

            ChangeOrthographicSizeByMultiTouch(_initialOrthograpicSize * scaleFactor);
        }
    }

    /// <summary>
    /// Clamps to the touch limits, then eases the real size by zoomLerpValue * deltaTime without
    /// using _cameraZoom. The constraints are refreshed only when the size actually changed.
    /// </summary>
    private void ChangeOrthographicSizeByMultiTouch(float orthographicSize)
    {
        _targetOrthograpicSize = orthographicSize;   
        _targetOrthograpicSize = Mathf.Clamp(_targetOrthograpicSize, minOrthographicSizeTouch, maxOrthographicSizeTouch);
        
        float lerpedOrthogrpicSize = Mathf.Lerp(MainCamera.orthographicSize, _targetOrthograpicSize, zoomLerpValue * Time.deltaTime);

        if (MainCamera.orthographicSize != lerpedOrthogrpicSize)
        {
            MainCamera.orthographicSize = lerpedOrthogrpicSize;
            _cameraConstraints.Update();
        }
    }    

    /// <summary>
    /// When true, ClampTargetPosition leaves targets unchanged, for both commands and the
    /// FixedUpdate re-clamp.
    /// </summary>
    bool _disableCameraConstraints;

    public void DisableCameraConstraints(bool value)
    {
        _disableCameraConstraints = value;
    }

    private void ClampTargetPosition()
    {
        if (_disableCameraConstraints)
        {
            return;
        }
        _targetPosition = _cameraConstraints.ClampTargetPosition(_targetPosition);
    }

    /// <summary>
    /// Returns (initial / current) squared. For example, spreading the fingers to twice the start
    /// distance gives 0.25, so the size drops to a quarter. A zero distance returns 1 to avoid
    /// dividing by zero.
    /// </summary>
    private float GetScaleFactor(float currentDistance)
    {
        if (_initialTouchDistance == 0 || currentDistance == 0)
            return 1;

        var scaleFactor = _initialTouchDistance / currentDistance;
        
        return scaleFactor * scaleFactor;
    }

    private bool IsTouchBegan(Touch touch)
    {
        return (touch.phase == TouchPhase.Began);
    }

    /// <summary>
    /// Canceled is neither touching nor ended, so a cancelled touch never triggers DragRelease.
    /// </summary>
    private bool IsTouching(Touch touch)
    {
        return (touch.phase == TouchPhase.Began || touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary);
    }

    private bool IsTouchEnded(Touch touch)
    {
        return (touch.phase == TouchPhase.Ended);
    }
    #endregion


    /// <summary>
    /// Returns the destination, not where the camera is now, and z is always 0.
    /// </summary>
    public Vector3 GetPosition()
    {
        return _targetPosition;
    }

    /// <summary>
    /// Casts from the point backwards along _targetForward. Plane.Raycast returns false when the
    /// ray is parallel to the plane or the plane lies behind it, and the z of the hit is dropped
    /// when it becomes a Vector2.
    /// </summary>
    bool GetPointOnCameraPlane(Vector3 targetPosition, out Vector2 cameraPosition)
    {

        float rayDistance;
        Ray ray = new Ray(targetPosition, -_targetForward);
        if (_cameraPlane.Raycast(ray, out rayDistance))
        {
            var point = ray.GetPoint(rayDistance);
            cameraPosition = point;
            return true;
        }
        else
        {
            cameraPosition = Vector2.zero;
            return false;
        }
    }

    /// <summary>
    /// Reuses the cached pointer data and result list, clearing the list each call; any graphic hit
    /// under the point counts as UI.
    /// </summary>
    private bool CheckUIRaycast(Vector2 screenPoint)
    {
        if (_graphicRaycaster == null)
            return false;
        
        // и проверяем, не пытается ли пользователь кликнуть ui элементы
        _cashedPointerEventData.position = screenPoint;
        _cachedList.Clear();
        _graphicRaycaster.Raycast(_cashedPointerEventData, _cachedList);

        return _cachedList.Count > 0;
    }

    private bool IsCommandValid( CommandPriority commandPriority )
    {
        return commandPriority >= MinCommandPriority;
    }

    #region Gizmos

    /// <summary>
    /// Builds a flat mesh at z = 0 from a polygon for gizmo drawing; the triangle indices come from
    /// the triangulator.
    /// </summary>
    Mesh CreateMesh(Vector2[] vertices2D)
    {
        // Use the triangulator to get indices for creating triangles
        var tr = new Triangulator(vertices2D);
        var indices = tr.Triangulate();

        // Create the Vector3 vertices
        var vertices = new Vector3[vertices2D.Length];
        for (int i = 0; i < vertices.Length; i++)
        {
            vertices[i] = new Vector3(vertices2D[i].x, vertices2D[i].y, 0);
        }

        // Create the mesh
        var msh = new Mesh();
        msh.vertices = vertices;
        msh.triangles = indices;
        msh.RecalculateNormals();
        msh.RecalculateBounds();

        return msh;
    }

    /// <summary>
    /// Draws the settings polygon and the current visible polygon in translucent blue, then the
    /// camera view rectangle's two diagonals in yellow. Nothing is drawn unless drawGizmos is set
    /// in the scene settings.
    /// </summary>
    void OnDrawGizmos()
    {
        var settings = ResourceManager.GetSceneSettings();

        if (!settings.drawGizmos)
            return;

        Gizmos.color = new Color(0, 0, 1, 0.25f);
        Gizmos.DrawMesh(CreateMesh(settings.cameraPolygon));

        var polyConstraints = _cameraConstraints as PolygonCameraConstraints;
        if (polyConstraints != null)
        {
            Gizmos.color = new Color(0, 0, 1, 0.25f);
            Gizmos.DrawMesh(CreateMesh(polyConstraints.CurrentCameraVisiblePoly));

        }

        Gizmos.color = new Color(1, 1, 0, 1);

        // Half-extents of the orthographic view: size * aspect wide and size high.
        var offset = new Vector2(MainCamera.orthographicSize * MainCamera.aspect, MainCamera.orthographicSize);
        Gizmos.DrawLine((Vector3)((Vector2)transform.position - offset), (Vector3)((Vector2)transform.position + offset));

        // Flipping x turns the first diagonal into the other one.
        offset.x = -offset.x;
        Gizmos.DrawLine((Vector3)((Vector2)transform.position - offset), (Vector3)((Vector2)transform.position + offset));


    }
    #endregion
    
}
