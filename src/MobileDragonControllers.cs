/*
 * Connects the on-screen mobile buttons to the control flags of a MalbersAnimations Animal found
 * through the "Player" tag. The public handlers, wired to UI buttons, store intent in private
 * booleans and set the Animal's inputs directly. Update then re-applies those booleans every
 * frame, swaps which buttons are visible by fly and swim state, and drives boost and fire breath
 * through the static DataStorage flags. Start applies the inspector toggles once: it hides
 * disabled buttons, writes freeze flags to DataStorage and shows the mobile canvas only when
 * DataStorage.mobileVersion is set. Handlers that touch dragonScript need an earlier Update to
 * have found the Animal.
 */
using UnityEngine;
using UnityEngine.UI;
using MalbersAnimations;

public class MobileDragonControllers : MonoBehaviour {
    /// <summary>
    /// Cached lazily by Update from the "Player"-tagged object, and null until that lookup has run.
    /// </summary>
    Animal dragonScript;
    public GameObject mobileControllerCanvas;
    /// <summary>
    /// Set by ActivateFlyOnDragon and cleared by DragonFlyComplete. While it is true, Update forces
    /// Fly on every frame.
    /// </summary>
    bool setToFly;
    /// <summary>
    /// Hold the pressed state of the up and down buttons so Update can re-apply them to the Animal
    /// each frame.
    /// </summary>
    bool dragonUp;
    bool dragonDown;
    bool fireBreath;
    /// <summary>
    /// True for 0.5 s after DragonJump. While set, DragonUp is ignored and Update neither
    /// re-applies nor releases the up and jump inputs.
    /// </summary>
    bool isJumping;
    /// <summary>
    /// Inspector toggles. Start reads them once to set up buttons and DataStorage freezes, and
    /// Update keeps reading them to pick which branches run.
    /// </summary>
    public bool dragonCanFly;
    public bool dragonCanSwimUnderwater;
    public bool freezeDragonAttacks;
    public bool dragonCanJump;
    public GameObject dragonFlyButton;
    public GameObject dragonUpButton;
    public GameObject dragonDownButton;

    public bool displayDragonBoostSign;
    public GameObject dragonBoostSign;

    [Header("Buttons")]
    bool changeDisplayButtons;
    bool changeFlyStatus;
    public Button dragonBoostButton;
    public GameObject dragonBoostButtonNotActive;
    public GameObject dragonBoostButtonActive;
    public GameObject jumpButton;

    /// <summary>
    /// Start reads indices 0 and 1 when attacks are frozen, so the array needs at least two entries
    /// then.
    /// </summary>
    public GameObject[] fireBallButton;
    public GameObject fireBreathButton;


	// Use this for initialization
	void Start () {

        // The canvas is found by name at start, which replaces any value set in the inspector.
        mobileControllerCanvas = GameObject.Find("MobileController");
        //DISABLE ATTACKS
        if (freezeDragonAttacks)
        {
            DataStorage.freezeDragonAttacks = true;
            fireBallButton[0].SetActive(false);
            fireBallButton[1].SetActive(false);
            fireBreathButton.SetActive(false);
        }

        if (!dragonCanJump)
        {
            jumpButton.SetActive(false);
        }

        // Written whichever way the toggle is set, so a jump freeze left over in DataStorage is
        // cleared when jumping is allowed.
        DataStorage.freezeDragonJump = !dragonCanJump;

        if (!dragonCanFly)
        {
            dragonFlyButton.SetActive(false);
        }

        // Up and down always start hidden. Update shows them only while flying (after a fly start
        // completes) or while swimming with underwater swim enabled.
        dragonUpButton.SetActive(false);
        dragonDownButton.SetActive(false);

        // Underwater movement is frozen only when the dragon can neither fly nor swim underwater.
        if (!dragonCanFly && !dragonCanSwimUnderwater)
        {
            DataStorage.freezeDragonUnderwater = true;
        }
        else
        {
            DataStorage.freezeDragonUnderwater = false;
        }

        if (!DataStorage.mobileVersion)
        {
            mobileControllerCanvas.SetActive(false);
        }
        else
        {
            mobileControllerCanvas.SetActive(true);
        }
	}
	
	// Update is called once per frame
	void Update () {

        // The method returns in the frame the Animal is found, so every later step runs only with
        // a non-null dragonScript.
        if (dragonScript == null)
        {
            dragonScript = GameObject.FindGameObjectWithTag("Player").GetComponent<Animal>();
            return;
        }

        if (dragonCanFly)
        {
            // Each frame in which setToFly is set forces Fly and schedules another
            // DragonFlyComplete. The first one to fire, 0.3 s after the first frame, ends the
            // sequence.
            if (setToFly)
            {
                dragonScript.Fly = true;
                Invoke("DragonFlyComplete", 0.3f);
            }

            if (dragonScript.Fly)
            {

                // Flying layout: fly and jump buttons hidden, up and down shown.
                if (changeDisplayButtons)
                {
                    dragonFlyButton.SetActive(false);
                    dragonUpButton.SetActive(true);
                    dragonDownButton.SetActive(true);
                    jumpButton.SetActive(false);
                }
            }
            else
            {
                if(changeDisplayButtons)
                {
                    dragonFlyButton.SetActive(true);
                    dragonUpButton.SetActive(false);
                    dragonDownButton.SetActive(false);
                    if (dragonCanJump)
                    {
                        jumpButton.SetActive(true);
                    }

                }

                // On the ground or in the air but not flying, down is released unless the dragon
                // is swimming, where the down button still applies.
                if (!dragonScript.Swim)
                {
                    dragonDown = false;
                    dragonScript.Down = dragonDown;
                }

                // Jump is released only when no timed jump from DragonJump is running and the
                // dragon is not swimming.
                if (!isJumping && !dragonScript.Swim)
                {
                    dragonUp = false;
                    dragonScript.Jump = dragonUp;
                }
            }
        }

        // While swimming, up and down are shown. Out of water they are hidden only if the dragon
        // is also not flying, so the flying layout stays intact.
        if (dragonCanSwimUnderwater)
        {
            if (dragonScript.Swim)
            {
                dragonUpButton.SetActive(true);
                dragonDownButton.SetActive(true);
            }
            else
            {
                if (!dragonScript.Fly)
                {
                    dragonUpButton.SetActive(false);
                    dragonDownButton.SetActive(false);
                }
            }
        }

        // Held buttons are re-applied every frame so the Animal keeps receiving the input for as
        // long as the button is down.
        if (dragonDown)
        {
            dragonScript.Down = dragonDown;
        }

        // The up button drives both Jump and Up. This is skipped during a timed jump, when
        // DragonJump owns those flags.
        if (dragonUp && !isJumping)
        {
            dragonScript.Jump = dragonUp;
            dragonScript.Up = dragonUp;
        }

        // Boost requires stamina above zero. At zero the boost request is dropped and the boost
        // button is made non-interactable.
        if(DataStorage.dragonActualStaminaPoints > 0)
        {
            if(DataStorage.isDragonBoosted)
            {

                // During fire breath the boost sign and button images are left as they are. Shift
                // is set by the fire breath block further down.
                if (!fireBreath)
                {
                    if (displayDragonBoostSign)
                    {
                        dragonBoostSign.SetActive(true);
                    }
                    else
                    {
                        dragonBoostSign.SetActive(false);
                    }

                    dragonScript.Shift = true;
                    dragonBoostButtonActive.SetActive(true);
                    dragonBoostButtonNotActive.SetActive(false);
                }
            }
            else
            {
                dragonScript.Shift = false;
                dragonBoostButtonActive.SetActive(false);
                dragonBoostButtonNotActive.SetActive(true);
                dragonBoostSign.SetActive(false);
            }

            dragonBoostButton.interactable = true;

            
        }
        else
        {
            // Only boostIsPressedByShift is cleared here. DataStorage.isDragonBoosted keeps its
            // value while stamina is at zero.
            DataStorage.boostIsPressedByShift = false;
            dragonBoostSign.SetActive(false);
            dragonBoostButton.interactable = false;
            dragonBoostButtonActive.SetActive(false);
            dragonBoostButtonNotActive.SetActive(true);
        }

        // Holding fire breath forces Shift and the boosted flag on each frame, and Attack2 follows
        // fireBreath every frame. Releasing the button in FirebreathAttack clears both.
        if (!freezeDragonAttacks)
        {
            if (fireBreath)
            {
                dragonScript.Shift = fireBreath;
                DataStorage.isDragonBoosted = fireBreath;
            }

            dragonScript.Attack2 = fireBreath;
        }
    }

    /// <summary>
    /// Boost button handler. It writes both DataStorage boost flags and the Animal's Shift in one
    /// step, and Update then keeps Shift in line with stamina.
    /// </summary>
    public void ChangePlayerBoostStatus(bool stat)
    {
        DataStorage.isDragonBoosted = stat;
        DataStorage.boostIsPressedByShift = stat;
        dragonScript.Shift = stat;

        Debug.Log("SHIFT " + dragonScript.Shift);
    }

    /// <summary>
    /// Starts a fly sequence that Update carries out. changeDisplayButtons stays false until
    /// DragonFlyComplete, which runs 0.3 s after the first frame that sees setToFly.
    /// </summary>
    public void ActivateFlyOnDragon()
    {
        setToFly = true;
        changeDisplayButtons = false;
    }


    /// <summary>
    /// Has no effect during a timed jump, so a held up button cannot cut the 0.5 s jump short.
    /// </summary>
    public void DragonUp(bool status)
    {
        if (!isJumping)
        {
            dragonUp = status;
            dragonScript.Jump = dragonUp;
            dragonScript.Up = dragonUp;
        }
    }

    /// <summary>
    /// Fixed-length jump. CancelJump clears isJumping and dragonUp after 0.5 s but does not write
    /// dragonScript.Jump itself.
    /// </summary>
    public void DragonJump()
    {
        isJumping = true;
        dragonScript.Jump = true;
        dragonUp = true;
        Invoke("CancelJump", 0.5f);
    }

    void CancelJump()
    {
        Debug.Log("CANCEL JUMP");
        isJumping = false;
        dragonUp = false;
    }

    /// <summary>
    /// The down state is applied at once, then re-applied by Update while it stays true.
    /// </summary>
    public void DragonDown(bool status)
    {
        dragonDown = status;
        dragonScript.Down = dragonDown;
    }

    /// <summary>
    /// Invoke target that ends the fly start and re-enables the button layout swap in Update.
    /// </summary>
    void DragonFlyComplete()
    {
        setToFly = false;
        changeDisplayButtons = true;
    }

    public void FireballAttack()
    {
        dragonScript.SetSecondaryAttack();
    }

    /// <summary>
    /// Hold handler. On release it also clears Shift and isDragonBoosted, which ends a boost that
    /// was started from the boost button as well.
    /// </summary>
    public void FirebreathAttack(bool stat)
    {
        fireBreath = stat;
        if (!stat)
        {
            dragonScript.Shift = stat;
            DataStorage.isDragonBoosted = stat;
        }
    }
}
