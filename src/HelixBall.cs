using UnityEngine;

/// <summary>
/// Шарик: падает под своей гравитацией и отскакивает от колец.
/// Столкновения ищутся запросом SphereCastAll по коллайдерам частей, симуляции физики нет.
/// </summary>
public class HelixBall : MonoBehaviour
{
    [Header("Motion")]
    public float radius = 0.15f;
    public float gravity = 25;
    public float bounceSpeed = 8; //скорость вверх после отскока
    public float maxFallSpeed = 20;
    public float verticalSpeed;

    [Header("Immortal")]
    public int blocksForImmortal = 3; //колец подряд без отскока до неуязвимости
    public bool isImmortal;
    public GameObject immortalEffect;

    [Header("Blot")]
    public GameObject blotPrefab; //пятно на части в месте отскока, без коллайдера

    Vector3 startPosition;
    int blocksPassedAtBounce;

    private void Awake()
    {
        startPosition = transform.position;
        SetImmortal(false);
    }

    private void Update()
    {
        HelixGame game = HelixGame.Instance;
        // The ball stands still before the start and while time is paused, when deltaTime is 0.
        if (game == null || !game.isStarted || Time.deltaTime <= 0)
        {
            return;
        }

        // With gravity 25 and a 0.02 s frame, speed drops by 0.5 each frame, down to -maxFallSpeed
        // at most.
        verticalSpeed = Mathf.Max(verticalSpeed - gravity * Time.deltaTime, -maxFallSpeed);
        float step = verticalSpeed * Time.deltaTime;

        RaycastHit hit;
        HelixPart part;
        // Parts are checked only while moving down, so a rising ball passes through rings.
        if (step < 0 && CastDown(-step, out hit, out part))
        {
            // The ball moves exactly to the contact distance, so it rests on the part instead of
            // sinking into it.
            transform.position += Vector3.down * hit.distance;
            Land(game, part);
        }
        else
        {
            transform.position += Vector3.up * step;
        }

        // HelixGame counts the rings the ball has fallen past; enough of them in one fall makes
        // the ball immortal.
        if (game.isStarted && !isImmortal && game.blocksWasPassed - blocksPassedAtBounce >= blocksForImmortal)
        {
            SetImmortal(true);
        }
    }

    /// <summary>
    /// Ближайшая по пути вниз часть кольца с включённым коллайдером
    /// </summary>
    bool CastDown(float distance, out RaycastHit nearest, out HelixPart part)
    {
        nearest = default(RaycastHit);
        part = null;
        foreach (RaycastHit hit in Physics.SphereCastAll(transform.position, radius, Vector3.down, distance))
        {
            HelixPart hitPart = hit.collider.GetComponentInParent<HelixPart>();
            // Only a part's own mc collider counts, and the part must still belong to a ring.
            // SphereCastAll returns hits in no set order, so the nearest one is kept.
            if (hitPart != null && hitPart.mc == hit.collider && hitPart.parentBlock != null && (part == null || hit.distance < nearest.distance))
            {
                nearest = hit;
                part = hitPart;
            }
        }
        return part != null;
    }

    void Land(HelixGame game, HelixPart part)
    {
        HelixBlock block = part.parentBlock;
        // The last ring wins the game even for an immortal ball.
        if (block.posInfo == PositionInfo.Last)
        {
            verticalSpeed = 0;
            SetImmortal(false);
            game.GameOver(true);
        }
        else if (isImmortal)
        {
            // The immortal ball breaks the ring, death parts too, and keeps falling.
            SetImmortal(false);
            block.ThrowBlock(true);
            // The count starts again here, so the ball needs another run of rings to become
            // immortal again.
            blocksPassedAtBounce = game.blocksWasPassed;
        }
        else if (part.isDeath)
        {
            verticalSpeed = 0;
            game.loseBlock = block;
            game.GameOver(false);
        }
        else
        {
            Bounce(game);
            AddBlot(part);
        }
    }

    void Bounce(HelixGame game)
    {
        verticalSpeed = bounceSpeed;
        blocksPassedAtBounce = game.blocksWasPassed;
    }

    void AddBlot(HelixPart part)
    {
        if (blotPrefab == null)
        {
            return;
        }
        // The blot sits at the bottom of the ball. It keeps its world position when parented, so
        // it then turns with the part.
        GameObject blot = Instantiate(blotPrefab, transform.position + Vector3.down * radius, Quaternion.identity);
        blot.transform.SetParent(part.transform, true);
        part.AddBlot(blot);
    }

    void SetImmortal(bool value)
    {
        isImmortal = value;
        if (immortalEffect != null)
        {
            immortalEffect.SetActive(value);
        }
    }

    public void Reset()
    {
        // Resets position, speed, counter and immortality together for a new run.
        transform.position = startPosition;
        verticalSpeed = 0;
        blocksPassedAtBounce = 0;
        SetImmortal(false);
    }

    /// <summary>
    /// Шарик стоит на части, которая перестала быть смертельной: отскакивает от неё
    /// </summary>
    public void SecondChanceWasActivated()
    {
        Bounce(HelixGame.Instance);
    }
}
