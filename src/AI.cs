/*
 * Runs a computer-controlled Character against its opponent. Awake moves limb renderers to the "AI
 * Limb" layer and flips a coin for copying the opponent, and Start tints the gem and ropes cyan.
 * If ManagerGameplay has no player set, WakeUp runs after half a second. Once awake, Update aims
 * held items at the opponent's gem on a random timer, or ragdolls and pushes random limbs toward
 * the opponent when empty-handed.
 */
using System.Collections;
using UnityEngine;

public class AI : MonoBehaviour
{
    public Character character;
    public string enemyEnglishName;
    float startAimingDelay = 0;

    public bool isAwake = false;
    public bool hasDecidedToCopycatPlayerFlyingThisRound;

    void Awake()
    {
        character = GetComponent<Character>();
        foreach (SpriteRenderer sr in GetComponentsInChildren<SpriteRenderer>(true))
        {
            // Renderers named with "Rope" or tagged "Item" keep their layer, and inactive children
            // are included.
            if (!sr.name.Contains("Rope") && sr.tag != "Item")
            {
                sr.sortingLayerName = "AI Limb";
            }
        }
        // Integer Range excludes 2, so this is a 50/50 roll made once per instance.
        if (Random.Range(0,2) == 1)
        {
            hasDecidedToCopycatPlayerFlyingThisRound = true;
        }
    }

    void Start()
    {
        character.gem.GetComponent<SpriteRenderer>().color = Color.cyan;
        foreach (Rope rope in GetComponentsInChildren<Rope>())
        {
            rope.GetComponent<SpriteRenderer>().color = Color.cyan;
        }
        if (!ManagerGameplay.instance.player)
        {
            StartCoroutine(WaitABit(0.5f));
        }
    }

    private IEnumerator WaitABit(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        WakeUp();
    }

    void Update()
    {
        // In a tutorial that isn't a demo, limb health resets to 1000 every frame.
        if (!ManagerGameplay.instance.isDemo && ManagerGameplay.instance.isTutorial)
        {
            foreach (Limb limb in character.activeLimbs)
            {
                limb.health = 1000;
            }
        }
        if (!isAwake || character.isDefeated || character.opponent.isDefeated)
        {
            return;
        }

        // If the coin flip chose copying, the AI drops its items whenever the opponent holds none.
        if (hasDecidedToCopycatPlayerFlyingThisRound)
        {
            if (!character.opponent.hasItems)
            {
                character.DropItems();
            }
        }

        if (character.hasItems)
        {
            // Counts down in seconds, and at zero it aims once and rerolls the delay.
            if (startAimingDelay > 0)
            { 
                startAimingDelay -= Time.deltaTime;
            }
            else
            {
                Vector3 opponentScreenPosition = Camera.main.WorldToScreenPoint(character.opponent.gem.position);
                startAimingDelay = UnityEngine.Random.Range(ManagerSettings.aiAimingDelayMin, ManagerSettings.aiAimingDelayMax);

                // The order is: the back arm on its turn if not automatic, then the front arm on
                // its turn, then an automatic back arm, with at most one aim per pass.
                if (character.backArm.item && character.backArm.isMyTurn && !character.backArm.item.isAutomatic)
                {
                    character.backArm.AimAt(opponentScreenPosition);
                    return;
                }

                if (character.frontArm.item && character.frontArm.isMyTurn)
                {
                    character.frontArm.AimAt(opponentScreenPosition);
                    return;
                }

                if (character.backArm.item && character.backArm.item.isAutomatic)
                {
                    // Uses a third of the range, so min 0.6 and max 1.5 give 0.2 to 0.5.
                    startAimingDelay = UnityEngine.Random.Range(ManagerSettings.aiAimingDelayMin / 3, ManagerSettings.aiAimingDelayMax / 3);
                    character.backArm.AimAt(opponentScreenPosition);
                    return;
                }
            }
        }
        else if (character.activeLimbs.Count > 0)
        {
            character.Ragdoll();
            Limb movingLimb = character.activeLimbs[Random.Range(0, character.activeLimbs.Count)];
            Vector2 toOpponent = (character.opponent.gem.position - movingLimb.transform.position).normalized;
            // Scales with the limb count, so speed 2, 5 limbs and deltaTime 0.02 give magnitude
            // 0.2.
            Vector2 movingForce = toOpponent * ManagerSettings.aiMovingSpeed * character.activeLimbs.Count * Time.deltaTime;
            if (movingLimb.hasCollidedWithOpponentLimb)
            {
                // After a hit, the limb jumps back and the flag clears, so its next pick pushes
                // forward.
                movingLimb.rigidbody.velocity -= movingForce * ManagerSettings.jumpBackForceBeforeRamMove;
                movingLimb.hasCollidedWithOpponentLimb = false;
            }
            else
            {
                movingLimb.rigidbody.velocity += movingForce;
            }
        }
    }

    public void WakeUp()
    {
        if (isAwake)
        {
            return;
        }
        isAwake = true;

        // 0 and 1 play jumps, 2 drops items and 3 does nothing.
        int randomPose = UnityEngine.Random.Range(0, 4);
        if (randomPose == 0)
        {
            character.animator.Play("Jump Left");
        }        
        if (randomPose == 1)
        {
            character.animator.Play("Jump Right");
        }   
        if (randomPose == 2)
        {
            character.DropItems();
        }
    }
}
