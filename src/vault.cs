using UnityEngine;

public class vault : MonoBehaviour
{
    public enum VaultType { Walking_Vault, Running_Vault };

    public bool isVaulting;
    public Collider characterControllerCollider;

    public VaultType currentVaultType;

    public float distanceToCheckForward;
    public float groundDistance;

    public Vector3 moveDirection;
    bool obstacleForward;
    bool groundForward;
    bool grounded;
    bool currentStateIsVaulting, currentStateIsRunning;
    public LayerMask groundLayers;
    OnFoot_M1_GroundCheckAndGravity groundCheck;

    void Awake()
    {
        groundCheck = GetComponent<OnFoot_M1_GroundCheckAndGravity>();
    }

    /// <summary>
    /// While vaulting, the checks are skipped. Grounding is read from the on-foot ground check.
    /// </summary>
    void FixedUpdate()
    {
        if (currentStateIsVaulting)
            return;

        grounded = groundCheck.isGrounded;

        obstacleForward = false;
        groundForward = false;
        if (grounded)
        {

            Vector3 offset = transform.position;
            // slightly above model bottom to avoid small bumps
            offset += Vector3.up * 0.75f;

            IsClear(offset, transform.forward, distanceToCheckForward, ref obstacleForward);
            // With no obstacle, probe the ground 0.6 ahead instead and stop there; the angle check
            // below only runs when something was hit.
            if (!obstacleForward && !isVaulting)
            {
                offset += transform.forward * 0.6f;

                IsClear(offset, -Vector3.up, groundDistance * 3, ref groundForward);
                return;
            }
            // we were seeing obstacle in front but 
            // we are going in different direction
            if (Vector3.Angle(transform.forward, moveDirection) > 30)
            {
                obstacleForward = false;
            }
        }
    }

    void IsClear(Vector3 origin, Vector3 direction, float distance, ref bool isHit)
    {
        RaycastHit hit = new RaycastHit();

        // Vaulting extends every probe by 0.5.
        distance = currentStateIsVaulting ? distance + 0.5f : distance;
        int hitCounter = 0;

        // Three parallel rays at -0.3, 0 and +0.3 along transform.right. isHit is true when any
        // of them hits, hit keeps the last ray that hit, and hitCounter counts all hits.
        for (int left = -1; left < 2; ++left)
        {
            // right, center, left bottom horizontal ray
            Vector3 o = origin + transform.right * (left * 0.3f);
            Debug.DrawRay(o, direction * distance, Color.green);

            if (Physics.Raycast(o, direction, out RaycastHit rayHit, distance, groundLayers))
            {
                hit = rayHit;
                isHit = true;
                hitCounter++;
            }
        }
        if (obstacleForward)
        {
            Vector3 incomingDirection = hit.point - origin;
            Vector3 r = Vector3.Reflect(incomingDirection, hit.normal);
            // Reflect the ray off the surface. A small angle between incoming and reflected means
            // a grazing hit, which is not treated as a blocking obstacle.
            if (Vector3.Angle(incomingDirection, r) < 70)
            {
                obstacleForward = false;
            }
            else if (hitCounter > 1)
            {
                bool willVault = false;
                CanVaultOver(hit, ref willVault);

                // we were seeing obstacle but we can vault over it
                if (willVault)
                {
                    currentVaultType = currentStateIsRunning ?
                        VaultType.Running_Vault : VaultType.Walking_Vault;
                    obstacleForward = false;
                }
                else
                {
                    obstacleForward = true;
                }
            }
        }
    }

    void CanVaultOver(RaycastHit hit, ref bool willVault)
    {
        Vector3 normal = -hit.normal;
        normal *= 0.5f;

        Vector3 o;
        o = hit.point;
        o.y = transform.position.y;
    }
}
