using UnityEngine;

public class diamondCollider : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    private void OnCollisionEnter2D(Collision2D col)
    {
        // Each collision plays the rotating sound, giving a tick as the wheel passes a peg.
        Lobby_AudioPool.instance.WheelRotating();
    }

}
