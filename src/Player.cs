/*
 * Rolls the player cube one grid cell at a time from arrow or axis input, and rebuilds the level
 * when it falls too far. Update reads input and records the start pose and target rotation of a
 * roll. FixedUpdate then moves the cube's centre along an arc about its bottom edge for
 * rotationPeriod seconds and snaps the result to the grid. Collision callbacks toggle canMove.
 * Below deadZone, tiles named "Tile{column},{row}" are destroyed and spawncube builds a random
 * level.
 */
using UnityEngine;

public class Player : MonoBehaviour {
    
    public bool isRotate;
    public float rotationPeriod = 0.6f;
    public float sideLength = 1f;

    private float directionX, directionZ;
    private Vector3 startPos;
    private float rotationTime;
    private float radius;
    private Quaternion fromRotation, toRotation;

    public bool canMove = true;
    private float deadZone = -30f;

    tile Tile;
    public int oldX;
    public int oldY;

    public int something;

    public GameObject otherGameObject;

    public spawnCube spawncube;

    public int direction;

    void Start() {
        // Half the face diagonal is the distance from the cube's centre to the edge it pivots on;
        // sideLength 1 gives about 0.707.
        radius = sideLength * Mathf.Sqrt(2f) / 2;
        GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
    }

    void OnCollisionExit(Collision col) {
        // Losing contact blocks new input, so a roll can't start in mid-air.
        canMove = false;
    }
    void OnCollisionEnter(Collision col) {
        canMove = true;
    }

    void Update()
    {
        // These locals shadow the fields, which are written only when a roll begins.
        float directionX = 0f, directionZ = 0f;

        if (canMove)
        {
            directionX = -Input.GetAxisRaw("Horizontal");
            // Vertical input is read only when there is no horizontal input, so rolls are never
            // diagonal.
            if (directionX == 0) {
                directionZ = Input.GetAxisRaw("Vertical");
            }
        }

        if (directionX != 0f || directionZ != 0f)
        {
            if (!isRotate)
            {
                this.directionX = directionX;
                this.directionZ = directionZ;
                startPos = transform.position;
                fromRotation = transform.rotation;

                // Rotating in world space and restoring the old rotation just computes the 90°
                // target, about world X for Z input or world Z for X input.
                transform.Rotate(directionZ * 90, 0f, directionX * 90, Space.World);
                toRotation = transform.rotation;
                transform.rotation = fromRotation;
                rotationTime = 0f;
                isRotate = true;

                // Direction codes: 0 Z forward, 1 Z back, 2 when Horizontal input is negative
                // (directionX is negated), 3 when positive.
                if (directionZ > 0f) {
                    direction = 0;
                }
                if (directionZ < 0f) {
                    direction = 1;
                }
                if (directionX > 0f) {
                    direction = 2;
                }
                if (directionX < 0f) {
                    direction = 3;
                }
            }
        }

    }

    void FixedUpdate()
    {

        if (isRotate)
        {

            rotationTime += Time.fixedDeltaTime;
            // Lerp clamps, so deltaA stays at exactly 1 once rotationTime reaches rotationPeriod,
            // which lets the equality check below end the roll.
            float deltaA = Mathf.Lerp(0, 1f, rotationTime / rotationPeriod);
            float deltaRadAngle = Mathf.Lerp(0f, Mathf.PI / 2f, deltaA);
            // The centre starts at 45° above the pivot edge; at the full π/2 sweep, cos45°−cos135°
            // ≈ 1.414, times radius 0.707 gives one sideLength of travel.
            float deltaX = -this.directionX * radius * (Mathf.Cos(Mathf.PI / 4f) - Mathf.Cos(Mathf.PI / 4f + deltaRadAngle));
            // Height rises then returns: at a π/4 sweep it is 0.707·(1−0.707) ≈ 0.21 above start,
            // and 0 at the end.
            float deltaY = radius * (Mathf.Sin(Mathf.PI / 4f + deltaRadAngle) - Mathf.Sin(Mathf.PI / 4f));
            float deltaZ = this.directionZ * radius * (Mathf.Cos(Mathf.PI / 4f) - Mathf.Cos(Mathf.PI / 4f + deltaRadAngle));
            transform.position = new Vector3(startPos.x + deltaX, startPos.y + deltaY, startPos.z + deltaZ);
            transform.rotation = Quaternion.Lerp(fromRotation, toRotation, deltaA);

            if (deltaA == 1)
            {
                isRotate = false;
                this.directionX = 0f;
                this.directionZ = 0f;
                rotationTime = 0f;

                Vector3 position = transform.position;
                // Rounding to whole units removes accumulated float drift so each roll starts from
                // a grid point.
                position.x = Mathf.RoundToInt(position.x);
                position.y = Mathf.RoundToInt(position.y);
                position.z = Mathf.RoundToInt(position.z);
                transform.position = position;

                Vector3 rotation = transform.eulerAngles;
                // Integer division after rounding truncates to a multiple of 90, for example 269.8
                // becomes 270.
                rotation.x = Mathf.RoundToInt(rotation.x) / 90 * 90;
                rotation.y = Mathf.RoundToInt(rotation.y) / 90 * 90;
                rotation.z = Mathf.RoundToInt(rotation.z) / 90 * 90;
                transform.eulerAngles = rotation;
            }
        }
        else {
            Vector3 position = transform.position;
            // Below -0.5 the cube is off the board, and nudging the quaternion's x and z each
            // physics step makes it tumble while falling.
            if (position.y < -0.5f) {
                float deltaZ = 0.01f;
                Quaternion rotation = transform.rotation;
                rotation.z += deltaZ;
                rotation.x -= deltaZ;
                transform.rotation = rotation;
            }
        
        }

        if (transform.position.y <= deadZone)
            {
                // Scans 24 columns j by 20 rows i, with names such as "Tile3,7".
                for (int i = 0; i < 20; i++)
                {
                    for (int j = 0; j < 24; j++)
                    {
                        otherGameObject = GameObject.Find("Tile" + j + "," + i);
                        if (otherGameObject)
                        {
                            Destroy(GameObject.Find("Tile" + j + "," + i));
                        }
                    }
                }
                // Random.value lies in [0,1], so the index is 0 to 8, or 9 only when it returns
                // exactly 1.
                spawncube.createLevel((int)(Random.value * 9));
            }
    }
}
