/*
 * Runs one cat. On Start it appears just outside the camera view, walks to a random point on the
 * blankie, scratches for attackTime, spawns an attack object and runs back out the way it came.
 * Per-frame behaviour lives in the CatState held in catState, and those states call FinishMovement
 * and LaunchAttack to advance it; subclasses override these hooks and the movement setup. Squirt
 * hits lower HP and flash red, and at zero HP the cat spins away and adds score. Any fleeing cat
 * is destroyed when it leaves view.
 */
using System.Collections.Generic;
using UnityEngine;

public class Cat : MonoBehaviour
{
    [Header("Meow")]
    public SpriteRenderer head;

    [Header("Movement")]
    public float movementSpeed = 1;
    public float stepSize = .1f;
    public float fleeSpeed;
    public float deadMinMoveSpeed;
    public float deadMaxMoveSpeed;
    public float deadMinRotation;
    public float deadMaxRotation;

    [Header("Attack")]
    public float attackTime = 2f;
    public GameObject attackPrefab;

    [Header("HP")]
    public float maxHP = 3;
    float currentHP = 3;
    public int scoreValue;

    Vector2 fleeDir = Vector2.zero;
    protected Vector3 targetLocation;
    protected Blankie blankie;
    Vector3 blankiePosition;
    Bounds blankieBounds;
    Renderer catRender;
    protected Collider2D col;

    public List<Color> colorPallete = new List<Color>();

    [Header("Sounds")]
    public int meowPercent = 80;
    public List<AudioClip> meows = new List<AudioClip>();
    public List<AudioClip> purrs = new List<AudioClip>();
    private AudioSource audioSource;

    protected Animator anim;

    bool bFlee;

    protected CatState catState;
    private Color chosenColor;
    // Start is called before the first frame update
    protected virtual void Start()
    {
        blankie = Blankie.instance;
        blankiePosition = blankie.transform.position;
        blankieBounds = blankie.GetComponent<Renderer>().bounds;

        catRender = GetComponent<Renderer>();
        col = GetComponent<Collider2D>();
        audioSource = GetComponent<AudioSource>();
        // Components are fetched before SetStartPos because overrides such as NinjaCat.SetStartPos
        // use col.
        anim = GetComponent<Animator>();

        // The start position is set first so the facing direction and fleeDir are measured from
        // the real spawn point.
        SetStartPos();
        SetTargetLocation();
        StartMove();

        // For example, a cat spawned at (-10,0) with target (0,0) gets fleeDir (-1,0), so fleeing
        // and dying retrace the entry path outward.
        fleeDir = -(targetLocation - transform.position).normalized;

        chosenColor = SetRandomColor();

        currentHP = maxHP;
    }

    Color SetRandomColor()
    {
        if (colorPallete.Count > 0)
        {
            Color chosen = colorPallete[Random.Range(0, colorPallete.Count)];
            SetColor(chosen);
            return chosen;
        }

        return Color.white;
    }

    void SetColor(Color color)
    {
        catRender.material.SetColor("_Color", color);
        if (head)
        {
            head.material.SetColor("_Color", color);
        }
    }

    protected void SetandPlayRandomPurr()
    {
        if (purrs.Count > 0)
        {
            audioSource.clip = purrs[Random.Range(0, purrs.Count)];
            audioSource.Play();
        }
    }

    void SetandPlayRandomMeow()
    {
        if (meows.Count > 0)
        {
            audioSource.clip = meows[Random.Range(0, meows.Count)];
            audioSource.Play();
        }
    }

    protected virtual void SetDirection(Vector2 dir)
    {
        // The half turns about X and Z equal a half turn about Y, which mirrors the sprite to face
        // left; an x of zero or more faces right.
        if (dir.x < 0)
        {
            transform.rotation = Quaternion.Euler(new Vector3(180, 0, 180));
        }
        else
        {
            transform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
        }
    }

    private void FlashDamageRed()
    {
        SetColor(Color.red);
        triggerReturn = 0;
        tryingToReturn = true;
    }

    int triggerReturn;
    bool tryingToReturn;
    void ReturnToOriginal()
    {
        SetColor(chosenColor);
        tryingToReturn = false;
    }

    public virtual void SetStartPos()
    {
        // A random in-view point has one coordinate pushed two units past a randomly chosen edge;
        // e.g. horizontal and positive put x at the left edge minus 2, with a random y.
        Vector3 bottomLeft = Camera.main.ViewportToWorldPoint(new Vector2(0, 0));
        Vector3 topRight = Camera.main.ViewportToWorldPoint(new Vector2(1, 1));

        float x = Random.Range(bottomLeft.x, topRight.x);
        float y = Random.Range(bottomLeft.y, topRight.y);
        bool bHorizontal = Random.Range(0, 2) == 0;
        bool bPositive = Random.Range(0, 2) == 0;
        if (bHorizontal)
        {
            if (bPositive)
            {
                x = bottomLeft.x-2;
            }
            else
            {
                x = topRight.x+2;
            }
        }
        else
        {
            if (bPositive)
            {
                y = bottomLeft.y - 2;
            }
            else
            {
                y = topRight.y + 2;
            }
        }

        transform.position = new Vector3(x, y, 0);
    }

    protected virtual void SetTargetLocation()
    {
        targetLocation = blankie.GetRandomPositionWithinBlankie();
        var dir = targetLocation - transform.position;
        SetDirection(dir);
    }

    protected virtual void StartMove()
    {
        catState = new CatTargetMoveState(this, movementSpeed, targetLocation);
    }

    void OnBecameInvisible()
    {
        // Only cats that have fled or been shooed are removed when they leave every camera's view.
        if (bFlee)
        {
            Destroy(gameObject);
        }
    }

    // Update is called once per frame
    protected virtual void Update()
    {
        catState.Update();

        // A hit resets the counter, and the color returns ten frames later. The counter then stays
        // at 10, so the chosen color is reapplied every frame until the next hit.
        if (triggerReturn == 10)
        {
            ReturnToOriginal();
        }
        else
        {
            if (tryingToReturn)
            {
                triggerReturn++;
            }
        }
    }

    //when state of catmove, play purr!
    public virtual void FinishMovement()
    {
        SetandPlayRandomPurr();
        StartAttack();
    }

    public virtual void StartAttack()
    {
        catState = new CatAttackState(this, attackTime);
        anim.Play("Scratch");
    }

    public virtual void LaunchAttack()
    {
        Instantiate(attackPrefab, transform.position, Quaternion.identity);
        // PostAttack decides what follows the attack; this base version makes the cat flee.
        PostAttack();
    }

    protected virtual void PostAttack()
    {
        bFlee = true;
        catState = new CatFleeState(this, fleeSpeed, fleeDir);
        SetDirection(fleeDir);
        anim.Play("Run");
    }

    private void OnMouseDown()
    {
        // Fleeing cats ignore clicks. Otherwise only the squirt bottle acts, and TrySquirt checks
        // the remaining charges.
        if (!bFlee)
        {
            if (PlayerController.instance.HasToolType(ToolType.SquirtBottle))
            {
                PlayerController.instance.TrySquirt(this);
            }
        }
    }

    void OnBecameVisible()
    {
        // The int roll covers 0 to 100, so a meowPercent of 80 meows on 81 of 101 outcomes.
        if(Random.Range(0, 101) <= meowPercent)
        {
            SetandPlayRandomMeow();
        }
    }

    public virtual void TakeDamage(int damage)
    {
        // The flash comes first, so even the final hit shows red.
        FlashDamageRed();
        currentHP -= damage;
        if(currentHP <= 0)
        {
            Shoo();
        }
    }

    void Shoo()
    {
        bFlee = true;
        // Speed and spin are drawn once between the configured bounds, and the path reuses
        // fleeDir.
        var deadSpeed = Random.Range(deadMinMoveSpeed, deadMaxMoveSpeed);
        var deadRotation = Random.Range(deadMinRotation, deadMaxRotation);

        catState = new CatDedState(this, deadSpeed, fleeDir, deadRotation);

        // Score is a static on PlayerController, so it carries into the game over scene; cats that
        // leave after attacking add none.
        PlayerController.score += scoreValue;

    }
}
