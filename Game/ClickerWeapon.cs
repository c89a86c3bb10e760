/*
 * Abstract weapon that each frame moves a screen-space crosshair, points the gun through it and
 * fires. In idle mode the crosshair glides toward the last enemy reported to OnTargetChanged;
 * otherwise it jumps to the touch or mouse position. Shots come from taps, from the AutomaticFire
 * ability at the artifact rapid-fire interval, and from an auto-fire augment whose value is shots
 * per minute. Subclasses supply the name used as the PlayerPrefs key, the weapon and augment
 * types, and can extend Shoot.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections;
using System.Collections.Generic;

public abstract class ClickerWeapon : MonoBehaviour
{
    public Heroes heroes;

    public Transform gunPivot;
    public Transform verticalT;
    public AnimationCurve verticalCurve;

    public Animator animator;
    public AudioClip appearAudioClip;

    protected abstract string WeaponName();
    protected abstract HeroWeapons.WeaponType TargetWeaponType();
    protected abstract WeaponAugment.WeaponAugmentType IdleSpeedWeaponAugment();
    protected abstract WeaponAugment.WeaponAugmentType AutoFireWeaponAugment();

    private bool _isIdle = false;
    /// <summary>
    /// Raised after every assignment to isIdle, including the one in Awake that loads the saved
    /// value.
    /// </summary>
    public UnityEvent onIdleModeChanged = new UnityEvent();
    public UnityEvent onWeaponUnlocked = new UnityEvent();
    public UnityEvent onWeaponShowHide = new UnityEvent();
    public UnityEvent onShoot = new UnityEvent();

    private bool _weaponIsActive = true;
    protected Vector3 _crosshairPosition = Vector3.zero;
    protected Vector3 autoAimTargetPosition = Vector3.zero;
    /// <summary>
    /// Earliest Time.time at which the AutomaticFire ability may shoot again; starting at 0 lets
    /// its first shot happen at once.
    /// </summary>
    protected float nextFireTime = 0.0f;
    /// <summary>
    /// Base auto-aim speed in pixels per second, scaled by resolutionScale, so on a 1920 px wide
    /// screen it becomes 384.
    /// </summary>
    private float autoTargetSpeed = 200f;
    /// <summary>
    /// Screen width divided by 1000, refreshed on each target change; it stays 1 until the first
    /// one.
    /// </summary>
    private float resolutionScale = 1f;
    private WeaponAugment idleSpeedWeaponAugment;
    private WeaponAugment autoFireWeaponAugment;
    /// <summary>
    /// Time.time after which the auto-fire augment takes its next shot.
    /// </summary>
    private float nextWeaponAugmentFireTime = 0.0f;
	private bool _isUnlocked = false;

    public bool isUnlocked 
	{
		get{ return true; }
		protected set{ _isUnlocked = value; }
	}

    protected void UnlockWeapon()
    {
        isUnlocked = true;
		onWeaponUnlocked.Invoke ();
    }

    protected Vector3 crosshairPosition
    {
        get { return _crosshairPosition;
        }
        set
        {
            // The stored z is zeroed, leaving a plain screen point for the later ScreenPointToRay.
            if (value == _crosshairPosition)
                return;
            _crosshairPosition = value;
            _crosshairPosition.z = 0;
        }
    }
    public Vector3 GetCrosshairPosition()
    {
        return crosshairPosition;
    }

    public bool isIdle
    {
        get { return _isIdle;
        }
        set
        {
            // Idle mode can only be turned on once at least one hero is purchased; otherwise the
            // request is stored as false. Either way the result is saved as 1 or 0 under
            // WeaponName() plus "_Idle".
            if (value)
            {
                if (heroes.GetTotalPurchasedHeroes() == 0)
                    value = false;
            }

            _isIdle = value;
            PlayerPrefs.SetInt(WeaponName() + "_Idle", _isIdle ? 1 : 0);
            onIdleModeChanged.Invoke();
        }
    }

    public bool weaponIsActive
    {
        get { return _weaponIsActive; }
    }

    protected virtual void Awake()
    {
        // Restores the saved idle flag, though the setter may still force it off when no heroes
        // are purchased and saves that back.
        isIdle = PlayerPrefs.GetInt(WeaponName() + "_Idle", 0) == 1;

        // Crosshair and auto-aim target both start at the screen centre, e.g. (960, 540) on
        // 1920×1080; integer division drops the half pixel on odd sizes.
        crosshairPosition = new Vector3(Screen.width / 2, Screen.height / 2, 0);
        autoAimTargetPosition = new Vector3(Screen.width / 2, Screen.height / 2, 0);

        idleSpeedWeaponAugment = WeaponAugments.GetWeaponAugment(IdleSpeedWeaponAugment());
        autoFireWeaponAugment = WeaponAugments.GetWeaponAugment(AutoFireWeaponAugment());
        // A change to the auto-fire augment resets its timer to now, so with a non-zero level it
        // shoots on the next frame, because the strict < check needs Time.time to advance.
        autoFireWeaponAugment.onWeaponAugmentChanged.AddListener(OnAutoFireWeaponAugmentChanged);
    }

    protected virtual void Start()
    {
        // The augment value is shots per minute: a value of 30 gives an interval of 60 / 30 = 2 s
        // before the first augment shot.
        nextWeaponAugmentFireTime = Time.time + (60.0f / (float)autoFireWeaponAugment.GetModValue());
    }

    protected void UpdateAimManual()
    {
        // Touch takes priority over the mouse: a finger held down moves the crosshair every frame,
        // while the mouse moves it only on the frame the button is pressed.
        if (Input.touchCount > 0)
        {
            crosshairPosition = Input.GetTouch(0).position;
        }
        else if (Input.GetMouseButtonDown(0))
        {
            crosshairPosition = Input.mousePosition;
        }
    }

    protected void UpdateAimAuto()
    {
        // Example: at 60 fps on a 1920 px wide screen the step is 1/60 × 200 × 1.92 ≈ 6.4 px per
        // frame.
        float maxDelta = Time.deltaTime * autoTargetSpeed * resolutionScale;
        if (ActiveAbilities.IsAbilityActive(ActiveAbilities.AbilityType.AutomaticFire))
        {
            // While AutomaticFire is active the step is multiplied by the idle-speed augment's
            // value; a value of 2 halves the time to reach the target.
            maxDelta *= (float)idleSpeedWeaponAugment.GetModValue();
        }

        crosshairPosition = Vector3.MoveTowards(crosshairPosition, autoAimTargetPosition, maxDelta);
    }

    protected void OnTargetChanged(HeroWeapons.WeaponType weaponType, BoxEnemy boxEnemy)
    {
        // Only targets for this weapon's own type move its auto-aim point.
        if (weaponType != TargetWeaponType())
        {
            return;
        }

        // Converts the enemy's world position to screen space and refreshes resolutionScale, e.g.
        // 0.72 on a 720 px wide screen.
        autoAimTargetPosition = Camera.main.WorldToScreenPoint(boxEnemy.transform.position);
        resolutionScale = Screen.width / (float)1000;
    }

    protected virtual void Update()
	{
		bool shoot = false;

        // Handle Aiming
        if (isIdle)
        {
            UpdateAimAuto();
        }
        else
        {
            UpdateAimManual();
        }

        // A shot needs a new touch (phase Began) or the frame the mouse button goes down; holding
        // does not repeat fire.
        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                shoot = true;
            }
        }
        else if (Input.GetMouseButtonDown(0))
        {
            shoot = true;
        }


        // Aim Gun
        if (gunPivot != null)
        {
            // The gun looks at a point 100 units along the camera ray through the crosshair.
            Ray ray = Camera.main.ScreenPointToRay(crosshairPosition);
            gunPivot.LookAt(ray.origin + ray.direction * 100);
        }
		
        // Fire
        if (shoot)
        {
            Shoot();
        }

        // Ability fire is limited by the artifact rapid-fire delay; a tap in the same frame adds a
        // second shot.
        if (ActiveAbilities.IsAbilityActive(ActiveAbilities.AbilityType.AutomaticFire) && nextFireTime <= Time.time)
        {
            nextFireTime = Time.time + Artifacts.GetRapidFireDelay();
            Shoot();
        }

        UpdateWeaponAugmentAutoFire();
        UpdateVerticalPosition();
	}

    private void OnAutoFireWeaponAugmentChanged()
    {
        nextWeaponAugmentFireTime = Time.time;
    }

    private void UpdateWeaponAugmentAutoFire()
    {
        // At level 0 the augment adds no shots.
        if (autoFireWeaponAugment.GetLevel() == 0)
        {
            return;
        }

        // At most one augment shot per frame. The next time is counted from now rather than from
        // when the shot was due, so a late frame pushes the schedule back.
        if (nextWeaponAugmentFireTime < Time.time)
        {
            Shoot();
            nextWeaponAugmentFireTime = Time.time + (60.0f / (float)autoFireWeaponAugment.GetModValue());
        }
    }

    /// <summary>
    /// Last tap position, kept between frames so the vertical offset holds after the finger lifts;
    /// it starts at y = 0, which maps to 1 below.
    /// </summary>
    Vector3 lastTapPos = Vector3.zero;
    private void UpdateVerticalPosition()
    {
        if (verticalT == null)
        {
            return;
        }

        if (Input.touchCount > 0)
        {
            lastTapPos = Input.GetTouch(0).position;
        }
        else if (Input.GetMouseButtonDown(0))
        {
            lastTapPos = Input.mousePosition;
        }

        // Tap height maps to 0 at the top of the screen and 1 at the bottom; e.g. y = 270 on a
        // 1080 px screen gives 0.75, and the curve value there moves verticalT down.
        float normalizedY = 1f - (lastTapPos.y / Screen.height);
        verticalT.localPosition = new Vector3(0f, -verticalCurve.Evaluate(normalizedY), 0f);
    }

    /// <summary>
    /// Subclasses override this and can call it to raise onShoot.
    /// </summary>
    protected virtual void Shoot()
    {
        onShoot.Invoke();
    }

    public void Show()
    {
        StartCoroutine(Appear());
    }

    /// <summary>
    /// Unlocks the weapon and triggers the Appear animation; 0.05 s later it plays the sound and
    /// marks the weapon active.
    /// </summary>
    protected virtual IEnumerator Appear()
    {
        UnlockWeapon();
        
        animator.gameObject.SetActive(true);
        animator.SetTrigger("Appear");
        yield return new WaitForSeconds(0.05f);
        OneShotAudio.Play(appearAudioClip, transform.position, 1f,OneShotAudio.AudioQueue.Pickups);
        _weaponIsActive = true;
        onWeaponShowHide.Invoke();
    }

    /// <summary>
    /// Unlike Show, hiding takes effect at once and leaves the animator object active.
    /// </summary>
    public void Hide()
    {
        animator.SetTrigger("Disappear");
        _weaponIsActive = false;
        onWeaponShowHide.Invoke();
    }
}
