/*
 * Drives one ball of the snake. BallGenerator calls TestUpdate on every ball each physics step.
 * The leader moves itself and then records its position, while a follower only records where its
 * FollowBall placed it, so the ball behind can trail it. Only the leader reads pointer input in
 * Update; it turns the vertical drag since the press began into a height target. GoMove approaches
 * that target by at most snakeControlMaxY per step while advancing right at a fixed speed.
 * ResetInformation prepares a spawned ball and PrepareForPool clears it before despawn.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class BallController : MonoBehaviour, IPoolable
{
    public int value = 1;
    public DistanceUI distanceUI;
    public FollowBall followBall;
    public BallGenerator ballGenerator;
    /// <summary>
    /// Backing field. PrepareForPool writes it directly, which skips the setter's collider and
    /// target handling.
    /// </summary>
    [SerializeField] bool isLeader;
    public bool IsLeader
    {
        get { return isLeader; }
        // Promoting a ball stops it following, points the camera and face at it and makes sure it
        // has a collider. Demoting destroys the collider, so only the leader keeps one.
        set 
        { 
            this.isLeader = value;
            if (isLeader) followBall.isActive = false;
            if (isLeader) ballGenerator.RefreshTargets(gameObject);
            if (isLeader)
            {
                if (circleCollider2D == null) circleCollider2D = gameObject.AddComponent<CircleCollider2D>();
            }
            else
                Destroy(circleCollider2D);
        }            
    }

    public bool IsEnabled { get; set; }
    public bool IsInteractionEnabled { get; set; }

    Vector2 direction = Vector2.zero;

    float speed = 5;
    float snakeControlMaxY = 0.3f;
    float snakeControl = 25f;

    [SerializeField] Rigidbody2D rgBody2d;
    [SerializeField] CircleCollider2D circleCollider2D;

    public bool isClicked;
    public Vector2 touchReferencePoint;    
    public Vector3 touchReferencePointHole;
    Vector2 defaultDirection;
    Vector2 totalDirection;
    Vector2 tmpPos;
    Vector2 prevPosition;

    void Start()
    {
        rgBody2d = gameObject.GetComponent<Rigidbody2D>();
        IsInteractionEnabled = true;
        defaultDirection = new Vector2(1f, 0);
        // Each remote parameter, when present, replaces the default tuning given in the field
        // initializers.
        ABTestParameter speedTestParameter = SingletonComponent<FirebaseManager>.Instance.GetFirebaseSettings<FirebaseSettings>().GetABTestParameter("SnakeSpeed");
        if (speedTestParameter != null)
            speed = speedTestParameter.GetValueFloat();
        ABTestParameter snakeControlMaxYTestParameter = SingletonComponent<FirebaseManager>.Instance.GetFirebaseSettings<FirebaseSettings>().GetABTestParameter("SnakeControlMaxY");
        if (snakeControlMaxYTestParameter != null)
            snakeControlMaxY = snakeControlMaxYTestParameter.GetValueFloat();
        ABTestParameter snakeControlTestParameter = SingletonComponent<FirebaseManager>.Instance.GetFirebaseSettings<FirebaseSettings>().GetABTestParameter("SnakeControl");
        if (snakeControlTestParameter != null)
            snakeControl = snakeControlTestParameter.GetValueFloat();
    }

    public void TestUpdate()
    {
        if (!IsEnabled) return;

        if(!IsLeader)
            FollowerMove();
        else
            LeaderMove();
    }

    void FollowerMove()
    {
        followBall.AddPosition(transform.position);
    }

    void LeaderMove()
    {
        // Restores normal time scale whenever the leader has moved right since the previous GoMove
        // stored prevPosition.
        if (rgBody2d.position.x > prevPosition.x)
            Time.timeScale = 1;

        GoMove();

        followBall.AddPosition(transform.position);
    }

    private void Update()
    {
        if (!IsLeader) return;

        // Presses over UI elements are ignored, so they neither start nor change a drag.
        if (EventSystem.current.IsPointerOverGameObject()) return;

        if (Input.touchCount > 0)
        {
            TouchInput();
        }
        else
        {
            MouseInput();
        }
    }

    void TouchInput()
    {
        Touch touch = Input.GetTouch(0);
        switch (touch.phase)
        {
            case TouchPhase.Began:
                {
                    isClicked = true;
                    // The pointer is read from Input.mousePosition, as in MouseInput.
                    // touchReferencePointHole keeps the body's position at press time as the base
                    // for the height target.
                    touchReferencePoint = Input.mousePosition;
                    touchReferencePointHole = rgBody2d.position;
                }
                break;
            case TouchPhase.Moved:
            case TouchPhase.Stationary:
                {
                    // Offset in screen pixels from the press point; only its y part affects
                    // movement.
                    direction = (Vector2)Input.mousePosition - touchReferencePoint;
                }
                break;
            case TouchPhase.Ended:
            case TouchPhase.Canceled:
                {
                    isClicked = false;
                    direction.x = 0;
                    direction.y = 0;
                }
                break;
        }
    }

    void MouseInput()
    {
        // The isClicked check keeps a repeated button-down during a drag from moving the reference
        // point.
        if (!isClicked && Input.GetMouseButtonDown(0))
        {
            isClicked = true;
            touchReferencePoint = Input.mousePosition;
            touchReferencePointHole = rgBody2d.position;
        }
        else if (Input.GetMouseButtonUp(0))
        {
            isClicked = false;
            direction.x = 0;
            direction.y = 0;
        }

        if (Input.GetMouseButton(0))
        {
            direction = (Vector2)Input.mousePosition - touchReferencePoint;
        }
    }

    void GoMove()
    {
        if (!IsEnabled) return;

        // Without a press, or with interaction disabled, only the rightward default direction is
        // used. A held press with interaction disabled therefore steers back toward the press-time
        // height.
        if (!isClicked || !IsInteractionEnabled)
            totalDirection = defaultDirection;
        else
            totalDirection = defaultDirection + direction;

        tmpPos = rgBody2d.position;
        if (isClicked)
        {
            // Drag height is scaled by screen height. For example, snakeControl 25, a 1000 px tall
            // screen and a 200 px upward drag give the press height + 5. The clamp below then
            // limits the climb to snakeControlMaxY (0.3 by default) per step.
            tmpPos.y = touchReferencePointHole.y + snakeControl * (totalDirection.y / Screen.height);
            if (tmpPos.y - rgBody2d.position.y > snakeControlMaxY)
                tmpPos.y = rgBody2d.position.y + snakeControlMaxY;
            else if(rgBody2d.position.y - tmpPos.y > snakeControlMaxY)
                tmpPos.y = rgBody2d.position.y - snakeControlMaxY;
        }
        // This runs from FixedUpdate, so Time.deltaTime is the fixed step: with speed 5 and a 0.02
        // s step the ball moves 0.1 right per step.
        tmpPos.x += speed * defaultDirection.x * Time.deltaTime;

        prevPosition.x = rgBody2d.position.x;
        prevPosition.y = rgBody2d.position.y;

        rgBody2d.MovePosition(tmpPos);
    }

    public void BallHit(int blockInitialValue, int blockCurrentValue)
    {
        // value counts the hits the ball absorbs. ResetInformation sets it to 1, so one hit
        // reaches zero. At zero the generator either despawns the ball or, for the last ball,
        // takes the revive path.
        value--;
        if (value == 0)
        {
            ballGenerator.DestroyBall(this, blockInitialValue, blockCurrentValue);
        }
    }

    public void ResetInformation()
    { 
        // Parked to the side; CreateBall sets the real position afterwards. Body type, velocity
        // and collider are restored because DestroyBall and AskWatchAndContinue can leave the body
        // static and the collider disabled.
        this.transform.localPosition = new Vector3(-500, 0, 0);
        if (rgBody2d == null) rgBody2d = gameObject.GetComponent<Rigidbody2D>();
        rgBody2d.bodyType = RigidbodyType2D.Dynamic;
        rgBody2d.velocity = Vector2.zero;
        if (circleCollider2D == null) circleCollider2D = gameObject.AddComponent<CircleCollider2D>();        
        circleCollider2D.enabled = true;
        followBall.enabled = true;
        IsEnabled = true;
        isClicked = false;
        value = 1;
    }

    public void PrepareForPool()
    {
        IsEnabled = false;
        isLeader = false;
        isClicked = false;
        followBall.PrepareForPool();
    }

}
