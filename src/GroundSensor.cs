/*
 * Tells the parent object through SendMessage whether this trigger overlaps anything not tagged
 * Player, and plays particles on each new contact.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider2D))]
public class GroundSensor : MonoBehaviour
{
  protected string _sensorName = null;
  [SerializeField]
  ParticleSystem _groundParticles;

  void OnTriggerStay2D(Collider2D collider)
  {
    // Sending true on every step of overlap restores the grounded state after leaving one of
    // several overlapped colliders.
    if(null != collider.gameObject && collider.tag != "Player")
       transform.parent.SendMessage("SetGroundedState", true);
  }

  void OnTriggerExit2D(Collider2D collider)
  {
    if(null != collider.gameObject && collider.tag != "Player")
      transform.parent.SendMessage("SetGroundedState", false);
  }

  void OnTriggerEnter2D(Collider2D collision)
  {
    if (collision.gameObject != null && collision.gameObject.tag != "Player") { 
      _groundParticles.Play();
    }
  }
}
