/*
 * On each physics step, casts a zero-length 2D ray at the mouse's world position through the
 * Camera on this object and records the name of any collider hit.
 */
using UnityEngine;

public class G15RayCast : MonoBehaviour
{
    private Camera mainCamera;
    public Animator Test;
    public GameObject pos;
    public GameObject showob;
    [SerializeField]
    public RaycastHit2D hit;
    [SerializeField]
    public string RaycastHitName;
    [SerializeField]
    public bool haveObject;


    void Start()
    {
        mainCamera = GetComponent<Camera>();
    }


    private void Update() { 
        
    }

    void FixedUpdate()
    {
        hit = Physics2D.Raycast(mainCamera.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
        if (hit.collider != null)
        {
            // When nothing is hit, the previous name is kept.
            RaycastHitName = hit.collider.gameObject.name;
        }
    }
}
